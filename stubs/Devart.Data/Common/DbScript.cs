// Stand-in (not the maker's code) for the script runner of the maker's data library: runs a text of several SQL
// statements, separated by ';' outside quotes, comments, $$ bodies and BEGIN ... END blocks, one after the other on its
// connection; a failing statement raises Error, which may ignore it and go on with the next one.
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Text;

namespace Devart.Common
{
	public abstract class DbScript : System.IDisposable
	{
		public DbConnection Connection { get; set; }

		public string ScriptText { get; set; }

		public event EventHandler<ScriptErrorEventArgs> Error;

		// Splits the script into statements.
		public static IEnumerable<string> Split(string script)
		{
			var current = new StringBuilder();
			char quote = '\0';
			int depth = 0;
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
				else if (c == '$' && i + 1 < script.Length && script[i + 1] == '$')
				{
					int end = script.IndexOf("$$", i + 2);
					end = end < 0 ? script.Length : end + 2;
					current.Append(script, i, end - i);
					i = end - 1;
					continue;
				}
				else if (char.IsLetter(c) && (i == 0 || !IsWordChar(script[i - 1])))
				{
					int end = i;
					while (end < script.Length && IsWordChar(script[end]))
						end++;
					var word = script.Substring(i, end - i).ToUpperInvariant();
					if (word == "BEGIN" && !EndsStatement(script, end))
						depth++;
					else if (word == "END" && depth > 0 && EndsStatement(script, end))
						depth--;
					current.Append(script, i, end - i);
					i = end - 1;
					continue;
				}
				else if (c == ';' && depth == 0)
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

		private static bool IsWordChar(char c) => char.IsLetterOrDigit(c) || c == '_';

		// Whether only blanks stand between position and the next ';' or the end of the script.
		private static bool EndsStatement(string script, int position)
		{
			while (position < script.Length && char.IsWhiteSpace(script[position]))
				position++;
			return position == script.Length || script[position] == ';';
		}

		// Runs every statement; returns the rows the statements changed. A failing statement stops the script unless an
		// Error handler sets Ignore.
		public int Execute()
		{
			int affected = 0;
			foreach (var statement in Split(ScriptText ?? string.Empty))
			{
				using (var cmd = Connection.CreateCommand())
				{
					cmd.CommandText = statement;
					try
					{
						var count = cmd.ExecuteNonQuery();
						if (count > 0)
							affected += count;
					}
					catch (Exception)
					{
						var args = new ScriptErrorEventArgs(statement);
						Error?.Invoke(this, args);
						if (!args.Ignore)
							throw;
					}
				}
			}
			return affected;
		}

		public void Dispose()
		{
		}
	}

	public class ScriptErrorEventArgs : EventArgs
	{
		public ScriptErrorEventArgs(string text)
		{
			Text = text;
		}

		// The statement that failed.
		public string Text { get; }

		// Set to go on with the next statement instead of stopping the script.
		public bool Ignore { get; set; }
	}
}
