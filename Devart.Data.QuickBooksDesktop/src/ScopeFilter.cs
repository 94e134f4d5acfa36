namespace Devart.Data.QuickBooksDesktop
{
    /// <summary>
    /// Places a field's filter in the qbXML query: <see cref="Scope"/> is the choice the filter belongs to at its level
    /// (filters of different scopes at one level exclude each other), <see cref="Child"/> the filter below it.
    /// </summary>
    internal class ScopeFilter : FilterBase
    {
        public ScopeFilter(int scope, int order)
        {
            Scope = scope;
            Order = order;
        }

        public int Scope { get; }

        public FilterBase Child { get; set; }
    }
}
