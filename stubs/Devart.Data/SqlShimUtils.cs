// Stand-in (not the maker's code) for the maker's identifier helpers of its SQL-shim data providers: double-quoted
// identifiers.
namespace Devart.Data
{
	public static class SqlShimUtils
	{
		public static bool IsQuoted(string name) => name != null && name.Length > 1 && name[0] == '"' && name[name.Length - 1] == '"';

		public static string QuoteIfNeed(string name)
		{
			if (string.IsNullOrEmpty(name) || IsQuoted(name))
				return name;
			bool plain = char.IsLetter(name[0]) || name[0] == '_';
			foreach (var c in name)
				plain &= char.IsLetterOrDigit(c) || c == '_';
			return plain ? name : "\"" + name + "\"";
		}

		public static string UnQuote(string name)
		{
			if (!IsQuoted(name))
				return name;
			return name.Substring(1, name.Length - 2).Replace("\"\"", "\"");
		}
	}
}
