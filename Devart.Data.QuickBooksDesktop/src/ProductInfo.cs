/*
 * Exposes the assembly's version strings as public constants.
 */
namespace Devart.Data.QuickBooksDesktop
{
	public class ProductInfo
	{
		public const string VersionBase = "1.0.0";
		public const string Version = "1.0.0.0";
	}
}
