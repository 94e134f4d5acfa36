/*
 * Date-range filter holding a from tag and a to tag; it passes its root argument to the base as
 * the tag, with QueryFilters.Date and no repeat.
 */
namespace Devart.Data.QuickBooksDesktop
{
    internal class IntervalFilter : FieldFilter
    {
        private string fromTag;
        private string toTag;

        public IntervalFilter(string fromTag, string toTag, string root = null, int order = 0) :
            base(root, null, QueryFilters.Date, false, order)
        {
            FromTag = fromTag;
            ToTag = toTag;
        }

        public string FromTag { get => fromTag; protected set => fromTag = value; }
        public string ToTag { get => toTag; protected set => toTag = value; }
    }
}
