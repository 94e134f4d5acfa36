/*
 * Sets the single-user or multi-user file-opening mode, with values 0 and 1 matching the interop
 * enum.
 */
namespace Devart.Data.QuickBooksDesktop
{
	internal enum QBFileMode
	{
		SingleUser = 0,
		MultiUser = 1
	}
}
