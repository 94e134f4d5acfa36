// Stand-in (not the maker's code) for the script runner of the maker's data library: runs a text of several SQL
// statements, separated by ';' outside quotes and comments, one after the other on its connection.
using System.Collections.Generic;
using System.Data.Common;
using System.Text;

namespace Devart.Common
{
	public abstract class DbScript : System.IDisposable
	{
		public DbConnection Connection { get; set; }

		public string ScriptText { get; set; }

		// Splits the script into statements.
		public static IEnumerable<string> Split(string script)
		{
			var current = new StringBuilder();
			char quote = '\0';
			for (int i = 0; i < script.Length; i++)
			{
				char c = script[i];
				if (quote != '\0')
				{
					if (c == quote)
						quote = '\0';
				}
				else if (c == '\'' || c == '"' || c == '`')
					quote = c;
				else if (c == '-' && i + 1 < script.Length && script[i + 1] == '-')
				{
					int end = script.IndexOf('\n', i);
					i = end < 0 ? script.Length : end;
					continue;
				}
				else if (c == ';')
				{
					if (current.ToString().Trim().Length > 0)
						yield return current.ToString().Trim();
					current.Clear();
					continue;
				}
				current.Append(c);
			}
			if (current.ToString().Trim().Length > 0)
				yield return current.ToString().Trim();
		}

		// Runs every statement; returns the rows the statements changed.
		public int Execute()
		{
			int affected = 0;
			foreach (var statement in Split(ScriptText ?? string.Empty))
			{
				using (var cmd = Connection.CreateCommand())
				{
					cmd.CommandText = statement;
					var count = cmd.ExecuteNonQuery();
					if (count > 0)
						affected += count;
				}
			}
			return affected;
		}

		public void Dispose()
		{
		}
	}
}
