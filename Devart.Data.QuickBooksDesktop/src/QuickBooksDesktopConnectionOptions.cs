namespace Devart.Data.QuickBooksDesktop
{
	/// <summary>
	/// The settings of a QuickBooks Desktop connection string: the application name shown to QuickBooks,
	/// the company file (empty: the file open in QuickBooks) and whether response warnings are ignored.
	/// </summary>
	internal sealed class QuickBooksDesktopConnectionOptions : SqlShimConnectionOptions
	{
		public const string DBMS_NAME = "QuickBooks Desktop";

		public QuickBooksDesktopConnectionOptions(string connectionString)
			: base(connectionString)
		{
			AppName = GetString("AppName", QuickBooksDesktopConstants.DefaultAppName);
			CompanyFile = GetString("CompanyFile", string.Empty);
			IgnoreWarning = GetBool("IgnoreWarning", false);
		}

		public string AppName { get; }

		public string CompanyFile { get; }

		public bool IgnoreWarning { get; }
	}
}
