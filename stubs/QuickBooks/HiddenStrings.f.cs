// Stand-in: the first commit hides some strings of the QuickBooks provider behind numeric ids (f.dp(id)); the
// string table is not in it. Nothing is decoded: an empty string stands for each id.
namespace Devart.Data.QuickBooksDesktop
{
	internal static class f
	{
		public static string dp(int id)
		{
			return string.Empty;
		}
	}
}
