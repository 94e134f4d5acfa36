// Stand-in (not the maker's code): no Oracle client is served here, so the Oracle classes are plain stand-ins that let the
// provider's code run up to opening a connection, which is refused.
using System;
using System.Collections.Generic;

namespace Devart.Data.Oracle
{
	public class OracleNumberMappingCollection : List<Tuple<OracleNumberType, int, Type>>
	{
		public void Add(OracleNumberType numberType, int precision, Type type) => Add(Tuple.Create(numberType, precision, type));
	}
}
