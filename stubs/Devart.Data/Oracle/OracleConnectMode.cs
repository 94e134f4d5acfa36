// Stand-in (not the maker's code): no Oracle client is served here, so the Oracle classes are plain stand-ins that let the
// provider's code run up to opening a connection, which is refused.
namespace Devart.Data.Oracle
{
	public enum OracleConnectMode
	{
		Default,
		SysDba,
		SysOper
	}
}
