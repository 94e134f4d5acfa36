// Stand-in (not the maker's code) for the maker's SQLite helpers: double-quote identifiers.
namespace Devart.Data.SQLite
{
	public static class SQLiteUtils
	{
		public static bool NeedQuote(string name)
		{
			if (string.IsNullOrEmpty(name) || !(char.IsLetter(name[0]) || name[0] == '_'))
				return true;
			foreach (var c in name)
				if (!(char.IsLetterOrDigit(c) || c == '_'))
					return true;
			return false;
		}

		public static string QuoteName(string name)
		{
			if (name != null && name.Length > 1 && name[0] == '"' && name[name.Length - 1] == '"')
				return name;
			return "\"" + (name ?? string.Empty).Replace("\"", "\"\"") + "\"";
		}

		public static string QuoteIfNeed(string name)
		{
			return NeedQuote(name) ? QuoteName(name) : name;
		}

		public static string UnQuoteName(string name)
		{
			if (name != null && name.Length > 1 && (name[0] == '"' && name[name.Length - 1] == '"' || name[0] == '[' && name[name.Length - 1] == ']' || name[0] == '`' && name[name.Length - 1] == '`'))
				return name.Substring(1, name.Length - 2).Replace("\"\"", "\"");
			return name;
		}
	}
}
