// Stand-in (not the maker's code) for the maker's MySQL script runner: the shared DbScript.
using Devart.Common;

namespace Devart.Data.MySql
{
	public class MySqlScript : DbScript
	{
	}
}
