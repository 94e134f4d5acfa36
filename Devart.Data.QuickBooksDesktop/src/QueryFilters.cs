/*
 * A flags set of the comparison operators a filter can use, with Date and Number as preset
 * combinations.
 */
using System;

namespace Devart.Data.QuickBooksDesktop
{
	[Flags]
	internal enum QueryFilters
	{
		None = 0,
		Equals = 1,
		LessThan = 2,
		LessThanOrEquals = 4,
		GreaterThan = 8,
		GreaterThanOrEquals = 16,
		Like = 32,
		In = 64,
		/// <summary>
		/// Date allows every comparison but Like and In (value 31), and Number adds In (value 95).
		/// </summary>
		Date = Equals | LessThan | LessThanOrEquals | GreaterThan | GreaterThanOrEquals,
		Number = Equals | LessThan | LessThanOrEquals | GreaterThan | GreaterThanOrEquals | In,
	}
}
