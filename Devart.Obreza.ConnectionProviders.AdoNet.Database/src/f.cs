/*
 * The string table that SQLiteConnectionProvider reads its hidden texts from (connection property keys, schema
 * collection names, SQL). The texts are hidden from a reader and are not in this source: this class only lets the code
 * compile. Each call returns a placeholder that names the entry and no text, so paths that need the real text stop there.
 */
internal static class f
{
	internal static string bw(int id)
	{
		return "<hidden:f." + id + ">";
	}
}
