// Stand-in (not the maker's code) for the maker's PostgreSQL array value: holds the array read by Npgsql; its text is
// the PostgreSQL array literal.
using System;
using System.Linq;

namespace Devart.Data.PostgreSql
{
	public class PgSqlArray
	{
		public PgSqlArray(Array values)
		{
			Values = values;
		}

		public Array Values { get; }

		public override string ToString()
		{
			return "{" + string.Join(",", Values.Cast<object>().Select(v => v == null || v is DBNull ? "NULL" : Convert.ToString(v, System.Globalization.CultureInfo.InvariantCulture))) + "}";
		}
	}
}
