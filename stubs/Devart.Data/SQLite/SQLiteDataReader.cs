// Stand-in (not the maker's code) for the maker's SQLite data reader: reads through Mono.Data.Sqlite's reader; the schema
// table gives ProviderType as a DbType number.
using System;
using System.Data;
using System.Data.Common;
using Devart.Data.Proxy;

namespace Devart.Data.SQLite
{
	public class SQLiteDataReader : ProxyDataReader
	{
		public SQLiteDataReader(DbDataReader inner) : base(inner)
		{
		}

		protected override int GetProviderType(string dataTypeName, Type dataType, int columnSize)
		{
			switch (Type.GetTypeCode(dataType))
			{
				case TypeCode.Int64: return (int)DbType.Int64;
				case TypeCode.Int32: return (int)DbType.Int32;
				case TypeCode.Double: return (int)DbType.Double;
				case TypeCode.Decimal: return (int)DbType.Decimal;
				case TypeCode.Boolean: return (int)DbType.Boolean;
				case TypeCode.DateTime: return (int)DbType.DateTime;
				case TypeCode.String: return (int)DbType.String;
			}
			if (dataType == typeof(byte[]))
				return (int)DbType.Binary;
			if (dataType == typeof(Guid))
				return (int)DbType.Guid;
			return (int)DbType.Object;
		}
	}
}
