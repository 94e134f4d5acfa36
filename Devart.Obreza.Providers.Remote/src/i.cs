// Stand-in for the string table that 018 resolves its hidden strings from (i.dw): the table is
// not part of this source, so no text is recovered; the stand-in returns the string's number, which keeps
// an error message non-empty where the code sets one.
internal static class i
{
	internal static string dw(int id)
	{
		return "#" + id;
	}
}
