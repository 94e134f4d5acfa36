/*
 * Exposes three typed settings over the shared connection-string dictionary; each getter falls
 * back to a default when its key is absent, and each setter stores the raw value under the same
 * key that its getter reads.
 */
namespace Devart.Data.QuickBooksDesktop
{
	/// <summary>
	/// Builds the connection string of a <see cref="QuickBooksDesktopConnection"/>.
	/// </summary>
	public class QuickBooksDesktopConnectionStringBuilder : SqlShimConnectionStringBuilder
	{
		public QuickBooksDesktopConnectionStringBuilder()
		{
		}

		public QuickBooksDesktopConnectionStringBuilder(string connectionString)
			: base(connectionString)
		{
		}

		public string AppName
		{
			get { return ContainsKey("App Name") ? (string)this["App Name"] : QuickBooksDesktopConstants.DefaultAppName; }
			set { this["App Name"] = value; }
		}

		public string CompanyFile
		{
			get { return ContainsKey("Company File") ? (string)this["Company File"] : string.Empty; }
			set { this["Company File"] = value; }
		}

		public bool IgnoreWarning
		{
			// An absent key gives false; a present value goes through Convert.ToBoolean, so the
			// string "true" parses while a string such as "yes" throws FormatException.
			get { return ContainsKey("Ignore Warning") && System.Convert.ToBoolean(this["Ignore Warning"]); }
			set { this["Ignore Warning"] = value; }
		}
	}
}
