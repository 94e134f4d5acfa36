// Stand-in (not the maker's code): no Oracle client is served here, so the Oracle classes are plain stand-ins that let the
// provider's code run up to opening a connection, which is refused.
namespace Devart.Data.Oracle
{
	public static class Oci
	{
		// ORA-03113 / 03114 / 03135 / 12170 / 12571 / 28 end the session.
		public static bool IsFatalError(OracleException e)
		{
			switch (e.Code)
			{
				case 28: case 3113: case 3114: case 3135: case 12170: case 12571:
					return true;
			}
			return false;
		}
	}
}
