namespace Devart.Data.QuickBooksDesktop
{
    /// <summary>A field that can be filtered in several ways: the first scope filter that takes the condition is used.</summary>
    internal class AggregateFilter : FilterBase
    {
        public AggregateFilter(ScopeFilter[] list)
        {
            List = list;
        }

        public ScopeFilter[] List { get; }
    }
}
