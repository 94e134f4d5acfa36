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
	}
}
