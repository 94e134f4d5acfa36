using System;
using System.Collections.Generic;

namespace Devart.Connectivity.Sql.Internal.Parser
{
  /// <summary>
  /// Line-by-line lexer core. The text is held as a StringList and read one line at a time (source);
  /// each token starts at tokenPos and ends at currentPos. A token is read by a lexer procedure
  /// chosen by the lexer state and the character at the current position: procedures registered for
  /// a state and a character come first, then the default procedure of that state, then the
  /// default procedure of state 0. A state other than 0 carries an unfinished token (a comment, a
  /// string or a quoted identifier) to the next line.
  /// </summary>
  public abstract class SyntaxLexer
  {
    private readonly Dictionary<int, Dictionary<char, LexerProc>> charProcs = new Dictionary<int, Dictionary<char, LexerProc>>();
    private readonly Dictionary<int, LexerProc> defaultProcs = new Dictionary<int, LexerProc>();
    private bool initialized;

    protected string source;
    protected int currentPos;
    protected int tokenPos;
    protected int lineIndex = -1;

    public StringList Strings { get; set; }

    public int State { get; set; }

    /// <summary>
    /// The text from the token start to the current position.
    /// </summary>
    protected string TokenString
    {
      get
      {
        if (source == null)
          return string.Empty;
        int end = Math.Min(currentPos, source.Length);
        return end > tokenPos ? source.Substring(tokenPos, end - tokenPos) : string.Empty;
      }
    }

    /// <summary>
    /// True once every line has been read.
    /// </summary>
    public bool Eof
    {
      get
      {
        if (Strings == null)
          return true;
        if (lineIndex >= Strings.Count)
          return true;
        return lineIndex == Strings.Count - 1 && source != null && currentPos >= source.Length;
      }
    }

    protected virtual void InitLexer()
    {
    }

    private void EnsureInitialized()
    {
      if (initialized)
        return;
      initialized = true;
      InitLexer();
    }

    protected void RegisterLexerProc(int state, char ch, LexerProc proc)
    {
      Dictionary<char, LexerProc> procs;
      if (!charProcs.TryGetValue(state, out procs))
        charProcs[state] = procs = new Dictionary<char, LexerProc>();
      procs[ch] = proc;
    }

    protected void RegisterLexerProc(int state, char[] chars, LexerProc proc)
    {
      foreach (char ch in chars)
        RegisterLexerProc(state, ch, proc);
    }

    protected void RegisterLexerProc(int state, LexerProc proc)
    {
      defaultProcs[state] = proc;
    }

    private LexerProc GetLexerProc(int state, char ch)
    {
      Dictionary<char, LexerProc> procs;
      LexerProc proc;
      if (charProcs.TryGetValue(state, out procs) && procs.TryGetValue(ch, out proc))
        return proc;
      if (defaultProcs.TryGetValue(state, out proc))
        return proc;
      if (state != 0)
        return GetLexerProc(0, ch);
      return null;
    }

    /// <summary>
    /// Moves to the next line; false when there is none.
    /// </summary>
    protected virtual bool UpdateLine()
    {
      lineIndex++;
      currentPos = tokenPos = 0;
      if (Strings == null || lineIndex >= Strings.Count)
      {
        source = null;
        return false;
      }
      source = Strings[lineIndex];
      return true;
    }

    protected virtual void OnLineSkipped()
    {
    }

    /// <summary>
    /// Reads one token of str at pos in the given state. len gets the token length and style the
    /// token code the lexer procedure returned (-1 when nothing is left); the state after the token
    /// is returned.
    /// </summary>
    public virtual int ParseText(int state, int line, string str, ref int pos, ref int len, ref int style)
    {
      EnsureInitialized();
      State = state;
      lineIndex = line;
      source = str;
      tokenPos = currentPos = pos;
      if (str == null || pos >= str.Length)
      {
        len = 0;
        style = -1;
        return State;
      }
      LexerProc proc = GetLexerProc(State & 0xFFFF, str[pos]);
      int token;
      if (proc != null)
        token = proc();
      else
      {
        currentPos++;
        token = -1;
      }
      if (currentPos <= tokenPos)
        currentPos = tokenPos + 1;
      if (currentPos > str.Length)
        currentPos = str.Length;
      len = currentPos - pos;
      style = token;
      return State;
    }

    /// <summary>
    /// Reads the next token of the text, moving on through the lines; -1 at the end.
    /// </summary>
    public virtual int NextToken()
    {
      EnsureInitialized();
      while (source == null || currentPos >= source.Length)
      {
        if (!UpdateLine())
          return -1;
        if (source.Length > 0)
          break;
      }
      int pos = currentPos;
      int len = 0;
      int style = -1;
      int line = lineIndex;
      string text = source;
      State = ParseText(State, line, text, ref pos, ref len, ref style);
      lineIndex = line;
      source = text;
      tokenPos = pos;
      currentPos = pos + len;
      return style;
    }

    /// <summary>
    /// Reads tokens until one that IsValidToken accepts; -1 at the end.
    /// </summary>
    protected int NextValidToken()
    {
      while (true)
      {
        int token = NextToken();
        if (token < 0)
        {
          if (Eof)
            return -1;
          continue;
        }
        if (IsValidToken(token))
          return token;
      }
    }

    protected virtual bool IsValidToken(int token)
    {
      return token >= 0;
    }

    protected virtual void LexSpace()
    {
      while (currentPos < source.Length && char.IsWhiteSpace(source, currentPos))
        currentPos++;
    }

    protected void LexIdent()
    {
      while (currentPos < source.Length && (char.IsLetterOrDigit(source, currentPos) || source[currentPos] == '_' || source[currentPos] == '#'))
        currentPos++;
    }

    public virtual void Reset()
    {
      lineIndex = -1;
      source = null;
      currentPos = tokenPos = 0;
      State = 0;
    }

    public virtual void Reset(int line, int pos, int state)
    {
      State = state;
      if (Strings != null && line < Strings.Count)
      {
        lineIndex = line;
        source = Strings[line];
        currentPos = tokenPos = pos;
      }
      else
        Reset();
    }
  }
}
