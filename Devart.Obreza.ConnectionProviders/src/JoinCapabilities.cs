/*
 * Bit flags that combine with bitwise OR; None, being zero, sets no flag.
 */
using System;

namespace Devart.Obreza.ConnectionProviders 	
{
	[Flags]
	public enum JoinCapabilities : int 
	{
		None = 0,
		LeftOuter = 1,
		RightOuter = 2,
		FullOuter = 4,
		Nested = 8,
		NotOrdered = 16,
		Inner = 32,
		AllComparisonOperators = 64
	}
}
