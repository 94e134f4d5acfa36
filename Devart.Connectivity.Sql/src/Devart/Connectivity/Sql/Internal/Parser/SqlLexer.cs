/*
 * Turns SQL text into tokens one line at a time and also serves them to an ANTLR parser through
 * ITokenStream. InitLexer registers a handler per lexer state and starting character, and each
 * handler moves currentPos and returns a token type. RetrieveToken fetches tokens only when
 * needed, joins comments, strings and quoted identifiers that span lines into a single SqlToken,
 * and appends each result to passedTokens. LT, Consume, Mark and Seek move a cursor over that
 * cache, and Reset either re-lexes from scratch or replays the cached tokens. UpdateLine keeps
 * offset equal to the absolute position of the current line, so token offsets refer to the whole
 * text.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Text;
using Antlr.Runtime;

namespace Devart.Connectivity.Sql.Internal.Parser
{
  public abstract partial class SqlLexer : SyntaxLexer, ITokenStream, ICloneable
  {

    /// <summary>
    /// Bit flags. GetCharInfo returns exactly one of these per character, and ProcessDecimalNumber
    /// combines them to mean "character classes allowed next". BeforeDot, AfterDot and Power record
    /// which part of a number is being read.
    /// </summary>
    protected const int CharIsDecimal = 1;
    protected const int CharIsDot = 2;
    protected const int CharIsPower = 4;
    protected const int CharIsMathSign = 8;
    protected const int CharIsUnknown = 16;
    protected const int BeforeDot = 256;
    protected const int AfterDot = 512;
    protected const int Power = 1024;
    protected const int CharIsHexadecimal = 2048;
    protected const int CharIsBinary = 4096;
    protected const int CharIsQuote = 8192;
    protected const char SqlPlusDelimiter = '/';

    /// <summary>
    /// Static, so every lexer of this type shares one schema. It supplies signifier strings, token
    /// numbers, categories and the mapping from style to token type.
    /// </summary>
    protected static SqlSyntaxSchema syntaxSchema;

    private int offset; // Start position of the source text part in whole text
    /// <summary>
    /// Every token retrieved so far, in order. It is indexed by currentTokenIndex and read back by
    /// LT with negative k, by Seek and by the replay paths of Consume.
    /// </summary>
    protected List<IToken> passedTokens = new List<IToken>();
    protected IToken curToken;
    private List<SqlToken> hiddenTokens = new List<SqlToken>();
    /// <summary>
    /// Position of curToken inside passedTokens.
    /// </summary>
    protected int currentTokenIndex;
    /// <summary>
    /// Holds a single saved position. Mark overwrites it and Rewind() returns to it, so marks don't
    /// nest.
    /// </summary>
    protected int marker = -1;
    // Custom lexer procedures
    private LexerProc keywordProc;
    private LexerProc numberProc;
    private LexerProc whitespaceProc;
    private LexerProc lineCommentProc;
    private LexerProc lineCommentEndProc;
    private LexerProc blockCommentProc;
    private LexerProc blockCommentEndProc;
    private LexerProc quotedIdentifierProc;
    protected LexerProc quotedIdentifierEndProc;
    private LexerProc ansiQuotedIdentifierProc;
    private LexerProc stringProc;
    protected LexerProc stringEndProc;
    private LexerProc nationalStringProc;
    private LexerProc regionLabelProc;
    private LexerProc parameterProc;
    private IToken lastQueriedToken;
    /// <summary>
    /// When set, the end of the line yields an EolToken and any multi-line state is dropped, so no
    /// token runs onto the next line.
    /// </summary>
    private bool singleLineStatement;
    private string defaultDelimiter;
    private bool onlyIntegerNumbers;
    protected bool isNationalString;
    protected char currentStringQuote;
    protected bool ignoreNumberCase;
    private bool ignoreDelimiter;
    /// <summary>
    /// Set by Break. LT then returns EOF_TOKEN, or first one synthetic EOL token when in
    /// single-line mode.
    /// </summary>
    private bool breaked;
    /// <summary>
    /// Reset(line, pos, state) won't start before this line. A negative value means no bound.
    /// </summary>
    private int startLine = -1;
    /// <summary>
    /// UpdateLine stops after this line and EofPosition is clamped to it. A negative value means no
    /// bound.
    /// </summary>
    private int endLine = -1;
    private bool recordHiddenTokens;
    /// <summary>
    /// When true, LT and Consume replay passedTokens instead of lexing again.
    /// </summary>
    private bool reuseTokens;

    protected SqlLexer()
    {
    }

    /// <summary>
    /// Reports whether the text just left of the caret ends with a delimiter. It tries up to three
    /// candidates in turn: the given one, then signifiers 22 and 17. Example: line "select 1;",
    /// caret X=9, delimiter ";" gives LastIndexOf(";", 8, 1) = 8, so it returns true.
    /// </summary>
    internal bool IsDelimiterTyped(string delimiter, TextPoint caretPos)
    {
      int num;
      // A caret at column 0 has nothing before it on the line.
      if ((num = caretPos.X) == 0)
        return false;
      string text = Strings[caretPos.Y];
      for (int index = 0; index < 3; ++index)
      {
        switch (index)
        {
          case 0:
            // With no delimiter given, a single '/' counts only when it is the first character of
            // the line.
            delimiter = delimiter != null || num != 1 ? delimiter : '/'.ToString();
            break;
          case 1:
            delimiter = syntaxSchema.GetSignifierString(22);
            break;
          case 2:
            delimiter = syntaxSchema.GetSignifierString(17);
            break;
        }
        // The search covers only the delimiter.Length characters ending at X-1, so the match must
        // end exactly at the caret.
        if (delimiter != null && num >= delimiter.Length && (num <= text.Length && text.LastIndexOf(delimiter, num - 1, delimiter.Length, StringComparison.OrdinalIgnoreCase) > -1))
          return true;
      }
      return false;
    }

    public virtual string GetSingleLineComment()
    {
      return syntaxSchema.GetSignifierString(8);
    }

    /// <summary>
    /// Joins the lines from start to end. The first line begins at startPoint.X, middle lines are
    /// taken whole, and the last line ends at endPoint.X, with LineTerminator between lines.
    /// Example: lines "ab","cd" with start (1,0) and end (1,1) give "b" + terminator + "c". An
    /// empty or reversed span gives an empty string.
    /// </summary>
    public string GetSpanText(TextPoint startPoint, TextPoint endPoint)
    {
      if (Strings == null || endPoint.Y < startPoint.Y || endPoint.Y == startPoint.Y && endPoint.X <= startPoint.X)
        return string.Empty;
      StringBuilder stringBuilder = new StringBuilder(128);
      for (int index = startPoint.Y; index <= endPoint.Y && index < Strings.Count; ++index)
      {
        string str = Strings[index];
        // On the last line X has already been reset to 0, unless the span is a single line, so the
        // length is endPoint.X minus the start column.
        int length = index == endPoint.Y ? endPoint.X - startPoint.X : str.Length - startPoint.X;
        stringBuilder.Append(str.Substring(startPoint.X, length));
        if (index != endPoint.Y)
          stringBuilder.Append(LineTerminator);
        // Every line after the first is read from column 0.
        startPoint.X = 0;
      }
      return stringBuilder.ToString();
    }

    /// <summary>
    /// Steps the cursor back one cached token. It does nothing at index 0.
    /// </summary>
    public void GiveBack()
    {
      if (currentTokenIndex <= 0)
        return;
      Seek(currentTokenIndex - 1);
    }

    /// <summary>
    /// Returns the cached SqlTokens from startTokenIndex to endTokenIndex inclusive, skipping
    /// entries of other types. It returns null when the range falls outside the cache.
    /// </summary>
    public List<SqlToken> GetTokens(int startTokenIndex, int endTokenIndex)
    {
      List<SqlToken> list = null;
      if (startTokenIndex >= 0 && endTokenIndex < passedTokens.Count)
      {
        list = new List<SqlToken>(endTokenIndex - startTokenIndex);
        for (int index = startTokenIndex; index <= endTokenIndex; ++index)
        {
          SqlToken sqlToken = passedTokens[index] as SqlToken;
          if (sqlToken != null)
            list.Add(sqlToken);
        }
      }
      return list;
    }

    /// <summary>
    /// Creates the handler delegates and registers them with the base lexer. Registrations for
    /// state 0 are keyed by a token's first character. States 1, 2/3, 8 and 10/11 resume a block
    /// comment, a quoted identifier, a region label or a string left open at the previous line end.
    /// </summary>
    protected override void InitLexer()
    {
      base.InitLexer();
      // Space and tab start whitespace in state 0 and in state 8, the text after a region label.
      char[] charArray = new char[2]{ ' ', '\t' };
      keywordProc = new LexerProc(KeywordProc);
      numberProc = new LexerProc(NumberProc);
      whitespaceProc = new LexerProc(WhiteSpaceProc);
      lineCommentProc = new LexerProc(LineCommentProc);
      lineCommentEndProc = new LexerProc(LineCommentEndProc);
      blockCommentProc = new LexerProc(BlockCommentProc);
      blockCommentEndProc = new LexerProc(BlockCommentEndProc);
      // The schema's identifier quote and the ANSI double quote share one handler.
      // GetIdentifierLexerState tells them apart by the opening character.
      ansiQuotedIdentifierProc = new LexerProc(QuotedIdentifierProc);
      quotedIdentifierProc = new LexerProc(QuotedIdentifierProc);
      quotedIdentifierEndProc = new LexerProc(QuotedIdentifierEndProc);
      stringProc = new LexerProc(StringProc);
      stringEndProc = new LexerProc(StringEndProc);
      nationalStringProc = new LexerProc(NationalStringProc);
      regionLabelProc = new LexerProc(RegionProc);
      parameterProc = new LexerProc(ParameterProc);
      RegisterLexerProc(0, syntaxSchema.GetSignifierString(15).ToCharArray(), numberProc);
      RegisterLexerProc(0, charArray, whitespaceProc);
      RegisterLexerProc(0, syntaxSchema.GetSignifierString(8)[0], lineCommentProc);
      if (syntaxSchema.GetSignifierString(9) != null)
        RegisterLexerProc(0, syntaxSchema.GetSignifierString(9)[0], lineCommentProc);
      RegisterLexerProc(1, lineCommentEndProc);
      RegisterLexerProc(0, syntaxSchema.GetSignifierString(1)[0], blockCommentProc);
      RegisterLexerProc(1, blockCommentEndProc);
      RegisterLexerProc(0, syntaxSchema.GetSignifierString(24).ToCharArray(), stringProc);
      RegisterLexerProc(10, stringEndProc);
      RegisterLexerProc(11, stringEndProc);
      string signifierString = syntaxSchema.GetSignifierString(14);
      if (signifierString != null)
        RegisterLexerProc(0, signifierString.ToCharArray(), nationalStringProc);
      RegisterLexerProc(0, syntaxSchema.GetSignifierString(7)[0], quotedIdentifierProc);
      RegisterLexerProc(0, '"', ansiQuotedIdentifierProc);
      RegisterLexerProc(2, quotedIdentifierEndProc);
      RegisterLexerProc(3, quotedIdentifierEndProc);
      RegisterLexerProc(8, regionLabelProc);
      RegisterLexerProc(8, charArray, whitespaceProc);
      // Characters from both parameter signifier strings route to ParameterProc, which decides
      // from the next characters whether a parameter follows.
      RegisterLexerProc(0, (syntaxSchema.GetSignifierString(CharIsUnknown) + syntaxSchema.GetSignifierString(25)).ToCharArray(), parameterProc);
      // The keyword handler is registered for state 0 with no character list.
      RegisterLexerProc(0, keywordProc);
    }

    /// <summary>
    /// Before moving on, adds the finished line's length and then the following line break to
    /// offset, so offset stays the absolute offset of the current line's start. It returns false
    /// once the line index passes endLine.
    /// </summary>
    protected override bool UpdateLine()
    {
      bool flag = Strings != null && source != null;
      // source still holds the line just finished.
      if (flag)
        offset += source.Length;
      bool isDone = base.UpdateLine();
      if (endLine >= 0 && lineIndex > endLine)
        return false;
      // Break length of the previous line, which is 1 instead of LineTerminator.Length when that
      // line is listed in DifferentLineBreaks.
      if (flag && lineIndex < Strings.Count)
        offset += GetBreakLength(lineIndex - 1);
      return isDone;
    }

    /// <summary>
    /// A skipped line still advances offset by its line break.
    /// </summary>
    protected override void OnLineSkipped()
    {
      base.OnLineSkipped();
      offset += GetBreakLength(lineIndex - 1);
    }

    /// <summary>
    /// State 6, set after a line comment or region label, is turned back into 0 so the new line
    /// starts normally. The returned style is translated to a schema token type.
    /// </summary>
    public override int ParseText(int state, int line, string str, ref int pos, ref int len, ref int style)
    {
      if (state == 6)
        state = 0;
      int num = base.ParseText(state, line, str, ref pos, ref len, ref style);
      style = syntaxSchema.GetTokenType(style);
      return num;
    }

    /// <summary>
    /// Moves currentPos over characters carrying signifier bit 27 for the first character (when
    /// checkFirst) and bit 26 after that. It stops in front of defaultDelimiter if the delimiter
    /// shows up inside the word. Example with delimiter "$$" on "abc$$": after matching both '$',
    /// currentPos = 4-2+1 = 3, so the word is "abc". DefaultDelimiter must be set before any word
    /// character is met, or indexing it throws. Returns true when at least one character was taken.
    /// </summary>
    protected bool GetWord(bool checkFirst)
    {
      int startBit = checkFirst ? 27 : 26;
      int currentPos = this.currentPos;
      int length = source.Length;
      int index = 0;
      while (this.currentPos < length)
      {
        char ch = source[this.currentPos];
        if (syntaxSchema.GetIsSignifier(ch, new int[1]
        {
          startBit
        }))
        {
          if (ch == defaultDelimiter[index])
          {
            if (++index == defaultDelimiter.Length)
            {
              this.currentPos = this.currentPos - index + 1;
              break;
            }
          }
          else
            index = 0;
          ++this.currentPos;
        }
        else
          break;
        startBit = 26;
      }
      return this.currentPos > currentPos;
    }

    /// <summary>
    /// Turns schema category bits into a style: 1 when the token has no categories, 9 for a data
    /// type, 8 for a function that isn't a starting keyword, 7 for a keyword or for a command at
    /// line indent, else 0. The data type test comes first, so a token that is both data type and
    /// function gets 9.
    /// </summary>
    protected virtual int GetKeywordStyle(int token)
    {
      int tokenCategories = syntaxSchema.GetTokenCategories(token);
      if (tokenCategories == 0)
        return 1;
      if ((tokenCategories & DataTypeStyleMask) == DataTypeStyleMask)
        return 9;
      if ((tokenCategories & FunctionStyleMask) == FunctionStyleMask && (tokenCategories & StartingKeywordMask) == 0)
        return 8;
      if ((tokenCategories & KeywordStyleMask) != 0 || (tokenCategories & CommandStyleMask) == CommandStyleMask && CheckIndent)
        return 7;
      return 0;
    }

    /// <summary>
    /// BinarySearch expects DifferentLineBreaks to be sorted in ascending order.
    /// </summary>
    private int GetBreakLength(int line)
    {
      if (Strings != null && Strings.DifferentLineBreaks != null && (Strings.DifferentLineBreaks as List<int>).BinarySearch(line) > -1)
        return 1;
      return LineTerminator.Length;
    }

    public IToken Get(int i)
    {
      throw new NotSupportedException("The method or operation is not implemented.");
    }

    /// <summary>
    /// With k=1 returns the current token. With k&gt;1 looks k-1 tokens ahead, lexing and caching
    /// as needed. With k&lt;0 reads back from the cache, returning null before the start. k=0
    /// throws. Example: k=3 at index 5 returns cached token 7. After Break, single-line mode first
    /// appends one EOL token, and later calls return that EOL or EOF.
    /// </summary>
    public virtual IToken LT(int k)
    {
      if (breaked)
      {
        if (!reuseTokens && singleLineStatement)
        {
          singleLineStatement = false;
          tokenPos = currentPos;
          curToken = new SqlToken(Strings, syntaxSchema.EolToken, lineIndex, tokenPos, currentPos);
          ++currentTokenIndex;
          passedTokens.Add(curToken);
          return curToken;
        }
        if (curToken.Type == syntaxSchema.EolToken)
          return curToken;
      }
      if (breaked)
        return Token.EOF_TOKEN;
      IToken str = curToken;
      // On the first query the first token is fetched lazily. With reuseTokens it is taken from
      // the cache instead, which must then be non-empty.
      if (str == null && currentTokenIndex == 0)
      {
        if (reuseTokens)
          str = curToken = passedTokens[0];
        else
          passedTokens.Add(str = curToken = RetrieveToken());
      }
      if (k < 0)
      {
        int index = currentTokenIndex + k;
        if (index < 0)
          return null;
        str = passedTokens[index];
      }
      else if (curToken.Type == -1)
        str = Token.EOF_TOKEN;
      else if (k > 1)
      {
        for (int index = 1; index < k; ++index)
        {
          int num = currentTokenIndex + index;
          if (!reuseTokens && num >= passedTokens.Count)
            passedTokens.Add(str = RetrieveToken());
          else
            str = passedTokens[num];
          // Stops reading ahead at EOF so nothing past the end is requested.
          if (str.Type < 0)
            break;
        }
      }
      else if (k == 0)
        throw new ArgumentException("k cannot be 0");
      lastQueriedToken = str;
      return str;
    }

    public string ToString(IToken start, IToken stop)
    {
      return string.Empty;
    }

    public string ToString(int start, int stop)
    {
      return string.Empty;
    }

    public ITokenSource TokenSource => null;

    /// <summary>
    /// In single-line mode, the end of the line produces one EolToken before normal lexing resumes.
    /// </summary>
    public override int NextToken()
    {
      if (source != null && singleLineStatement && currentPos >= source.Length)
      {
        singleLineStatement = false;
        tokenPos = currentPos;
        return syntaxSchema.EolToken;
      }
      int num = base.NextToken();
      return num;
    }

    /// <summary>
    /// Pulls base tokens until one ends outside a multi-line state. While a comment, string or
    /// identifier stays open across lines, it records the first piece's line, column and offset,
    /// then builds one token from there to the closing piece, typed by the closing piece. If input
    /// ends while still open, it returns a token of schema type 32 running to the end of the last
    /// line. Otherwise it returns EOF_TOKEN.
    /// </summary>
    private IToken RetrieveToken()
    {
      bool flag = false;
      int line = 0;
      int start = 0;
      int startOffset = 0;
      int type;
      while ((type = NextValidToken()) > -1)
      {
        if (IsMultilineToken())
        {
          if (!flag)
          {
            line = lineIndex;
            start = tokenPos;
            startOffset = StartOffset;
          }
          flag = true;
        }
        else
        {
          if (flag)
          {
            SqlToken token = CreateToken(type, line, lineIndex, start, currentPos);
            token.StartOffset = startOffset;
            return token;
          }
          return CreateToken(type, lineIndex, lineIndex, tokenPos, currentPos);
        }
      }
      // By this point lineIndex is already past the last line, so lineIndex - 1 is the final line.
      return flag ? CreateToken(syntaxSchema.GetTokenType(32), line, lineIndex - 1, start, Strings[lineIndex - 1].Length) : Token.EOF_TOKEN;
    }

    /// <summary>
    /// Offsets come from the lexer's position at the time of the call, so callers that merge lines
    /// overwrite StartOffset afterwards.
    /// </summary>
    private SqlToken CreateToken(int type, int startLine, int endLine, int start, int stop)
    {
      return new SqlToken(Strings, type, startLine, endLine, start, stop)
      {
        StartOffset = StartOffset,
        EndOffset = EndOffset
      };
    }

    public int TokenIndex => tokenPos;

    /// <summary>
    /// Absolute start of the current token. Example: offset 20, tokenPos 3 gives 23.
    /// </summary>
    public int StartOffset => offset + tokenPos;

    public int EndOffset => offset + currentPos;

    /// <summary>
    /// Falls back to Environment.NewLine when no text is loaded.
    /// </summary>
    public string LineTerminator
    {
      get
      {
        StringList strings = Strings;
        return strings != null ? strings.LineTerminator : Environment.NewLine;
      }
    }

    /// <summary>
    /// Both accessors create an empty StringList on first use, so Text never sees a null Strings.
    /// </summary>
    public string Text
    {
      get
      {
        if (Strings == null)
          Strings = new StringList();
        return Strings.Text;
      }
      set
      {
        if (Strings == null)
          Strings = new StringList();
        Strings.Text = value;
      }
    }

    public bool IsContentExists => Strings != null && !Strings.IsEmpty;

    /// <summary>
    /// True when the lexer state's low 16 bits show a construct still open at the line end. In
    /// single-line mode the state is cleared instead and false is returned, ending the token at the
    /// line.
    /// </summary>
    private bool IsMultilineToken()
    {
      bool flag;
      switch (State & ushort.MaxValue)
      {
        case 1:
        case 2:
        case 3:
        case 10:
        case 11:
        case 12:
        case 15:
          flag = true;
          break;
        default:
          flag = false;
          break;
      }
      if (flag && singleLineStatement)
      {
        State = 0;
        return false;
      }
      return flag;
    }

    /// <summary>
    /// Advances the cursor without moving past an EOF token. It reuses a cached token when one
    /// exists, for example after Seek, and otherwise lexes a new token and appends it. Reaching a
    /// cached EOL token turns single-line mode off.
    /// </summary>
    public void Consume()
    {
      if (curToken != Token.EOF_TOKEN)
        ++currentTokenIndex;
      if (currentTokenIndex < passedTokens.Count)
      {
        curToken = passedTokens[currentTokenIndex];
        if (curToken.Type != syntaxSchema.EolToken)
          return;
        singleLineStatement = false;
      }
      else
      {
        curToken = RetrieveToken();
        passedTokens.Add(curToken);
      }
    }

    public int Index()
    {
      return currentTokenIndex;
    }

    public int LA(int i)
    {
      IToken token = LT(i);
      return token.Type;
    }

    /// <summary>
    /// Saves the current index both as the return value and as the single marker that Rewind()
    /// uses.
    /// </summary>
    public int Mark()
    {
      return marker = currentTokenIndex;
    }

    public void Release(int marker)
    {
    }

    public void Rewind()
    {
      Seek(marker);
    }

    public void Rewind(int index)
    {
      Seek(index);
    }

    /// <summary>
    /// Moves only backward or to 0, because only cached tokens can be reached. Seek(0) also clears
    /// the broken flag and, with an empty cache, leaves curToken null so the next LT lexes the
    /// first token.
    /// </summary>
    public void Seek(int index)
    {
      if (index == 0)
      {
        curToken = passedTokens.Count == 0 ? null : passedTokens[0];
        currentTokenIndex = 0;
        breaked = false;
      }
      else
      {
        if (index > currentTokenIndex)
          throw new ArgumentException("ITokenStream::Seek(): Wrong input index");
        currentTokenIndex = index;
        curToken = passedTokens[currentTokenIndex];
      }
    }

    public int Size()
    {
      return 0;
    }

    public override void Reset()
    {
      // Initialize clears the caches before the base lexer restarts.
      Initialize();
      base.Reset();
    }

    /// <summary>
    /// Starts no earlier than startLine, moving to column 0 when clamped, and recomputes offset as
    /// the absolute offset of (line, pos) so later StartOffset values stay correct.
    /// </summary>
    public override void Reset(int line, int pos, int state)
    {
      if (startLine >= 0 && startLine > line)
      {
        line = startLine;
        pos = 0;
      }
      Initialize();
      if (Strings != null)
        offset = Strings.CalculateAbsoluteOffset(pos, line);
      base.Reset(line, pos, state);
    }

    /// <summary>
    /// With reuseTokens the cursor rewinds to replay the cached tokens without re-lexing. Otherwise
    /// everything restarts from the top.
    /// </summary>
    public void Reset(bool reuseTokens)
    {
      this.reuseTokens = reuseTokens;
      breaked = false;
      ignoreDelimiter = false;
      if (reuseTokens)
      {
        currentTokenIndex = 0;
        curToken = null;
      }
      else
        Reset();
    }

    /// <summary>
    /// Same as Reset(bool), but a full reset restarts from the given line, column and state.
    /// </summary>
    public void Reset(int line, int pos, int state, bool reuseTokens)
    {
      this.reuseTokens = reuseTokens;
      breaked = false;
      if (reuseTokens)
      {
        curToken = null;
        currentTokenIndex = 0;
      }
      else
        Reset(line, pos, state);
    }

    /// <summary>
    /// Restores the default string quote and clears the cursor, the token caches and the broken
    /// flag.
    /// </summary>
    private void Initialize()
    {
      isNationalString = false;
      currentStringQuote = syntaxSchema.GetSignifierString(24)[0];
      reuseTokens = false;
      ignoreDelimiter = false;
      curToken = null;
      currentTokenIndex = 0;
      passedTokens.Clear();
      hiddenTokens.Clear();
      breaked = false;
    }

    /// <summary>
    /// True when each character from startPos shares at least one bit with the matching mask entry.
    /// It is false if the chain would pass the line end. Example: mask {CharIsDot,
    /// CharIsDecimal|CharIsBinary} matches ".5". Digits 0 and 1 report CharIsBinary, which is why
    /// masks pair it with CharIsDecimal.
    /// </summary>
    protected bool CheckChain(int startPos, int[] mask)
    {
      bool flag = false;
      if (startPos + mask.Length - 1 < source.Length)
      {
        int index = 0;
        for (; index < mask.Length && (GetCharInfo(source[startPos + index]) & mask[index]) != 0; ++index)
        {
        }
        if (index == mask.Length)
          flag = true;
      }
      return flag;
    }

    private int GetDecimalNumberInfo(bool isDotPrecede, int flags)
    {
      return isDotPrecede || (flags & BeforeDot) == 0 ? 2 : 33;
    }

    /// <summary>
    /// Reads a number as a state machine in which flags lists the classes allowed next. Trace of
    /// "12.5e+3": digits keep BeforeDot and allow a dot, the dot switches to AfterDot, the digit 5
    /// allows an exponent, 'e' is accepted because a sign and digit follow, '+' moves to Power, and
    /// 3 ends it. The result is 33 when no dot or exponent was read and 2 otherwise.
    /// </summary>
    protected virtual int ProcessDecimalNumber(bool startsDot, bool allowScientificNotation)
    {
      int flags = startsDot ? 2 : BeforeDot | CharIsDecimal;
      bool flag = false;
      while (currentPos < source.Length)
      {
        switch (GetCharInfo(source[currentPos]))
        {
          case 1:
          case 4096:
            bool flag1 = false;
            if ((flags & CharIsDecimal) != 0)
            {
              flags &= ~CharIsDecimal;
              if ((flags & BeforeDot) != 0)
              {
                flags = BeforeDot | CharIsDot | CharIsDecimal;
                if (allowScientificNotation)
                  flags |= CharIsPower;
                // In integer-only mode the dot is never allowed, so "1.5" stops before the '.'.
                if (onlyIntegerNumbers)
                  flags &= ~CharIsDot;
                flag1 = true;
              }
              else if ((flags & AfterDot) != 0)
              {
                flags = CharIsDecimal;
                if (allowScientificNotation)
                  flags |= CharIsPower;
                flag1 = true;
              }
              else if ((flags | Power) != 0)
              {
                flags |= CharIsDecimal;
                flag1 = true;
              }
            }
            if (!flag1)
            {
              flag = true;
              break;
            }
            break;
          case 2:
            if ((flags & CharIsDot) != 0 && CheckAfterDotInNumber())
            {
              flags = AfterDot | CharIsDecimal;
              if (allowScientificNotation)
                flags |= CharIsPower;
              break;
            }
            flag = true;
            break;
          case 8:
            if ((flags & CharIsMathSign) != 0 && CheckChain(currentPos + 1, new int[1] { CharIsDecimal | CharIsBinary }))
            {
              flags = Power | CharIsDecimal;
              break;
            }
            flag = true;
            break;
          case 2048:
            // 'e' reports CharIsHexadecimal, so the exponent is detected in this case. It is
            // accepted only when a digit, or a sign and then a digit, follows.
            if (source[currentPos].ToString().ToUpper(CultureInfo.InvariantCulture)[0] == 'E' && (flags & CharIsPower) != 0 && (CheckChain(currentPos + 1, new int[1]
            {
              CharIsDecimal | CharIsBinary
            }) || CheckChain(currentPos + 1, new int[2]
            {
              8,
              CharIsDecimal | CharIsBinary
            })))
            {
              flags = CharIsMathSign | CharIsDecimal;
              break;
            }
            flag = true;
            break;
          default:
            flag = true;
            break;
        }
        if (flag)
          break;
        ++currentPos;
      }
      return !startsDot && (flags & BeforeDot) != 0 ? 33 : 2;
    }

    /// <summary>
    /// Lets subclasses refuse a dot as a decimal point. This one always accepts it.
    /// </summary>
    protected virtual bool CheckAfterDotInNumber()
    {
      return true;
    }

    /// <summary>
    /// Quoted form (false): reads hex digits up to the closing quote, consumes the quote and
    /// returns true. A non-hex character or the line end gives false. Standard 0x form (true):
    /// stops at the first non-hex character and returns true. Reaching the line end gives false,
    /// which NumberProc ignores.
    /// </summary>
    protected bool ProcessHexNumber(bool hexFormatStardard)
    {
      bool flag = false;
      while (currentPos < source.Length)
      {
        if (!hexFormatStardard)
        {
          if (source[currentPos] == '\'')
          {
            ++currentPos;
            flag = true;
            break;
          }
          if (!IsHexadecimal(source[currentPos]))
          {
            flag = false;
            break;
          }
        }
        else if (!IsHexadecimal(source[currentPos]))
        {
          flag = true;
          break;
        }
        ++currentPos;
      }
      return flag;
    }

    /// <summary>
    /// Reads binary digits up to a closing quote and consumes it. It returns false on any other
    /// character or at the line end.
    /// </summary>
    private bool ProcessBinaryNumber()
    {
      bool flag = false;
      while (currentPos < source.Length)
      {
        if (source[currentPos] == '\'')
        {
          ++currentPos;
          flag = true;
          break;
        }
        if (!IsBinary(source[currentPos]))
        {
          flag = false;
          break;
        }
        ++currentPos;
      }
      return flag;
    }

    /// <summary>
    /// Checks in order: "0x" plus a hex digit, then X or B before a quote, then a digit or a dot
    /// plus digit. So "0x1F" is never read as decimal. The X'/B' forms need at least one character
    /// after the quote.
    /// </summary>
    protected NumLexInfo CheckNumLexem(int startPos, bool ignoreCase)
    {
      if (startPos + 2 < source.Length && source.IndexOf("0x", startPos, 2, ignoreCase ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal) == startPos && IsHexadecimal(source[startPos + 2]))
        return NumLexInfo.NumStandardHexadecimal;
      if (startPos + 2 < source.Length && source[startPos].ToString().ToUpper(CultureInfo.InvariantCulture)[0] == 'X' && CheckChain(startPos + 1, new int[1]{ CharIsQuote }))
        return NumLexInfo.NumHexadecimal;
      if (startPos + 2 < source.Length && source[startPos].ToString().ToUpper(CultureInfo.InvariantCulture)[0] == 'B' && CheckChain(startPos + 1, new int[1]{ CharIsQuote }))
        return NumLexInfo.NumBinary;
      return CheckChain(startPos, new int[2]{ CharIsDot, CharIsDecimal | CharIsBinary }) || CheckChain(startPos, new int[1]{ CharIsDecimal | CharIsBinary }) ? NumLexInfo.NumDecimal : NumLexInfo.NumUnknown;
    }

    /// <summary>
    /// Runs for number-start characters and when a comment marker turns out incomplete. It returns
    /// 28 for hex, 27 for binary and 33 or 2 for decimal. A form that doesn't complete, such as
    /// X'1G', restores currentPos and lexes a word instead.
    /// </summary>
    protected virtual int NumberProc()
    {
      int token = 2;
      int currentPos = this.currentPos;
      NumLexInfo startLexem = CheckNumLexem(this.currentPos, ignoreNumberCase);
      if (startLexem == NumLexInfo.NumUnknown)
        return KeywordProc();
      switch (startLexem)
      {
        case NumLexInfo.NumDecimal:
          bool startsDot = GetCharInfo(source[this.currentPos]) == CharIsDot;
          if (startsDot && onlyIntegerNumbers)
          {
            this.currentPos = currentPos;
            return KeywordProc();
          }
          token = ProcessDecimalNumber(startsDot, !onlyIntegerNumbers);
          break;
        case NumLexInfo.NumHexadecimal:
          token = 28;
          this.currentPos += 2;
          if (!ProcessHexNumber(false))
          {
            this.currentPos = currentPos;
            return KeywordProc();
          }
          break;
        case NumLexInfo.NumBinary:
          token = 27;
          this.currentPos += 2;
          if (!ProcessBinaryNumber())
          {
            this.currentPos = currentPos;
            return KeywordProc();
          }
          break;
        case NumLexInfo.NumStandardHexadecimal:
          token = 28;
          this.currentPos += 2;
          ProcessHexNumber(true);
          break;
        default:
          return KeywordProc();
      }
      return token;
    }

    /// <summary>
    /// Calls the base only when a whitespace character is actually present.
    /// </summary>
    protected override void LexSpace()
    {
      if (currentPos < source.Length && char.IsWhiteSpace(source, currentPos))
        base.LexSpace();
    }

    protected virtual int KeywordProc()
    {
      // A word is looked up in lower case as category 1. When no word starts here, delimiter or
      // symbol lexing takes over.
      return !GetWord(true) ? DelimiterProc() : syntaxSchema.GetTokenNumber(TokenString.ToLower(CultureInfo.InvariantCulture), 1);
    }

    protected virtual int DelimiterProc()
    {
      // Match always consumes at least one character. The text read is either the default
      // delimiter (17) or looked up as a category 14 symbol.
      return Match(defaultDelimiter) ? 17 : syntaxSchema.GetTokenNumber(TokenString, 14);
    }

    /// <summary>
    /// Consumes the prefix character. A word after the first signifier's prefix, or no word after
    /// signifier 25's prefix, gives parameter token 19. Any other case returns to the prefix and
    /// lexes it as a delimiter.
    /// </summary>
    private int ParameterProc()
    {
      int currentPos = this.currentPos++;
      bool good = GetWord(false);
      if (good && source[currentPos] == syntaxSchema.GetSignifierString(CharIsUnknown)[0] || !good && source[currentPos] == syntaxSchema.GetSignifierString(25)[0])
        return 19;
      this.currentPos = currentPos;
      return DelimiterProc();
    }

    /// <summary>
    /// Whitespace is token 5. Reaching the line end in state 8 sets state 6 so the next line starts
    /// at state 0.
    /// </summary>
    protected int WhiteSpaceProc()
    {
      LexSpace();
      if (State == 8 && currentPos == source.Length)
        State = 6;
      return 5;
    }

    private int LineCommentProc()
    {
      // A full comment marker takes the rest of the line. Otherwise the character is tried as a
      // number, which falls back to word or symbol.
      return CheckLineComment() ? LineCommentEndProc() : NumberProc();
    }

    protected virtual bool CheckLineComment()
    {
      return CheckNextToken(syntaxSchema.GetSignifierString(8));
    }

    /// <summary>
    /// Sets state 6. For a comment at line indent, the next identifier is checked against
    /// signifiers 21 (token 10) and 20 (token 16), and state 8 lets RegionProc take any text after
    /// it. Otherwise the whole rest of the line becomes comment token 4.
    /// </summary>
    private int LineCommentEndProc()
    {
      State = 6;
      if (CheckIndent)
      {
        LexIdent();
        int num = 0;
        if (syntaxSchema.GetIsSignifier(TokenString.ToUpper(CultureInfo.InvariantCulture), new int[1]
        {
          21
        }))
          num = 10;
        else if (syntaxSchema.GetIsSignifier(TokenString.ToUpper(CultureInfo.InvariantCulture), new int[1]
        {
          20
        }))
          num = CharIsUnknown;
        if (num != 0)
        {
          if (currentPos < source.Length)
            State = 8;
          return num;
        }
      }
      currentPos = source.Length;
      return 4;
    }

    protected virtual int BlockCommentProc()
    {
      // Without the full opener the character is lexed as a delimiter or symbol.
      return CheckNextToken(syntaxSchema.GetSignifierString(1)) ? BlockCommentEndProc() : DelimiterProc();
    }

    /// <summary>
    /// Calls Match until the closing signifier ends at currentPos. Each call advances at least one
    /// character, so the loop ends. An unclosed comment leaves state 1, so the next line resumes
    /// here.
    /// </summary>
    protected virtual int BlockCommentEndProc()
    {
      bool flag;
      for (flag = false; !flag && currentPos < source.Length; flag = Match(syntaxSchema.GetSignifierString(0)))
      {
      }
      State = !flag ? 1 : 0;
      return 4;
    }

    protected virtual int QuotedIdentifierProc()
    {
      return QuotedIdentifierEndProc();
    }

    /// <summary>
    /// Scans to the closing character and consumes it. An unclosed identifier keeps state 2 or 3
    /// for the next line. The token is 13 either way.
    /// </summary>
    protected virtual int QuotedIdentifierEndProc()
    {
      bool flag;
      int identifierLexerState = GetIdentifierLexerState(out char identifierEndCharacter);
      for (flag = false; !flag && currentPos < source.Length; flag = source[currentPos++] == identifierEndCharacter)
      {
      }
      State = !flag ? identifierLexerState : 0;
      return 13;
    }

    protected int StringProc()
    {
      return StringEndProc();
    }

    /// <summary>
    /// In state 0, consumes the opening quote and picks state 10 for the schema's string quote or
    /// 11 for any other quote. On a continued line the quote is recovered from the state, with
    /// GetCurrentStringQuote supplying it for state 11.
    /// </summary>
    protected int GetStringLexerState(out char stringQuote)
    {
      int state = State;
      if (State == 0)
      {
        stringQuote = source[currentPos++];
        state = !(stringQuote == syntaxSchema.GetSignifierString(24)[0]) ? 11 : 10;
      }
      else if (State == 10)
        stringQuote = syntaxSchema.GetSignifierString(24)[0];
      else
        stringQuote = GetCurrentStringQuote();
      return state;
    }

    protected virtual char GetCurrentStringQuote()
    {
      return '"';
    }

    protected virtual int GetIdentifierLexerState(out char identifierEndCharacter)
    {
      int state = State;
      if (State == 0)
      {
        identifierEndCharacter = source[currentPos++];
        state = identifierEndCharacter == syntaxSchema.GetSignifierString(7)[0] ? 2 : 3;
      }
      else if (State == 2)
        identifierEndCharacter = syntaxSchema.GetSignifierString(7)[0];
      else
        identifierEndCharacter = '"';
      return state;
    }

    /// <summary>
    /// Returns 30 for a national string and 3 otherwise. A string left open keeps its state for the
    /// next line. A closed one resets the state and the national flag.
    /// </summary>
    protected virtual int StringEndProc()
    {
      int token = isNationalString ? 30 : 3;
      int stringLexerState = GetStringLexerState(out char stringQuote);
      if (!ReadTokenToEnd(stringQuote, syntaxSchema.GetSignifierString(23)[0], true))
        State = stringLexerState;
      else
      {
        State = 0;
        isNationalString = false;
      }
      return token;
    }

    protected virtual int NationalStringProc()
    {
      // The prefix counts only when a string quote follows right after it. It is skipped, and the
      // string is read as national.
      if (currentPos + 1 < source.Length && source[currentPos + 1] == syntaxSchema.GetSignifierString(24)[0])
      {
        isNationalString = true;
        ++currentPos;
        return StringEndProc();
      }
      return KeywordProc();
    }

    /// <summary>
    /// The rest of the line becomes a region label, token 10.
    /// </summary>
    private int RegionProc()
    {
      currentPos = source.Length;
      State = 6;
      return 10;
    }

    /// <summary>
    /// True when only whitespace precedes the token on its line.
    /// </summary>
    protected bool CheckIndent => tokenPos == 0 || source.Substring(0, tokenPos).TrimStart().Length == 0;

    /// <summary>
    /// Tentatively advances by token's length and compares TokenString with token. On a mismatch
    /// the position is restored.
    /// </summary>
    protected bool CheckNextToken(string token)
    {
      currentPos += token.Length;
      bool flag = TokenString == token;
      if (!flag)
        currentPos -= token.Length;
      return flag;
    }

    /// <summary>
    /// Reads up to endSign. When skipDouble is set, a doubled endSign counts as part of the text,
    /// and escapeSign skips the character after it. Returns true when closed, with currentPos just
    /// past the closing quote. Example: after the opening quote of 'it''s' the '' pair is skipped
    /// and the final quote closes it. A line ending in "ab''" returns false, so the string
    /// continues on the next line.
    /// </summary>
    protected bool ReadTokenToEnd(char endSign, char escapeSign, bool skipDouble)
    {
      bool flag = false;
      bool flag2 = false;
      while (currentPos < source.Length)
      {
        flag2 = false;
        if (flag)
        {
          flag2 = source[currentPos] == endSign;
          if (!flag2)
            break;
        }
        flag = source[currentPos] == endSign && !flag2;
        if (escapeSign != 0 && source[currentPos] == escapeSign)
          ++currentPos;
        if (!skipDouble & flag)
          break;
        ++currentPos;
      }
      return flag;
    }

    protected bool Match(string text)
    {
      bool flag = false;
      if (source[currentPos] != text[0])
      {
        ++currentPos;
        return flag;
      }
      int length = TokenString.Length;
      currentPos += text.Length;
      string tokenString = TokenString;
      if (tokenString.Length - length < text.Length)
      {
        currentPos -= text.Length - 1;
        return flag;
      }
      int index1 = tokenString.Length;
      int index2 = text.Length;
      for (int index3 = 0; index3 < text.Length; ++index3)
      {
        flag = tokenString[--index1] == text[--index2];
        if (!flag)
          break;
      }
      if (!flag)
        currentPos -= text.Length - 1;
      return flag;
    }

    /// <summary>
    /// Exactly one class per character, by priority: binary, decimal, hex, dot, sign, quote,
    /// unknown. So '1' reports CharIsBinary and 'e' reports CharIsHexadecimal.
    /// </summary>
    protected static int GetCharInfo(char ch)
    {
      if (IsBinary(ch))
        return CharIsBinary;
      if (IsDecimal(ch))
        return CharIsDecimal;
      if (IsHexadecimal(ch))
        return CharIsHexadecimal;
      if (ch == '.')
        return CharIsDot;
      if (ch == '+' || ch == '-')
        return CharIsMathSign;
      return ch == '\'' ? 8192 : 16;
    }

    private static bool IsDecimal(char ch)
    {
      return ch >= '0' && ch <= '9';
    }

    private static bool IsHexadecimal(char ch)
    {
      return IsDecimal(ch) || ch >= 'A' && ch <= 'F' || ch >= 'a' && ch <= 'f';
    }

    private static bool IsBinary(char ch)
    {
      return ch == '0' || ch == '1';
    }

    public bool OnlyIntegerNumbers
    {
      get => onlyIntegerNumbers;
      set => onlyIntegerNumbers = value;
    }

    public string CurrentLine => source;

    public int CurrentLineIndex => lineIndex;

    public string DefaultDelimiter
    {
      get => defaultDelimiter;
      set => defaultDelimiter = value;
    }

    /// <summary>
    /// True after Break, once the current token is EOF, or when nothing was fetched yet and the
    /// base lexer is at its end.
    /// </summary>
    public bool Eof => breaked || curToken != null && curToken.Type < 0 || curToken == null && base.Eof;

    /// <summary>
    /// End of the last line, or of endLine when that comes earlier. TextPoint.Empty when there is
    /// no text.
    /// </summary>
    public TextPoint EofPosition
    {
      get
      {
        TextPoint empty = TextPoint.Empty;
        if (Strings != null && Strings.Count > 0)
        {
          empty.Y = Strings.Count - 1;
          if (endLine >= 0 && endLine < empty.Y)
            empty.Y = endLine;
          empty.X = Strings[empty.Y].Length;
        }
        return empty;
      }
    }

    public bool IgnoreDelimiter
    {
      get => ignoreDelimiter;
      set => ignoreDelimiter = value;
    }

    public List<SqlToken> HiddenTokens => hiddenTokens;

    public IToken LastQueriedToken => lastQueriedToken;

    public List<IToken> PassedTokens => passedTokens;

    public int GetPredicateDepth(int start)
    {
      return currentTokenIndex - start;
    }

    public IToken PreviousToken
    {
      get
      {
        int index = currentTokenIndex - 1;
        return index >= 0 ? passedTokens[index] : null;
      }
    }

    public bool RecordHiddenTokens
    {
      get => recordHiddenTokens;
      set
      {
        // Turning recording off also drops the tokens already recorded.
        recordHiddenTokens = value;
        if (recordHiddenTokens)
          return;
        hiddenTokens.Clear();
      }
    }

    public bool SingleLineStatement
    {
      get => singleLineStatement;
      set => singleLineStatement = value;
    }

    public TextSpan GetTokenSpan(bool prev)
    {
      // prev selects the token before the cursor. The result is null when there is no such token.
      SqlToken sqlToken = (SqlToken) (prev ? PreviousToken : curToken);
      return sqlToken != null ? sqlToken.TextSpan : null;
    }

    public void SetStrings(ICollection strings)
    {
      // Anything that isn't a StringList leaves Strings null.
      Strings = strings as StringList;
    }

    public void Break()
    {
      breaked = true;
    }

    /// <summary>
    /// Space and tab, plus each input character the schema doesn't report as a signifier for bits 7
    /// and 26.
    /// </summary>
    public IList<char> GetSupportedDelimiters(string delimiters)
    {
      IList<char> list = new List<char>(delimiters.Length + 1)
      {
        ' ',
        '\t'
      };
      foreach (char queryCh in delimiters)
      {
        if (!syntaxSchema.GetIsSignifier(queryCh, new int[2]
        {
          7,
          26
        }))
          list.Add(queryCh);
      }
      return list;
    }

    /// <summary>
    /// Lexes one token for a caller that keeps its own state and position. sourceOffset moves past
    /// the token, and -1 is returned when no style was produced.
    /// </summary>
    public int GetNextToken(ref int state, string sourceText, ref int sourceOffset, int line)
    {
      int len = 0;
      int style = -1;
      state = ParseText(state, line, sourceText, ref sourceOffset, ref len, ref style);
      sourceOffset += len;
      return style < 0 ? -1 : syntaxSchema.GetTokenInfo(style);
    }

    public IList<string> TextLines
    {
      get => Strings;
      set => Strings = (StringList) value;
    }

    public int EndLine
    {
      get => endLine;
      set => endLine = value;
    }

    public int StartLine
    {
      get => startLine;
      set => startLine = value;
    }

    /// <summary>
    /// Replaces the text with the file's lines read in Encoding.Default. An empty file still leaves
    /// one empty line.
    /// </summary>
    public void Load(string path)
    {
      if (Strings == null)
        Strings = new StringList();
      Encoding defaultEncoding = Encoding.Default;
      StreamReader streamReader = new StreamReader(path, defaultEncoding);
      StringList strings = Strings;
      try
      {
        strings.Clear();
        string str;
        while ((str = streamReader.ReadLine()) != null)
          strings.Add(str);
      }
      finally
      {
        if (strings.Count == 0)
          strings.Add(string.Empty);
        streamReader.Close();
      }
    }

    public virtual object Clone()
    {
      throw new NotSupportedException();
    }

    /// <summary>
    /// Subclasses supply dialect data: a matched token for a given token and reserved list, and the
    /// category masks used by GetKeywordStyle.
    /// </summary>
    public abstract int GetMatchedToken(int token, List<int> reservedTokens);

    protected abstract int CommandStyleMask { get; }

    protected abstract int DataTypeStyleMask { get; }

    protected abstract int FunctionStyleMask { get; }

    protected abstract int KeywordStyleMask { get; }

    protected abstract int StartingKeywordMask { get; }
  }
}
