// Stand-in: the first commit hides some strings of the QuickBooks provider behind numeric ids (C.s(id)); the
// string table is not in it. (In namespace Devart.Data: the QuickBooks namespace has an alias named C.)
// Nothing is decoded: an empty string stands for each id.
namespace Devart.Data
{
	internal static class C
	{
		public static string s(int id)
		{
			return string.Empty;
		}
	}
}
