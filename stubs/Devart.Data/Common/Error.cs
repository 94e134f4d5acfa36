// Stand-in (not the maker's code): the result codes of the maker's licence checks.
namespace Devart.Common
{
	public static class Error
	{
		public const int ERROR_OK = 0;
		public const int ERROR_NO_LICENSE = 1;
		public const int ERROR_INVALID_FILE = 2;
		public const int ERROR_BAD_APP = 3;
	}
}
