/*
 * String helpers for the parser: positional argument access, removal of SQL quotes, and splitting
 * a dotted table name into its parts.
 */
using System;
using System.Collections.Generic;
using Devart.Common;
using Devart.Connectivity.Sql.Expressions;

namespace Devart.Connectivity.Sql.Internal.Parser
{
	internal class ParserUtils
	{
		public static T GetParameter<T>(object[] parameters, int parameterIndex)
		{
			// A null array or an index past the end gives default(T); otherwise the element is
			// cast directly, so a wrong type throws InvalidCastException.
			return parameters == null || parameters.Length <= parameterIndex ? default(T) : (T)parameters[parameterIndex];
		}

		public static string UnQuoteName(string name)
		{
			if (name == null || name.Length == 0)
				return name;

			int index = name.Length - 1;

			// Doubled quote characters inside '...' and "..." collapse to one, so 'it''s' gives
			// it's; backtick-quoted text only loses its outer marks.
			if (name[0] == '\'' && name[index] == '\'')
			{
				name = name.Remove(index, 1);
				name = name.Remove(0, 1);
				name = name.Replace("''", "'");
				return name;
			}
			else if (name[0] == '"' && name[index] == '"')
			{
				name = name.Remove(index, 1);
				name = name.Remove(0, 1);
				name = name.Replace("\"\"", "\"");
				return name;
			}
			else if (name[0] == '`' && name[index] == '`')
			{
				name = name.Remove(index, 1);
				name = name.Remove(0, 1);
				return name;
			}
			else
				return name;
		}

		public static bool IsQuoted(string name)
		{
			if (name == null)
				return false;

			int len = name.Length;

			// Needs more than two characters, so '' does not count as quoted.
			if (len > 2 && ((name[0] == '\'' && name[len - 1] == '\'')
				|| (name[0] == '"' && name[len - 1] == '"')
				|| (name[0] == '`' && name[len - 1] == '`')))
				return true;
			return false;
		}

		public static void ParseTableName(string name, out string database, out string schema, out string dbObject)
		{
			name = name.Trim();

			int length = name.Length;
			char kwType = '\0';
			int curPos = length - 1;
			int end = curPos;
			int counter = 0;
			database = null;
			schema = null;
			dbObject = null;
			// Scans right to left, splitting at dots outside double quotes or backticks; the first
			// part found is the object, the second the schema, any later one the database, so
			// db."my.schema".tbl gives db, my.schema, tbl. An empty name leaves all three null.
			while (curPos > -1)
			{
				curPos = end;
				while (curPos > -1 && kwType != 's')
				{
					switch (name[curPos])
					{
						case '`': kwType = kwType == '`' ? '\0' : '`'; break;
						case '"': kwType = kwType == '"' ? '\0' : '"'; break;
						case '.': if (kwType == 0) kwType = 's'; break;
					}
					curPos--;
				}

				int start = curPos < 0 ? 0 : curPos + 2;//+2 cause curPos is index of '.' and start will be one char after it.
				int selectLen = end - start + 1;

				counter++;
				kwType = '\0';
				end = curPos;

				if (counter == 1)
					dbObject = UnQuoteName(name.Substring(start, selectLen).Trim());
				else if (counter == 2)
					schema = UnQuoteName(name.Substring(start, selectLen).Trim());
				else
					database = UnQuoteName(name.Substring(start, selectLen).Trim());
			}
		}
	}
}
