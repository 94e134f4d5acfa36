// Stand-in (not the maker's code): the SSH authentication kinds of the PostgreSQL connection (password, or a private key:
// Authenticate). No SSH tunnel is served here; the stand-in connection refuses SSH.
namespace Devart.Data.PostgreSql
{
	public enum SshAuthenticationType
	{
		Password,
		Authenticate
	}
}
