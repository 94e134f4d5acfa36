/*
 * Pairs an XML tag with an order number; both can be read by any code but set only from
 * subclasses.
 */
namespace Devart.Data.QuickBooksDesktop
{
    internal class QueryIncludeElement
    {
        private string tag;
        private int order;

        public QueryIncludeElement(string tag, int order)
        {
            Tag = tag;
            Order = order;
        }
        public string Tag { get => tag; protected set => tag = value; }
        public int Order { get => order; protected set => order = value; }
    }
}
