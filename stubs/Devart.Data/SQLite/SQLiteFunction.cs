// Stand-in (not the maker's code) for the maker's SQLite user function: a named function of a fixed
// number of arguments that a connection registers (SQLiteConnection.RegisterFunction) and SQLite calls
// through Mono.Data.Sqlite.
namespace Devart.Data.SQLite
{
	public abstract class SQLiteFunction
	{
		protected SQLiteFunction(string name, int argumentCount)
		{
			Name = name;
			ArgumentCount = argumentCount;
		}

		public string Name { get; }

		public int ArgumentCount { get; }

		protected internal abstract object Invoke(object[] args, SQLiteConnection connection);
	}
}
