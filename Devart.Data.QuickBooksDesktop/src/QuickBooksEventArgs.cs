/*
 * Declares the handler types for row-updating and row-updated events, each taking the sender and
 * its matching event arguments.
 */
namespace Devart.Data.QuickBooksDesktop
{
	public delegate void QuickBooksDesktopRowUpdatingEventHandler(object sender, QuickBooksDesktopRowUpdatingEventArgs e);
	public delegate void QuickBooksDesktopRowUpdatedEventHandler(object sender, QuickBooksDesktopRowUpdatedEventArgs e);
}
