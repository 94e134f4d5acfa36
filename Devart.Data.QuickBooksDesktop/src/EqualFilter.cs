/*
 * Field filter fixed to the QueryFilters.Equals operation, optionally repeatable and given an
 * order.
 */
using System;

namespace Devart.Data.QuickBooksDesktop
{
    internal class EqualFilter : FieldFilter
    {
        public EqualFilter(string tag, string root, bool repeatable = false, int order = 0) :
            base(tag, root, QueryFilters.Equals, repeatable, order)
        {
        }
    }
}
