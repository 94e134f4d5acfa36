/*
 * Tokenizes SQL-92 text that arrives in pieces with a carried integer state, and supplies the
 * token tables the lexer relies on. Sql92Lexer builds on SqlLexer. ParseText restores the
 * block-comment nesting depth from the high 16 bits of the incoming state, lets the base lexer run
 * the procs registered in InitLexer, and then packs the depth back in. This lets a nested comment
 * or a backslash-continued hex literal resume on the next call. Sql92SyntaxSchema is a singleton
 * that the lexer's static constructor stores in syntaxSchema; it answers category-flag questions
 * about tokens and maps token types to and from token-info codes.
 */
using System;
using System.Collections.Generic;

namespace Devart.Connectivity.Sql.Internal.Parser
{
  #region Sql92Lexer

  public class Sql92Lexer : SqlLexer
  {
    static Sql92Lexer()
    {
      // Runs before any instance exists, so InitLexer can read signifier strings from the schema.
      syntaxSchema = Sql92SyntaxSchema.Instance;
    }

    public Sql92Lexer()
    {
      this.ignoreNumberCase = true;

      this.DefaultDelimiter = ";";
    }

    #region Instance members

    /// <summary>
    /// Only token 34 is ever remapped, and only when a current token exists. It becomes the current
    /// token's own type when that type is 35 or an unreserved keyword; a keyword that is reserved
    /// by the schema or listed in reservedTokens stays 34.
    /// </summary>
    public sealed override int GetMatchedToken(int token, List<int> reservedTokens)
    {

      if (token == 34 && curToken != null)
      {
        int antlrToken = curToken.Type;

        // reservedTokens is searched with BinarySearch, so it must be sorted ascending; null is
        // treated as an empty list.
        if (antlrToken == 35 || (syntaxSchema.IsKeyword(antlrToken) && !((reservedTokens != null && reservedTokens.BinarySearch(antlrToken) >= 0) || syntaxSchema.IsReserved(antlrToken))))
          token = antlrToken;
        else
          token = 34;
      }
      return token;
    }

    /// <summary>
    /// Token types 7, 5, 23 and 26 are rejected; every other value counts as valid.
    /// </summary>
    protected sealed override bool IsValidToken(int token)
    {
      switch (token)
      {
        case 7:
        case 5:
        case 23:
        case 26:
          return false;
      }
      return true;
    }

    LexerProc variableProc;
    LexerProc dotProc;
    LexerProc monetaryValueProc;
    /// <summary>
    /// Nesting depth of an unfinished block comment; between ParseText calls it survives only in
    /// the high 16 bits of the state.
    /// </summary>
    int blockCommentCounter;


    /// <summary>
    /// True only when the current character is the last one in the source and is a backslash.
    /// </summary>
    bool IsHexadecimalCarry
    {
      get { return this.currentPos == this.source.Length - 1 && this.source[this.currentPos] == '\\'; }
    }


    /// <summary>
    /// Order matters: AnalyzeState must strip the depth before the base lexer sees the state, and
    /// UpdateState must add it back afterwards. Example: state 0x00020001 gives a depth of 2, and
    /// the base lexer sees state 1.
    /// </summary>
    public sealed override int ParseText(int state, int line, string str, ref int pos, ref int len, ref int style)
    {
      AnalyzeState(ref state);      
      int result = base.ParseText(state, line, str, ref pos, ref len, ref style);
      UpdateState(ref result);
      return result;
    }

    #endregion Instance members

    #region SqlLexer overrides

    /// <summary>
    /// Each style mask is a single bit or a union of bits; for example, KeywordStyleMask is 256 |
    /// 2048 = 2304.
    /// </summary>
    protected sealed override int CommandStyleMask
    {
      get { return 1 << 2; }
    }

    protected sealed override int DataTypeStyleMask
    {
      get { return 1 << 4; }
    }

    protected sealed override int FunctionStyleMask
    {
      get { return 1 << 6; }
    }

    protected sealed override int KeywordStyleMask
    {
      get { return (1 << 8) | (1 << 11); }
    }

    protected sealed override int StartingKeywordMask
    {
      get { return Power; }
    }

    /// <summary>
    /// Base initialisation comes first. In state 0, '@', '.' and every character of signifier
    /// string 13 get their own procs; state 15 is routed to HexadecimalEndProc so a continued hex
    /// literal resumes there.
    /// </summary>
    protected sealed override void InitLexer()
    {
      base.InitLexer();

      variableProc = new LexerProc(VariableProc);
      dotProc = new LexerProc(DotProc);
      monetaryValueProc = new LexerProc(MonetaryValueProc);
      RegisterLexerProc(0, '@', variableProc);
      RegisterLexerProc(0, '.', dotProc);
      RegisterLexerProc(0, syntaxSchema.GetSignifierString(13).ToCharArray(), monetaryValueProc);

      RegisterLexerProc(15, new LexerProc(HexadecimalEndProc));
    }

    /// <summary>
    /// A block comment starts only when signifier 1 follows; the depth is set to 1 before scanning.
    /// Otherwise the text is lexed as a delimiter.
    /// </summary>
    protected sealed override int BlockCommentProc()
    {
      if (CheckNextToken(syntaxSchema.GetSignifierString(1)))
      {
        blockCommentCounter = 1;
        return BlockCommentEndProc();
      }
      return DelimiterProc();
    }
    /// <summary>
    /// Scans forward, treating signifier 1 as a nested opener (depth +1, then recursion) and
    /// signifier 0 as a closer (depth −1). Example: opener, opener, closer, closer gives depths 1,
    /// 2, 1, 0, and the scan stops. If the source ends while the depth is still above 0, State 1
    /// carries the comment to the next call; token 4 is returned either way.
    /// </summary>
    protected sealed override int BlockCommentEndProc()
    {
      string nestedComment = syntaxSchema.GetSignifierString(1);
      string finalComment = syntaxSchema.GetSignifierString(0);
      while (blockCommentCounter > 0 && currentPos < source.Length)
      {
        if (currentPos + nestedComment.Length <= source.Length && String.Compare(nestedComment, 0, source, currentPos, nestedComment.Length, StringComparison.CurrentCulture) == 0)
        {
          currentPos += nestedComment.Length;
          blockCommentCounter++;
          return BlockCommentEndProc();
        }
        else if (currentPos + finalComment.Length <= source.Length && String.Compare(finalComment, 0, source, currentPos, finalComment.Length) == 0)
        {
          blockCommentCounter--;
          currentPos += finalComment.Length;
        }
        else
          currentPos++;
      }
      if (blockCommentCounter > 0)
        State = 1;
      else
        State = 0;
      return 4;
    }

    protected sealed override int DelimiterProc()
    {
      int result = base.DelimiterProc();
      // Extra pairing happens only when a non-whitespace character follows: '::' becomes token 251
      // and '@@' is consumed as one delimiter.
      if (currentPos < this.source.Length && !Char.IsWhiteSpace(this.source[currentPos]))
      {
        if (this.source[tokenPos] == ':' && this.source[currentPos] == ':')
        {
          currentPos++;
          result = 251;
        }
        else if (this.source[tokenPos] == '@' && this.source[currentPos] == '@')
          currentPos++;

        else if (this.source[tokenPos] == '$')
        {
          // After '$', the following word is kept only if it lexes as 244, 252, 253 or 254;
          // anything else makes the whole thing token 7.
          int token = KeywordProc();
          if (token == 244 || token == 252 || token == 254 || token == 253)
            result = token;
          else
            result = 7;
        }
      }

      return result;
    }

    private bool IsValidIdentifierChar(char ch)
    {
      // A character is valid in an identifier when it belongs to signifier set 26 or 27.
      return syntaxSchema.GetIsSignifier(ch, new int[] { 26, 27 });
    }

    /// <summary>
    /// Skips the prefix character and, optionally, one following character of char info 8. A
    /// decimal number that lexes as 2 or 33 yields token 29, and so does a bare prefix followed by
    /// the end of source or a non-identifier character. Otherwise the position is rewound to the
    /// prefix, which is then lexed as a delimiter.
    /// </summary>
    private int MonetaryValueProc()
    {
      int pos = currentPos++;
      if (currentPos < source.Length && GetCharInfo(source[currentPos]) == 8)
        currentPos++;
      NumLexInfo hasNumLex = NumLexInfo.NumUnknown;

      hasNumLex = CheckNumLexem(currentPos, true);
      if (hasNumLex == NumLexInfo.NumDecimal)
      {
        int token = ProcessDecimalNumber(GetCharInfo(source[currentPos]) == 2, false);
        if (token == 2 || token == 33)
          return 29;
      }
      else if (hasNumLex == NumLexInfo.NumUnknown && (currentPos == source.Length || (currentPos < source.Length && !IsValidIdentifierChar(source[currentPos]))))
        return 29;

      currentPos = pos;
      return DelimiterProc();
    }

    /// <summary>
    /// Only decimal and standard hex forms go to the base number scan; any other form is lexed as a
    /// word. A standard hex literal that ends in a trailing backslash consumes it and switches to
    /// state 15.
    /// </summary>
    protected sealed override int NumberProc()
    {
      NumLexInfo numLex = CheckNumLexem(currentPos, true);
      if (numLex == NumLexInfo.NumDecimal || numLex == NumLexInfo.NumStandardHexadecimal)
      {
        int result = base.NumberProc();
        if (numLex == NumLexInfo.NumStandardHexadecimal && IsHexadecimalCarry)
        {
          currentPos++;
          State = 15;
        }
        return result;
      }

      return KeywordProc();
    }

    /// <summary>
    /// Continues a hex literal in state 15. If no hex digit is consumed, the state is reset and the
    /// text is lexed as a word. Otherwise token 28 is returned, and state 15 is kept only when
    /// another trailing backslash follows.
    /// </summary>
    private int HexadecimalEndProc()
    {
      int pos = currentPos;
      ProcessHexNumber(true);
      if (currentPos == pos)
      {
        State = 0;
        return KeywordProc();
      }
      else
      {
        if (!IsHexadecimalCarry)
          State = 0;
        else
          currentPos++;
        return 28;
      }
    }

    protected sealed override int KeywordProc()
    {
      // For the prefixed hex form, the two-character prefix is skipped before the digits are read.
      NumLexInfo hasNumLex = CheckNumLexem(currentPos, true);
      if (hasNumLex == NumLexInfo.NumHexadecimal)
      {
        currentPos += 2;
        if (ProcessHexNumber(false))
          return 28;
      }

      int token = base.KeywordProc();
      // An unreserved keyword or token 1 followed by a lone ':' becomes label token 6, and the
      // colon is consumed.
      if ((syntaxSchema.IsKeyword(token) || token == 1) && !syntaxSchema.IsReserved(token) && IsProgramLabel())
        return 6;
      else
        return token;
    }

    /// <summary>
    /// An identifier opened with '[' is closed by ']'; other openers keep the end character chosen
    /// by the base class.
    /// </summary>
    protected sealed override int GetIdentifierLexerState(out char identifierEndCharacter)
    {
      int result = base.GetIdentifierLexerState(out identifierEndCharacter);
      if (result == 2 && identifierEndCharacter == '[')
        identifierEndCharacter = ']';
      return result;
    }

    /// <summary>
    /// Finds the closing character, where a doubled closing character counts as part of the name.
    /// Trace with ']' on "ab]]c]x": the pair ']]' is skipped, the single ']' sets secondQuote, and
    /// 'x' breaks the loop with the identifier closed. If the source ends without a closing
    /// character, the previous state is kept so the next call continues the identifier. Token 13 is
    /// returned in every case.
    /// </summary>
    protected sealed override int QuotedIdentifierEndProc()
    {
      bool secondQuote = false;
      bool endChar = false;

      char identifierEndCharacter;
      int prevState = GetIdentifierLexerState(out identifierEndCharacter);

      for (; currentPos < source.Length; currentPos++)
      {
        endChar = false;
        if (secondQuote)
        {
          endChar = source[currentPos] == identifierEndCharacter;
          if (!endChar)
          {
            break;
          }
        }
        secondQuote = source[currentPos] == identifierEndCharacter && !endChar;
      }

      if (!secondQuote)
        State = prevState;
      else
        State = 0;
      return 13;
    }

    private int VariableProc()
    {
      int result;
      int pos = currentPos;
      // '@@' starts global token 23, while a single '@' starts token 22.
      bool isGlobal = ++currentPos < source.Length && source[currentPos] == '@';
      if (isGlobal)
      {
        currentPos++;
        result = 23;
      }
      else
        result = 22;

      // When no word follows, the position is rewound to '@' and it is lexed as a delimiter, where
      // '@@' is paired.
      if (!GetWord(false))
      {
        currentPos = pos;
        result = DelimiterProc();
      }

      return result;
    }

    private int DotProc()
    {
      // A dot directly followed by a digit starts a number, as in ".5".
      if (currentPos + 1 < this.source.Length && Char.IsDigit(this.source[currentPos + 1]))
        return NumberProc();
      else
        return DelimiterProc();
    }

    /// <summary>
    /// Consumes a colon only when it stands alone. For ':=' or '::' the colon is put back and false
    /// is returned; a colon at the end of the source counts as a label.
    /// </summary>
    private bool IsProgramLabel()
    {
      if (currentPos < this.source.Length && this.source[currentPos] == ':')
        currentPos++;
      else
        return false;
      if (currentPos >= this.source.Length || (this.source[currentPos] != '=' && this.source[currentPos] != ':'))
      {
        return true;
      }
      else
      {
        currentPos--;
        return false;
      }
    }

    private void AnalyzeState(ref int state)
    {
      // Example: 0x00030001 sets the counter to 3 and the state to 1.
      this.blockCommentCounter = (state >> 16) & 0xFFFF;
      state = state & 0xFFFF;
    }


    private void UpdateState(ref int state)
    {
      // The lexer's own high bits are discarded so that only the comment depth occupies them.
      state = state & 0xFFFF;
      state |= this.blockCommentCounter << 16;
    }

    #endregion SqlLexer overrides
  }

  #endregion

  #region Sql92Language

  public class Sql92SyntaxSchema : SqlSyntaxSchema
  {
    #region Static members

    /// <summary>
    /// Created once by the static constructor and shared by every lexer.
    /// </summary>
    private static Sql92SyntaxSchema instance;

    static Sql92SyntaxSchema()
    {
      instance = new Sql92SyntaxSchema();
    }

    public static Sql92SyntaxSchema Instance
    {
      get { return instance; }
    }

    #endregion

    #region Instance members

    public override string[] AntlrTokenNames
    {
      get { return global::Sql92Parser.tokenNames; }
    }

    public override int FromToken
    {
      get { return 152; }
    }

    public override int EolToken
    {
      get { return 39; }
    }

    public override string ParameterFormat
    {
      get { return "{2} {0} {1}"; }
    }

    /// <summary>
    /// Types 34 and 35 are always accepted. Any other token must be above 40, be an unreserved
    /// keyword and be absent from expectedTokens, which is binary-searched and so must be sorted.
    /// </summary>
    public override bool CheckIdentifier(int token, int[] expectedTokens)
    {
      if (token == 34 || token == 35)
        return true;
      return token > 40 && IsIdentifier(token, true) && Array.BinarySearch(expectedTokens, token) < 0;
    }

    Dictionary<int, string> inverseTokens;

    private Sql92SyntaxSchema()
    {
      this.tokens = Sql92Tokens.Tokens;
      this.categories = Sql92Tokens.Categories;

      // Filling inverse dictionary.
      inverseTokens = new Dictionary<int, string>(tokens.Count);
      // Dictionary.Add throws on a repeated key, so each token number may appear only once in the
      // token table.
      foreach (KeyValuePair<string, int> pair in tokens)
        inverseTokens.Add(pair.Value, pair.Key);
    }

    #region Identifiers

    /// <summary>
    /// Unrecognised token types leave the category at 0, and CheckCategory then matches nothing, so
    /// the list comes back empty.
    /// </summary>
    public override IList<string> GetSpecifiedTokens(SpecialTokens tokenType)
    {
      int category = 0;
      List<string> data = new List<string>();

      if (tokenType == SpecialTokens.DataTypeTokens)
        category = 16;
      else if (tokenType == SpecialTokens.ProgramTokens)
        category = 1024 | 256;
      else if (tokenType == SpecialTokens.RoutineTokens)
        category = 2048 | 1024 | 256;
      foreach (KeyValuePair<string, int> pair in Sql92Tokens.Tokens)
        if (CheckCategory(pair.Value, category))
          data.Add(pair.Key);

      return data;
    }

    #endregion

    #region Token functions

    public override bool IsCompound(int token)
    {
      return IsKeyword(token) && CheckCategory(token, 8);
    }

    public override bool IsFunction(int token)
    {
      return IsKeyword(token) && CheckCategory(token, 64);
    }

    public override bool IsProgram(int token)
    {
      return IsKeyword(token) && CheckCategory(token, 256);
    }

    public override bool IsIdentifier(int token, bool includeKeywords)
    {
      return token == 34 || token == 35 ||
        (includeKeywords && IsKeyword(token) && !IsReserved(token));
    }

    public override bool IsQuotedIdentifier(int token)
    {
      return token == 35;
    }

    public override bool IsDMLStatement(int token)
    {
      return token == 240 || token == 248;
    }

    public override bool IsBinaryOperator(int token)
    {
      return CheckCategory(token, 1);
    }

    public override bool IsUnaryOperator(int token)
    {
      return CheckCategory(token, 4096);
    }

    public override bool IsOpenParenthesis(int token)
    {
      return token == 68;
    }

    public override bool IsCloseParenthesis(int token)
    {
      return token == 69;
    }

    public override bool IsComma(int token)
    {
      return token == 95;
    }

    public override bool IsDot(int token)
    {
      return token == 71;
    }

    public override bool IsDataType(int token)
    {
      return CheckCategory(token, 16);
    }

    public override bool IsMetaToken(int token)
    {
      return token == 5 || token == 39 || token == -1;
    }

    public override bool IsDelimiter(int token)
    {
      return CheckCategory(token, 32) || token == 10;
    }

    public override bool IsWhitespace(int token)
    {
      return token == 5;
    }

    /// <summary>
    /// The XOR flips the delimiter bit (32), so tokens whose categories are exactly 0, 32 or 33 are
    /// excluded. Example: 33 ^ 32 = 1 is not a keyword, while 256 ^ 32 = 288 is.
    /// </summary>
    public override bool IsKeyword(int token)
    {
      int category = this.GetTokenCategories(token);
      category ^= 32;

      return category != 0 && category != 32 && category != 1;
    }

    public override bool IsEOL(int token)
    {
      return token == 39;
    }

    public override bool IsReserved(int token)
    {
      return CheckCategory(token, 512);
    }

    public bool IsStatementStart(int token)
    {
      return IsStatement(token) && CheckCategory(token, 1024);
    }

    public override bool IsSelectStatement(int token)
    {
      return token == 146;
    }

    public override bool IsStatement(int token)
    {
      return CheckCategory(token, 2048);
    }

    #endregion

    /// <summary>
    /// Overrides the base value only for the listed token types; GetTokenType holds the inverse
    /// pairs.
    /// </summary>
    public override int GetTokenInfo(int token)
    {
      int tokenInfo = base.GetTokenInfo(token);

      if (token == 13)
        tokenInfo = 27;
      else if (token == 7)
        tokenInfo = 4;
      else if (token == 23)
        tokenInfo = 10;
      else if (token == 26)
        tokenInfo = 16;
      else if (token == 12)
        tokenInfo = 2;
      else if (token == 14)
        tokenInfo = 33;
      else if (token == 24)
        tokenInfo = 14;
      else if (token == 15)
        tokenInfo = 28;
      else if (token == 16)
        tokenInfo = 29;
      else if (token == 34)
        tokenInfo = 1;
      else if (token == 11)
        tokenInfo = 32;
      else if (token == 17)
        tokenInfo = 30;
      else if (token == 27)
        tokenInfo = 19;
      else if (token == 18)
        tokenInfo = 6;
      else if (token == 35)
        tokenInfo = 13;
      else if (token == 10)
        tokenInfo = 17;
      else if (token == 33)
        tokenInfo = 23;
      else if (token == 6)
        tokenInfo = 3;
      else if (token == 30)
        tokenInfo = 22;
      else if (token == 5)
        tokenInfo = 5;
      else if (token == 19)
        tokenInfo = 7;

      return tokenInfo;
    }

    public override int GetTokenType(int tokenInfo)
    {
      int tokenType = -1;
      // Values above 40 are token numbers, not codes, and pass through unchanged; an unlisted code
      // of 40 or below gives -1. Example: 27 maps to 13.
      if (tokenInfo > 40)
        return tokenInfo;

      if (tokenInfo == 27)
        tokenType = 13;
      else if (tokenInfo == 4)
        tokenType = 7;
      else if (tokenInfo == 10)
        tokenType = 23;
      else if (tokenInfo == 16)
        tokenType = 26;
      else if (tokenInfo == 2)
        tokenType = 12;
      else if (tokenInfo == 33)
        tokenType = 14;
      else if (tokenInfo == 14)
        tokenType = 24;
      else if (tokenInfo == 28)
        tokenType = 15;
      else if (tokenInfo == 29)
        tokenType = 16;
      else if (tokenInfo == 1)
        tokenType = 34;
      else if (tokenInfo == 32)
        tokenType = 11;
      else if (tokenInfo == 30)
        tokenType = 17;
      else if (tokenInfo == 19)
        tokenType = 27;
      else if (tokenInfo == 6)
        tokenType = 18;
      else if (tokenInfo == 13)
        tokenType = 35;
      else if (tokenInfo == 17)
        tokenType = 10;
      else if (tokenInfo == 23)
        tokenType = 33;
      else if (tokenInfo == 3)
        tokenType = 6;
      else if (tokenInfo == 22)
        tokenType = 30;
      else if (tokenInfo == 5)
        tokenType = 5;
      else if (tokenInfo == 7)
        tokenType = 19;

      return tokenType;
    }

    public override string GetTokenName(int token)
    {
      // Looks up the name in the inverse dictionary built in the constructor; numbers not in the
      // table get "Unknown token".
      if (inverseTokens.ContainsKey(token))
        return inverseTokens[token];
      else
        return "Unknown token";
    }

    protected override void InitCharacterMap()
    {
      base.InitCharacterMap();

      int charCode = 0;
      foreach (KeyValuePair<string, int> pair in Sql92Tokens.Tokens)
      {
        // Only one-character tokens carrying bit 32 mark the map; the byte cast merges just the
        // low eight bits of the token value, and 4096 is added as well.
        if ((pair.Value & 32) == 0 || pair.Key.Length > 1)
          continue;
        char ch = pair.Key.ToString()[0];
        charCode = (int)ch;
        charMap[charCode] |= (byte)pair.Value;
        charMap[charCode] |= 4096;
      }

      // Characters of signifier sets 7, 26 and 27 are flagged with 2048, 1024 and 256
      // respectively.
      string signifier = signifiers[7];

      for (charCode = 0; charCode < signifier.Length; charCode++)
        charMap[(int)signifier[charCode]] |= 2048;

      signifier = signifiers[26];

      for (charCode = 0; charCode < signifier.Length; charCode++)
        charMap[(int)signifier[charCode]] |= 1024;

      signifier = signifiers[27];

      for (charCode = 0; charCode < signifier.Length; charCode++)
        charMap[(int)signifier[charCode]] |= 256;
    }

    bool CheckCategory(int token, int flag)
    {
      // True when the token has any one of the bits in flag.
      return (this.GetTokenCategories(token) & flag) != 0;
    }

    protected override System.IO.Stream GetSchemaStream()
    {
      // Loads the embedded schema resource by its full name; GetManifestResourceStream returns
      // null if no resource has that name.
      return this.GetType().Assembly.GetManifestResourceStream("Devart.Connectivity.Sql.Parser.Sql92Schema.xml");
    }

    #endregion
  }

  #endregion
}
