// Stand-in (not the maker's code): the PostgreSQL SSL modes, handed to Npgsql's SSL Mode setting.
namespace Devart.Data.PostgreSql
{
	public enum SslMode
	{
		Disable,
		Allow,
		Prefer,
		Require,
		VerifyCA,
		VerifyFull
	}
}
