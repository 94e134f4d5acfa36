// Stand-in for the hidden-string table of Devart.Obreza.Providers (not in the first commit): an empty string for each id, nothing decoded.
namespace Devart.Obreza.Providers
{
	/// <summary>
	/// Stand-in: the first commit hides some strings of this assembly behind ids, and its string
	/// table is not part of it. The ids stay hidden: nothing is decoded, and no text is put in their place
	/// (an empty string stands for each).
	/// </summary>
	internal static class StringResolver
	{
		internal static string ResolveString(int id)
		{
			return string.Empty;
		}
	}
}
