// Stand-in (not the maker's code): no Oracle client is served here, so the Oracle classes are plain stand-ins that let the
// provider's code run up to opening a connection, which is refused.
namespace Devart.Data.Oracle
{
	public static class OracleUtils
	{
		private static bool IsQuoted(string name) => name.Length > 1 && name[0] == (char)34 && name[name.Length - 1] == (char)34;

		// Plain upper-case names stay as they are; others are double-quoted.
		public static string QuoteIfNeed(string name)
		{
			if (string.IsNullOrEmpty(name) || IsQuoted(name))
				return name;
			bool plain = char.IsUpper(name[0]);
			foreach (var c in name)
				plain &= char.IsUpper(c) || char.IsDigit(c) || c == (char)95 || c == (char)36 || c == (char)35;
			return plain ? name : (char)34 + name.Replace("\"", "\"\"") + (char)34;
		}

		public static string UnQuote(string name)
		{
			if (name == null || !IsQuoted(name))
				return name;
			return name.Substring(1, name.Length - 2).Replace("\"\"", "\"");
		}
	}
}
