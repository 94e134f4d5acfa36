// Stand-in (not the maker's code) for the maker's SQLite parameter types: the ones the project's files use.
namespace Devart.Data.SQLite
{
	public enum SQLiteType
	{
		Text,
		DateTime,
		Time
	}
}
