// Stand-in (not the maker's code): the MySQL connection protocols; SSL is handed to MySqlConnector, SSH is refused.
namespace Devart.Data.MySql
{
	public enum MySqlProtocol
	{
		Tcp,
		Ssl,
		SSL = Ssl,
		Ssh,
		SSH = Ssh,
		Http
	}
}
