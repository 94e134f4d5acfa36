// Stand-in (not the maker's code): no Oracle client is served here, so the Oracle classes are plain stand-ins that let the
// provider's code run up to opening a connection, which is refused.
using System;

namespace Devart.Data.Oracle
{
	[Flags]
	public enum OracleLoaderOptions
	{
		Default = 0,
		NullIfStringEmpty = 1,
		MapByPosition = 2
	}
}
