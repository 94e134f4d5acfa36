using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace Devart.Connectivity.Sql.Internal.Parser
{
  /// <summary>
  /// What a SQL dialect tells its lexer and parser: the keyword and delimiter token numbers
  /// (tokens), the category flags of each token (categories) and the signifiers, the strings that
  /// open comments, quote strings and identifiers, mark parameters and so on (indexes as in
  /// TokenSignifier). The signifiers are read from the dialect's schema document (GetSchemaStream):
  /// one Signifier element per index, its text the signifier, or a code attribute with a character
  /// code; an empty element stands for none.
  /// </summary>
  public abstract class SqlSyntaxSchema
  {
    protected Dictionary<string, int> tokens = new Dictionary<string, int>();
    protected int[] categories = new int[0];
    protected string[] signifiers;
    protected int[] charMap;

    protected SqlSyntaxSchema()
    {
      LoadSignifiers();
      InitCharacterMap();
    }

    #region Schema

    protected abstract Stream GetSchemaStream();

    private void LoadSignifiers()
    {
      signifiers = new string[TokenSignifier.Count];
      using (Stream stream = GetSchemaStream())
      {
        if (stream == null)
          throw new InvalidOperationException("The syntax schema of " + GetType().Name + " is not found.");
        XmlDocument document = new XmlDocument();
        document.Load(stream);
        foreach (XmlElement element in document.GetElementsByTagName("Signifier"))
        {
          int index = int.Parse(element.GetAttribute("index"), System.Globalization.CultureInfo.InvariantCulture);
          string code = element.GetAttribute("code");
          if (!string.IsNullOrEmpty(code))
            signifiers[index] = ((char)int.Parse(code, System.Globalization.CultureInfo.InvariantCulture)).ToString();
          else if (element.InnerText.Length > 0)
            signifiers[index] = element.InnerText;
        }
      }
    }

    public string GetSignifierString(int index)
    {
      return index >= 0 && index < signifiers.Length ? signifiers[index] : null;
    }

    /// <summary>
    /// True when ch is one of the characters of any of the given signifiers. Letters and digits
    /// beyond ASCII count as identifier characters (ValidIdChar, ValidIdStartChar).
    /// </summary>
    public bool GetIsSignifier(char ch, int[] indexes)
    {
      foreach (int index in indexes)
      {
        string signifier = GetSignifierString(index);
        if (signifier != null && signifier.IndexOf(ch) >= 0)
          return true;
        if (ch > 127 && (index == TokenSignifier.ValidIdChar || index == TokenSignifier.ValidIdStartChar) && char.IsLetterOrDigit(ch))
          return true;
      }
      return false;
    }

    /// <summary>
    /// True when text is, case aside, one of the given signifiers.
    /// </summary>
    public bool GetIsSignifier(string text, int[] indexes)
    {
      foreach (int index in indexes)
      {
        string signifier = GetSignifierString(index);
        if (signifier != null && string.Equals(signifier, text, StringComparison.OrdinalIgnoreCase))
          return true;
      }
      return false;
    }

    protected virtual void InitCharacterMap()
    {
      charMap = new int[char.MaxValue + 1];
    }

    #endregion

    #region Tokens

    public int GetTokenCategories(int token)
    {
      return token >= 0 && token < categories.Length ? categories[token] : 0;
    }

    /// <summary>
    /// The token number of a keyword or delimiter text, or defaultToken when the text is neither.
    /// </summary>
    public int GetTokenNumber(string text, int defaultToken)
    {
      int token;
      if (text != null && tokens.TryGetValue(text, out token))
        return token;
      return defaultToken;
    }

    public virtual int GetTokenInfo(int token)
    {
      return token;
    }

    public virtual int GetTokenType(int tokenInfo)
    {
      return tokenInfo;
    }

    public virtual string GetTokenName(int token)
    {
      foreach (KeyValuePair<string, int> pair in tokens)
        if (pair.Value == token)
          return pair.Key;
      return null;
    }

    public virtual bool CheckIdentifier(int token, int[] expectedTokens)
    {
      return IsIdentifier(token, true) && Array.IndexOf(expectedTokens, token) < 0;
    }

    public abstract IList<string> GetSpecifiedTokens(SpecialTokens tokenType);

    public abstract string[] AntlrTokenNames { get; }

    public abstract int FromToken { get; }

    public abstract int EolToken { get; }

    public abstract string ParameterFormat { get; }

    public abstract bool IsCompound(int token);

    public abstract bool IsFunction(int token);

    public abstract bool IsProgram(int token);

    public abstract bool IsIdentifier(int token, bool includeKeywords);

    public abstract bool IsQuotedIdentifier(int token);

    public abstract bool IsDMLStatement(int token);

    public abstract bool IsBinaryOperator(int token);

    public abstract bool IsUnaryOperator(int token);

    public abstract bool IsOpenParenthesis(int token);

    public abstract bool IsCloseParenthesis(int token);

    public abstract bool IsComma(int token);

    public abstract bool IsDot(int token);

    public abstract bool IsDataType(int token);

    public abstract bool IsMetaToken(int token);

    public abstract bool IsDelimiter(int token);

    public abstract bool IsWhitespace(int token);

    public abstract bool IsKeyword(int token);

    public abstract bool IsEOL(int token);

    public abstract bool IsReserved(int token);

    public abstract bool IsSelectStatement(int token);

    public abstract bool IsStatement(int token);

    #endregion
  }
}
