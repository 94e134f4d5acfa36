namespace Devart.Data.QuickBooksDesktop
{
    /// <summary>
    /// The loader of a QuickBooks table: it writes the rows of its table in its mode (insert, update or delete)
    /// through the provider's DML.
    /// </summary>
    public class DmlLoader : SqlShimLoader
    {
        public DmlLoader(string tableName)
            : base(tableName)
        {
        }
    }
}
