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

		public static object GetWeakTarget(WeakReference reference)
		{
			return reference == null ? null : reference.Target;
		}

		public static void SetWeakTarget(ref WeakReference reference, object target)
		{
			reference = target == null ? null : new WeakReference(target);
		}

		// A comma-separated list of names; blanks dropped, names trimmed.
		public static string[] SplitItems(string value)
		{
			if (string.IsNullOrEmpty(value))
				return new string[0];
			var items = new System.Collections.Generic.List<string>();
			foreach (var item in value.Split(','))
				if (item.Trim().Length > 0)
					items.Add(item.Trim());
			return items.ToArray();
		}
	}
}
