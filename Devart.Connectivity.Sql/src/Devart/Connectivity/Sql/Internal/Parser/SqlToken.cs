/*
 * Keeps a token's place as line indexes and columns in a shared StringList and reads its text from
 * those lines only when Text is first asked for, then caches it. A token on one line takes the
 * columns from StartIndex up to StopIndex, StopIndex itself excluded. A token spanning lines joins
 * the end of its first line, any whole middle lines and the start of EndLine with the list's
 * LineTerminator. Setting Text replaces the text read from the lines.
 */
using System.Text;
using Antlr.Runtime;

namespace Devart.Connectivity.Sql.Internal.Parser
{
  /// <summary>
  /// A token the SQL lexer hands to the parser. It keeps its place in the lines of the text (a token
  /// may span lines, as a block comment does) and reads its text from them.
  /// </summary>
  public class SqlToken : IToken
  {
    private readonly StringList strings;
    private string text;

    public SqlToken(StringList strings, int type, int line, int start, int stop)
      : this(strings, type, line, line, start, stop)
    {
    }

    public SqlToken(StringList strings, int type, int startLine, int endLine, int start, int stop)
    {
      this.strings = strings;
      Type = type;
      Line = startLine;
      EndLine = endLine;
      StartIndex = start;
      StopIndex = stop;
      CharPositionInLine = start;
    }

    public int EndLine { get; private set; }

    public int StartOffset { get; set; }

    public int EndOffset { get; set; }

    public TextSpan TextSpan
    {
      get { return new TextSpan(new TextPoint(StartIndex, Line), new TextPoint(StopIndex, EndLine)); }
    }

    public string Text
    {
      get
      {
        // The text is read at most once; with no StringList, Text stays null unless it is set.
        if (text == null && strings != null)
          text = ReadText();
        return text;
      }
      set { text = value; }
    }

    public int Type { get; set; }

    public int Line { get; set; }

    public int CharPositionInLine { get; set; }

    public int Channel { get; set; }

    public int StartIndex { get; set; }

    public int StopIndex { get; set; }

    public int TokenIndex { get; set; }

    public ICharStream InputStream { get; set; }

    private string ReadText()
    {
      // A start line outside the list gives empty text rather than an exception.
      if (Line < 0 || Line >= strings.Count)
        return string.Empty;
      if (EndLine == Line)
      {
        string line = strings[Line];
        // Columns are clamped to the line length: for "SELECT a", start 7 and stop 20 give "a".
        int start = System.Math.Min(StartIndex, line.Length);
        int stop = System.Math.Min(StopIndex, line.Length);
        return stop > start ? line.Substring(start, stop - start) : string.Empty;
      }
      StringBuilder builder = new StringBuilder();
      for (int i = Line; i <= EndLine && i < strings.Count; i++)
      {
        string line = strings[i];
        if (i == Line)
          builder.Append(line.Substring(System.Math.Min(StartIndex, line.Length)));
        else if (i == EndLine)
          builder.Append(line.Substring(0, System.Math.Min(StopIndex, line.Length)));
        else
          builder.Append(line);
        // The terminator goes between lines only, so the text never ends with a line break.
        if (i != EndLine)
          builder.Append(strings.LineTerminator);
      }
      return builder.ToString();
    }
  }
}
