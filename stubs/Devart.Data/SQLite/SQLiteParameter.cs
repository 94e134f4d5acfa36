// Stand-in (not the maker's code) for the maker's SQLite parameter.
using Devart.Data.Proxy;

namespace Devart.Data.SQLite
{
	public class SQLiteParameter : ProxyParameter
	{
		public SQLiteParameter()
		{
		}

		public SQLiteParameter(string name, object value) : base(name, value)
		{
		}

		// The SQLite type as the parameter's DbType.
		public SQLiteType SQLiteType
		{
			get
			{
				switch (DbType)
				{
					case System.Data.DbType.DateTime:
					case System.Data.DbType.DateTime2:
					case System.Data.DbType.Date:
						return SQLiteType.DateTime;
					case System.Data.DbType.Time:
						return SQLiteType.Time;
					default:
						return SQLiteType.Text;
				}
			}
			set
			{
				DbType = value == SQLiteType.DateTime ? System.Data.DbType.DateTime : value == SQLiteType.Time ? System.Data.DbType.Time : System.Data.DbType.String;
			}
		}
	}
}
