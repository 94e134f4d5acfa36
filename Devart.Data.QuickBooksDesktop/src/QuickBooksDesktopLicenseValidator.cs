using Devart.Common;

namespace Devart.Data.QuickBooksDesktop
{
	/// <summary>
	/// The provider's licence validator (the shared validator; it accepts no key).
	/// </summary>
	internal sealed class QuickBooksDesktopLicenseValidator : LicenseValidator
	{
		private static readonly QuickBooksDesktopLicenseValidator instance = new QuickBooksDesktopLicenseValidator();

		private QuickBooksDesktopLicenseValidator()
		{
		}

		public static new QuickBooksDesktopLicenseValidator SingletoneInstance => instance;
	}
}
