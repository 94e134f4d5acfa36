// Stand-in (not the maker's code) for the maker's PostgreSQL helpers: double-quote identifiers that are not plain lower
// case names, and PostgreSQL type names to PgSqlType numbers.
namespace Devart.Data.PostgreSql
{
	public static class PgSqlUtils
	{
		private static bool IsPlain(string name)
		{
			if (string.IsNullOrEmpty(name) || !(char.IsLower(name[0]) || name[0] == '_'))
				return false;
			foreach (var c in name)
				if (!(char.IsLower(c) || char.IsDigit(c) || c == '_' || c == '$'))
					return false;
			return true;
		}

		public static string QuoteIfNeed(string name)
		{
			if (name == null || IsPlain(name) || (name.Length > 1 && name[0] == '"' && name[name.Length - 1] == '"'))
				return name;
			return "\"" + name.Replace("\"", "\"\"") + "\"";
		}

		public static string UnQuoteName(string name)
		{
			if (name != null && name.Length > 1 && name[0] == '"' && name[name.Length - 1] == '"')
				return name.Substring(1, name.Length - 2).Replace("\"\"", "\"");
			return name;
		}

		internal static PgSqlType TypeFromName(string typeName)
		{
			var name = (typeName ?? string.Empty).ToLowerInvariant();
			int paren = name.IndexOf('(');
			if (paren > 0)
				name = name.Substring(0, paren).Trim();
			if (name.EndsWith("[]"))
				return PgSqlType.Array;
			switch (name)
			{
				case "bigint": case "int8": return PgSqlType.BigInt;
				case "boolean": case "bool": return PgSqlType.Boolean;
				case "bytea": return PgSqlType.ByteA;
				case "character": case "char": case "bpchar": return PgSqlType.Char;
				case "date": return PgSqlType.Date;
				case "double precision": case "float8": return PgSqlType.Double;
				case "integer": case "int": case "int4": return PgSqlType.Int;
				case "interval": return PgSqlType.Interval;
				case "json": case "jsonb": return PgSqlType.Json;
				case "money": return PgSqlType.Money;
				case "numeric": case "decimal": return PgSqlType.Numeric;
				case "real": case "float4": return PgSqlType.Real;
				case "smallint": case "int2": return PgSqlType.SmallInt;
				case "text": return PgSqlType.Text;
				case "time": case "time without time zone": return PgSqlType.Time;
				case "timestamp": case "timestamp without time zone": return PgSqlType.TimeStamp;
				case "timestamptz": case "timestamp with time zone": return PgSqlType.TimeStampTZ;
				case "uuid": return PgSqlType.Uuid;
				case "xml": return PgSqlType.Xml;
				default: return PgSqlType.VarChar;
			}
		}
	}
}
