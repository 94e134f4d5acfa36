// Stand-in (not the maker's code) for the maker's loader of its SQL-shim data providers: the base a provider's own
// loader (the QuickBooks DmlLoader) derives from; it knows its table and whether it inserts, updates or deletes.
namespace Devart.Data
{
	public abstract class SqlShimLoader
	{
		protected SqlShimLoader(string tableName)
		{
			TableName = tableName;
		}

		public string TableName { get; }

		public LoaderMode Mode { get; set; }
	}
}
