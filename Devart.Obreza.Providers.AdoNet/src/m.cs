/*
 * The string table that AdoNetProvider reads one hidden message from. The text is hidden from a reader and is not in this
 * source: this class only lets the code compile, returning a placeholder that names the entry.
 */
internal static class m
{
	internal static string fm(int id)
	{
		return "<hidden:m." + id + ">";
	}
}
