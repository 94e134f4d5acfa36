// Stand-in (not the maker's code) for the maker's string helpers of Devart.Common: only the members
// the project's files call. Compare without a case flag ignores case, as SQL keywords and names are compared.
using System;
using System.Globalization;

namespace Devart.Common
{
	public static class Utils
	{
		public static bool IsEmpty(string value)
		{
			return string.IsNullOrEmpty(value);
		}

		public static bool Compare(string a, string b)
		{
			return Compare(a, b, true);
		}

		public static bool Compare(string a, string b, bool ignoreCase)
		{
			return string.Compare(a, b, ignoreCase, CultureInfo.CurrentCulture) == 0;
		}

		public static bool CompareInvariant(string a, string b)
		{
			return string.Compare(a, b, StringComparison.InvariantCultureIgnoreCase) == 0;
		}

		/// <summary>True for a non-empty string of decimal digits.</summary>
		public static bool IsNumber(string value)
		{
			if (string.IsNullOrEmpty(value))
				return false;
			foreach (char c in value)
				if (c < '0' || c > '9')
					return false;
			return true;
		}
	}
}
