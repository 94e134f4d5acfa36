/*
 * Keeps a static registry, per service, of custom SQLite scalar functions that take a date-time
 * string. AddDateTimeFn wraps a CustomDateTimeFn in a SQLiteDateTimeFnWrapper and appends it to
 * that service's list, creating the list on first use. RegisterInSQLite registers every function
 * listed for the service on the given connection at call time, so functions added later reach only
 * connections registered afterwards. An unknown service does nothing.
 */
using System.Collections.Generic;
using Devart.Data.SQLite;

namespace Devart.Connectivity.Sql
{
	public static class SQLiteCustomFunctionsRegistrator
	{
		private static readonly Dictionary<string, List<SQLiteFunction>>  functions;
		
		static SQLiteCustomFunctionsRegistrator()
		{
			functions = new Dictionary<string, List<SQLiteFunction>>();
		}
		
		internal static void RegisterInSQLite(SQLiteConnection connection, string serviceName)
		{
			if (functions.ContainsKey(serviceName))
			{
				var functionList = functions[serviceName];
				foreach (var sqLiteFunction in functionList)
				{
					connection.RegisterFunction(sqLiteFunction);
				}
			}
		}
		
		
		public static void AddDateTimeFn<T>(string serviceName, string name, CustomDateTimeFn<T> fucn1)
		{
			if (!functions.ContainsKey(serviceName))
				functions.Add(serviceName, new List<SQLiteFunction>());
			var closureList = functions[serviceName];
			var yaklFn = new SQLiteDateTimeFnWrapper<T>(name, fucn1);
			closureList.Add(yaklFn);
		}
	}
	
	public abstract class CustomDateTimeFn<T>
	{
	   public abstract T Execute(System.DateTime arg);
	}

	internal class SQLiteDateTimeFnWrapper<T>: SQLiteScalarFunction<string, T>
	{
		private CustomDateTimeFn<T> fn;
		
		
		internal SQLiteDateTimeFnWrapper(string name, CustomDateTimeFn<T> fn): base(name)
		{
			this.fn = fn;
		}
		
		
		/// <summary>
		/// A null or empty argument returns default(T) without calling the function. Otherwise the
		/// string is parsed with SQLiteDateTime.Parse, and its Value is passed on.
		/// </summary>
		protected override T Execute(string arg1, SQLiteConnection connection)
		{
			if(string.IsNullOrEmpty(arg1))
				return default(T);
			return Execute(Data.SQLite.SQLiteDateTime.Parse(arg1).Value);
		}

        protected T Execute(System.DateTime arg)
        {
			return fn.Execute(arg);
        }
	}
}
