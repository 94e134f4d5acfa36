/*
 * Non-repeatable field filter fixed to the QueryFilters.Like operation.
 */
namespace Devart.Data.QuickBooksDesktop
{
    internal class LikeFilter : FieldFilter
    {
        public LikeFilter(string tag, string root, int order = 0) :
            base(tag, root, QueryFilters.Like, false, order)
        {
        }
    }
}
