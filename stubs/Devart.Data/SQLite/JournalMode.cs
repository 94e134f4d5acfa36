// Stand-in (not the maker's code): SQLite journal modes, handed to Mono.Data.Sqlite's Journal Mode setting.
namespace Devart.Data.SQLite
{
	public enum JournalMode
	{
		Delete,
		Truncate,
		Persist,
		Memory,
		Wal,
		Off
	}
}
