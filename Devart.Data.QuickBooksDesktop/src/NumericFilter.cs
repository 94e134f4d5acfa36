/*
 * Declares a filter that forwards its tag, root and order to FieldFilter with QueryFilters.Number.
 */
namespace Devart.Data.QuickBooksDesktop
{
    internal class NumericFilter : FieldFilter
    {
        /// <summary>
        /// Omitting order passes 0.
        /// </summary>
        public NumericFilter(string tag, string root, int order = 0) :
            base(tag, root, QueryFilters.Number, false, order)
        {
        }
    }
}
