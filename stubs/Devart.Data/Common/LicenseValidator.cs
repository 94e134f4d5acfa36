// Stand-in (not the maker's code) for the maker's licence key validator. The maker's key check is not rebuilt and
// no key is made for it: this validator accepts no key, so every licence check ends in a refusal (ERROR_NO_LICENSE
// with a message), and a provider that asks it before opening a connection refuses to open.
using System.Reflection;

namespace Devart.Common
{
	public class LicenseValidator
	{
		public const string RefusalMessage = "No valid license was found for this product.";

		private static readonly LicenseValidator instance = new LicenseValidator();

		protected LicenseValidator()
		{
		}

		public static LicenseValidator SingletoneInstance => instance;

		public static string GetAssemblyName(Assembly assembly)
		{
			return assembly == null || assembly.IsDynamic ? null : System.IO.Path.GetFileName(assembly.Location);
		}

		public int GenerateRunTimeLicense(string licenseKey, string applicationName, out string runtimeKey, out string message)
		{
			runtimeKey = null;
			message = RefusalMessage;
			return Error.ERROR_NO_LICENSE;
		}

		public int GetDesignTimeLicense(out string key, out string message)
		{
			key = null;
			message = RefusalMessage;
			return Error.ERROR_NO_LICENSE;
		}

		public int CheckLicense(string key, string applicationName, bool isRunTimeLicense, out string message)
		{
			message = RefusalMessage;
			return Error.ERROR_NO_LICENSE;
		}

		public int CheckLicense(string key, Assembly assembly, bool isRunTimeLicense, out string applicationName, out string message)
		{
			applicationName = null;
			message = RefusalMessage;
			return Error.ERROR_NO_LICENSE;
		}
	}
}
