/*
 * The string table that DatabaseConnectionProvider reads its hidden texts from (schema collection names, property keys,
 * messages). The texts are hidden from a reader and are not in this source: this class only lets the code compile. Each
 * call returns a placeholder that names the entry and no text, so paths that need the real text stop there.
 */
internal static class En
{
	internal static string d(int id)
	{
		return "<hidden:En." + id + ">";
	}
}
