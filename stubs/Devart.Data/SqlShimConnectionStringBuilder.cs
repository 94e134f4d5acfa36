// Stand-in (not the maker's code) for the maker's connection string builder of its SQL-shim data providers (the
// QuickBooks provider derives from it): a DbConnectionStringBuilder with the Pooling and UtcDates settings.
using System;
using System.Data.Common;

namespace Devart.Data
{
	public class SqlShimConnectionStringBuilder : DbConnectionStringBuilder
	{
		public SqlShimConnectionStringBuilder()
		{
		}

		public SqlShimConnectionStringBuilder(string connectionString)
		{
			ConnectionString = connectionString;
		}

		private bool GetBool(string key, bool defaultValue) => ContainsKey(key) ? Convert.ToBoolean(this[key]) : defaultValue;

		public bool Pooling { get => GetBool("Pooling", true); set => this["Pooling"] = value; }

		public bool UtcDates { get => GetBool("Utc Dates", false); set => this["Utc Dates"] = value; }
	}
}
