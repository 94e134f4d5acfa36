// Stand-in (not the maker's code) for the maker's MySQL helpers: back-quote identifiers, and MySQL type names to
// MySqlType numbers.
using System;

namespace Devart.Data.MySql
{
	public static class MySqlUtils
	{
		internal static bool IsPlain(string name)
		{
			if (string.IsNullOrEmpty(name) || !(char.IsLetter(name[0]) || name[0] == '_'))
				return false;
			foreach (var c in name)
				if (!(char.IsLetterOrDigit(c) || c == '_' || c == '$'))
					return false;
			return true;
		}

		public static string QuoteName(string name) => "`" + name.Replace("`", "``") + "`";

		public static string QuoteIfNeed(string name)
		{
			if (name == null || IsPlain(name) || (name.Length > 1 && name[0] == '`' && name[name.Length - 1] == '`'))
				return name;
			return QuoteName(name);
		}

		public static string UnQuoteName(string name)
		{
			if (name != null && name.Length > 1 && name[0] == '`' && name[name.Length - 1] == '`')
				return name.Substring(1, name.Length - 2).Replace("``", "`");
			return name;
		}

		internal static MySqlType TypeFromName(string typeName)
		{
			var name = (typeName ?? string.Empty).ToUpperInvariant().Replace(" UNSIGNED", string.Empty);
			switch (name)
			{
				case "BIT": case "BOOL": case "BOOLEAN": return MySqlType.Bit;
				case "TINYINT": case "UBYTE": case "BYTE": return MySqlType.TinyInt;
				case "SMALLINT": case "INT16": case "UINT16": return MySqlType.SmallInt;
				case "MEDIUMINT": case "INT24": case "UINT24": return MySqlType.MediumInt;
				case "INT": case "INTEGER": case "INT32": case "UINT32": return MySqlType.Int;
				case "BIGINT": case "INT64": case "UINT64": return MySqlType.BigInt;
				case "FLOAT": return MySqlType.Float;
				case "DOUBLE": case "REAL": return MySqlType.Double;
				case "DECIMAL": case "NEWDECIMAL": case "NUMERIC": return MySqlType.Decimal;
				case "DATE": case "NEWDATE": return MySqlType.Date;
				case "DATETIME": return MySqlType.DateTime;
				case "TIMESTAMP": return MySqlType.TimeStamp;
				case "TIME": return MySqlType.Time;
				case "YEAR": return MySqlType.Year;
				case "CHAR": case "STRING": case "GUID": return MySqlType.Char;
				case "ENUM": return MySqlType.Enum;
				case "SET": return MySqlType.Set;
				case "TINYTEXT": case "TEXT": case "MEDIUMTEXT": case "LONGTEXT": case "JSON": return MySqlType.Text;
				case "BINARY": case "VARBINARY": case "TINYBLOB": case "BLOB": case "MEDIUMBLOB": case "LONGBLOB": case "GEOMETRY": return MySqlType.Binary;
				default: return MySqlType.VarChar;
			}
		}
	}
}
