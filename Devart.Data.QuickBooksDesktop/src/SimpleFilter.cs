/*
 * Field filter whose multiple-value flag is set exactly when its allowed QueryFilters include In,
 * with Equals as the default.
 */
using System;

namespace Devart.Data.QuickBooksDesktop
{
	internal class SimpleFilter : FieldFilter
	{
		public SimpleFilter(string name, string xmlName, QueryFilters filters = QueryFilters.Equals, int priority = 0) : base(name, xmlName, filters, (filters & QueryFilters.In) != 0, priority)
		{
		}
	}
}
