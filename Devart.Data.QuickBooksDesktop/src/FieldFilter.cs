/*
 * Abstract base for filters tied to one XML tag. It holds the tag, its root element, the
 * QueryFilters operation and a repeatable flag, while Order is kept in FilterBase.
 */
namespace Devart.Data.QuickBooksDesktop
{
    internal abstract class FieldFilter : FilterBase
    {
        private string tag;
        private string root;
        private QueryFilters operations;
        private bool repeatable = false;

        /// <summary>
        /// Values are stored through protected setters, so subclasses can change them later but
        /// outside code can only read them.
        /// </summary>
        public FieldFilter(string tag, string root, QueryFilters operations, bool repeatable = false, int order = 0)
        {
            Tag = tag;
            Root = root;
            Operations = operations;
            Repeatable = repeatable;
            Order = order;
        }

        public string Tag { get => tag; protected set => tag = value; }
        public string Root { get => root; protected set => root = value; }
        public QueryFilters Operations { get => operations; protected set => operations = value; }
        public bool Repeatable { get => repeatable; protected set => repeatable = value; }
    }
}
