// Stand-in (not the maker's code) for the maker's one-argument scalar SQLite function: the argument
// SQLite passes is converted to T1 (null for SQL NULL) and Execute gives the result.
using System;
using System.Globalization;

namespace Devart.Data.SQLite
{
	public abstract class SQLiteScalarFunction<T1, TResult> : SQLiteFunction
	{
		protected SQLiteScalarFunction(string name)
			: base(name, 1)
		{
		}

		protected abstract TResult Execute(T1 arg1, SQLiteConnection connection);

		protected internal override object Invoke(object[] args, SQLiteConnection connection)
		{
			object value = args != null && args.Length > 0 ? args[0] : null;
			T1 arg = value == null || value is DBNull ? default(T1) : (T1)Convert.ChangeType(value, Nullable.GetUnderlyingType(typeof(T1)) ?? typeof(T1), CultureInfo.InvariantCulture);
			object result = Execute(arg, connection);
			return result ?? DBNull.Value;
		}
	}
}
