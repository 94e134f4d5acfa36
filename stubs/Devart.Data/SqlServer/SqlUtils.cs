// Stand-in (not the maker's code) for the maker's SQL Server helpers: bracket-quote identifiers that are not plain names.
namespace Devart.Data.SqlServer
{
	public static class SqlUtils
	{
		private static bool IsQuoted(string name) => name.Length > 1 && (name[0] == '[' && name[name.Length - 1] == ']' || name[0] == '"' && name[name.Length - 1] == '"');

		public static string QuoteIfNeeded(string name)
		{
			if (string.IsNullOrEmpty(name) || IsQuoted(name))
				return name;
			bool plain = char.IsLetter(name[0]) || name[0] == '_';
			foreach (var c in name)
				plain &= char.IsLetterOrDigit(c) || c == '_' || c == '@' || c == '#' || c == '$';
			return plain ? name : "[" + name.Replace("]", "]]") + "]";
		}

		public static string UnQuote(string name)
		{
			if (name == null || !IsQuoted(name))
				return name;
			return name[0] == '[' ? name.Substring(1, name.Length - 2).Replace("]]", "]") : name.Substring(1, name.Length - 2).Replace("\"\"", "\"");
		}
	}
}
