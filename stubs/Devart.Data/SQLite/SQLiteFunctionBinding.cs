// Stand-in helper (not the maker's code): binds an SQLiteFunction to one open Mono.Data.Sqlite connection.
// Mono.Data.Sqlite registers user functions only per type for all connections, so the function is
// handed to the connection's SQLite handle through its own (internal) CreateFunction, the call it
// makes for the functions registered per type.
using System;
using System.Reflection;
using Mono.Data.Sqlite;

namespace Devart.Data.SQLite
{
	internal sealed class SQLiteFunctionBinding : SqliteFunction
	{
		private const BindingFlags Internal = BindingFlags.Instance | BindingFlags.NonPublic;

		private readonly SQLiteFunction function;
		private readonly SQLiteConnection connection;
		private Delegate callback;

		private SQLiteFunctionBinding(SQLiteFunction function, SQLiteConnection connection)
		{
			this.function = function;
			this.connection = connection;
		}

		public override object Invoke(object[] args)
		{
			return function.Invoke(args, connection);
		}

		internal static SQLiteFunctionBinding Bind(SQLiteFunction function, SQLiteConnection connection, SqliteConnection inner)
		{
			object sqlite = typeof(SqliteConnection).GetField("_sql", Internal).GetValue(inner);
			if (sqlite == null)
				throw new InvalidOperationException("The connection must be open to register a function.");
			var binding = new SQLiteFunctionBinding(function, connection);
			typeof(SqliteFunction).GetField("_base", Internal).SetValue(binding, sqlite);
			Type callbackType = typeof(SqliteFunction).Assembly.GetType("Mono.Data.Sqlite.SQLiteCallback", true);
			binding.callback = Delegate.CreateDelegate(callbackType, binding, typeof(SqliteFunction).GetMethod("ScalarCallback", Internal));
			MethodInfo create = sqlite.GetType().GetMethod("CreateFunction", Internal | BindingFlags.Public);
			create.Invoke(sqlite, new object[] { function.Name, function.ArgumentCount, false, binding.callback, null, null });
			return binding;
		}
	}
}
