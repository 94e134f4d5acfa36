/*
 * Helpers for SQL identifiers and parsing: deciding when a name needs double quotes, adding and
 * removing them, a lazily built keyword set, and parsing query text into a SqlSelect tree.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Devart.Connectivity.Sql.Expressions;
using Devart.Connectivity.Sql.Internal.Parser;

namespace Devart.Connectivity.Sql
{
  public static class SqlUtils
  {
    public const int NumericMaxPrecision = 38;

    public const int NumericMaxScale = 38;

    public const int ShortStringMaxLength = 4000;

    private static HashSet<string> keywords;

    public static string QuoteIfNeed(string value)
    {
      if (SqlUtils.NeedQuote(value))
        return "\"" + value + "\"";
      return value;
    }

    /// <summary>
    /// A name needs quotes when it has leading or trailing whitespace, when its lower-cased form is
    /// in Keywords, when it starts with a digit or is all digits, or when it contains a character
    /// other than a letter, a digit, an underscore or a $ after the first position. For example,
    /// "a$b" needs none, while "$a", "1abc" and " a" do. An empty name returns false.
    /// </summary>
    public static bool NeedQuote(string name)
    {
      if (name == null)
        throw new ArgumentNullException("name");
      if (SqlUtils.IsQuoted(name))
        return false;
      char quote = '"';
      char current = '\0';
      string trimmed = name.Trim();
      if (trimmed != name)
        return true;
      if (SqlUtils.Keywords.Contains(name.ToLowerInvariant()))
        return true;
      int length = trimmed.Length;
      if (length > 0 && (trimmed[0] != quote || trimmed[length - 1] != quote))
      {
        bool allDigits = true;
        for (int i = 0; i < length; i++)
        {
          current = trimmed[i];
          if (allDigits && !char.IsDigit(current))
            allDigits = false;
          if (char.IsDigit(current) && i == 0)
            return true;
          if (!char.IsLetterOrDigit(current) && current != '_' && (current != '$' || i <= 0))
            return true;
        }
        if (allDigits)
          return true;
      }
      return false;
    }

    /// <summary>
    /// Requires at least three characters, so a string of just two quote marks counts as not
    /// quoted.
    /// </summary>
    public static bool IsQuoted(string name)
    {
      if (name == null)
        return false;
      int length = name.Length;
      return length > 2 && name[0] == '"' && name[length - 1] == '"';
    }

    /// <summary>
    /// Strips one pair of enclosing double quotes and leaves inner quotes as they are. It accepts
    /// two-character input, so a bare pair of quotes becomes an empty string.
    /// </summary>
    public static string UnQuote(string value)
    {
      if (string.IsNullOrEmpty(value) || value.Length < 2)
        return value;
      int lastIndex = value.Length - 1;
      if (value[0] != '"' || value[lastIndex] != '"')
        return value;
      return value.Substring(1, lastIndex - 1);
    }

    /// <summary>
    /// Built on first access from token names that start with a letter, so punctuation tokens are
    /// excluded.
    /// </summary>
    public static HashSet<string> Keywords
    {
      get
      {
        if (SqlUtils.keywords == null)
        {
          IEnumerable<string> words = from word in Sql92Tokens.Tokens.Keys
                                      where char.IsLetter(word[0])
                                      select word;
          SqlUtils.keywords = new HashSet<string>(words);
        }
        return SqlUtils.keywords;
      }
    }

    /// <summary>
    /// Throws ArgumentNullException for null or empty text, and InvalidOperationException quoting
    /// the SQL when the parser reports failure. A successful parse is cast to SqlSelect.
    /// </summary>
    public static SqlSelect ParseSql(string sql)
    {
      if (string.IsNullOrEmpty(sql))
        throw new ArgumentNullException("sql");
      Sql92Lexer lexer = new Sql92Lexer();
      global::Sql92Parser parser = new global::Sql92Parser(lexer);
      lexer.Text = sql;
      if (parser.Parse(false))
        return (SqlSelect)parser.GetCommandTree();
      throw new InvalidOperationException("You have an error in your SQL syntax: '" + sql + "'.");
    }
  }
}
