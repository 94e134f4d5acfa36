/*
 * Root of the filter types, carrying only an Order value that is zero unless set.
 */
namespace Devart.Data.QuickBooksDesktop
{
    internal abstract class FilterBase
    {
        private int order = 0;

        protected FilterBase()
        {
        }

        public int Order { get => order; protected set => order = value; }
    }
}
