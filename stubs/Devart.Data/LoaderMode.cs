// Stand-in (not the maker's code): what a SQL-shim loader does with the rows it is given.
namespace Devart.Data
{
	public enum LoaderMode
	{
		Insert,
		Update,
		Delete
	}
}
