using System;
using System.Collections.Generic;
using System.Text;

namespace Devart.Connectivity.Sql.Internal.Parser
{
  /// <summary>
  /// The lines of the text a lexer reads. Text splits on CR LF, LF or CR; LineTerminator is the first
  /// break found, and DifferentLineBreaks lists the lines that end with a one-character break of another kind.
  /// </summary>
  public class StringList : List<string>
  {
    private List<int> differentLineBreaks;
    private string lineTerminator = Environment.NewLine;

    public string LineTerminator
    {
      get { return lineTerminator; }
    }

    public IList<int> DifferentLineBreaks
    {
      get { return differentLineBreaks; }
    }

    public bool IsEmpty
    {
      get { return Count == 0 || (Count == 1 && this[0].Length == 0); }
    }

    public string Text
    {
      get
      {
        StringBuilder builder = new StringBuilder();
        for (int i = 0; i < Count; i++)
        {
          if (i > 0)
            builder.Append(GetBreak(i - 1));
          builder.Append(this[i]);
        }
        return builder.ToString();
      }
      set
      {
        Clear();
        differentLineBreaks = null;
        lineTerminator = Environment.NewLine;
        string text = value ?? string.Empty;
        bool terminatorFound = false;
        int start = 0;
        for (int i = 0; i < text.Length; i++)
        {
          char c = text[i];
          if (c != '\r' && c != '\n')
            continue;
          string lineBreak = c == '\r' && i + 1 < text.Length && text[i + 1] == '\n' ? "\r\n" : c.ToString();
          Add(text.Substring(start, i - start));
          if (!terminatorFound)
          {
            lineTerminator = lineBreak;
            terminatorFound = true;
          }
          else if (lineBreak != lineTerminator)
          {
            if (differentLineBreaks == null)
              differentLineBreaks = new List<int>();
            differentLineBreaks.Add(Count - 1);
          }
          i += lineBreak.Length - 1;
          start = i + 1;
        }
        Add(text.Substring(start));
      }
    }

    /// <summary>
    /// Offset of the character at pos of the given line from the start of the text.
    /// </summary>
    public int CalculateAbsoluteOffset(int pos, int line)
    {
      int offset = 0;
      for (int i = 0; i < line && i < Count; i++)
        offset += this[i].Length + GetBreak(i).Length;
      return offset + pos;
    }

    private string GetBreak(int line)
    {
      if (differentLineBreaks != null && differentLineBreaks.Contains(line))
        return lineTerminator == "\n" ? "\r" : "\n";
      return lineTerminator;
    }
  }
}
