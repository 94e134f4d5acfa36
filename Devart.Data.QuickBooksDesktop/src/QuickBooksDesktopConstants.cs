/*
 * Shared defaults: the application name, date and timestamp formats, and limits for fetching, bulk
 * updates and the qbXML minor version.
 */
namespace Devart.Data.QuickBooksDesktop
{
	internal static class QuickBooksDesktopConstants
	{
		public const string DefaultAppName = "Devart dotConnect for QuickBooksDesktop";

		public const string DateFormat = "yyyy-MM-dd";

		public const string DateTimeFormat = "yyyy-MM-ddTHH:mm:ssZ";

		internal const int FetchLimit = 100;
		internal const int BulkUpdateLimit = 25;
		internal const int LastMinorVersion = 62;
	}
}
