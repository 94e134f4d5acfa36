// Stand-in (not the maker's code) for the maker's MySQL data reader: reads through MySqlConnector's reader; the schema
// table gives ProviderType as a MySqlType number.
using System;
using System.Data.Common;
using Devart.Data.Proxy;

namespace Devart.Data.MySql
{
	public class MySqlDataReader : ProxyDataReader
	{
		public MySqlDataReader(DbDataReader inner) : base(inner)
		{
		}

		public TimeSpan GetTimeSpan(int ordinal) => ((MySqlConnector.MySqlDataReader)Inner).GetTimeSpan(ordinal);

		// MySqlConnector's MySqlDbType name, which MySqlUtils maps (its GetDataTypeName calls a TEXT column VARCHAR).
		protected override string GetTypeName(System.Data.DataRow source, int ordinal) =>
			((MySqlConnector.MySqlDbType)Convert.ToInt32(source[System.Data.Common.SchemaTableColumn.ProviderType])).ToString();

		protected override int GetProviderType(string dataTypeName, Type dataType, int columnSize)
		{
			if (dataType == typeof(bool))
				return (int)MySqlType.Bit;
			return (int)MySqlUtils.TypeFromName(dataTypeName);
		}
	}
}
