/*
 * Classifies a SQL LIKE pattern into one of four shapes by regex: no wildcards, text followed by a
 * single trailing %, a single leading % followed by text, or text between two % signs. IsValid
 * accepts only these shapes, so any _ or inner % fails.
 */
using System.Text.RegularExpressions;

namespace Devart.Connectivity.Sql
{
  public static class SqlLikeRegexHelper
  {
    private const string likeStartsWithRegExPattern = "^([^%_]+)(%)$";

    private const string likeEndsWithRegExPattern = "^(%)([^%_]+)$";

    /// <summary>
    /// For example, "%abc%" matches, while "%a%b%" and "%%" do not, because the middle must be at
    /// least one character that is neither % nor _.
    /// </summary>
    private const string likeContainsWithRegExPattern = "^(%)([^%_]+)(%)$";

    private const string likeEqualsRegExPattern = "^[^%_]+$";

    public static bool IsStartsWith(string pattern)
    {
      Regex regex = new Regex(likeStartsWithRegExPattern);
      return regex.IsMatch(pattern);
    }

    public static bool IsContains(string pattern)
    {
      Regex regex = new Regex(likeContainsWithRegExPattern);
      return regex.IsMatch(pattern);
    }

    public static bool IsEndsWith(string pattern)
    {
      Regex regex = new Regex(likeEndsWithRegExPattern);
      return regex.IsMatch(pattern);
    }

    public static bool IsEquals(string pattern)
    {
      Regex regex = new Regex(likeEqualsRegExPattern);
      return regex.IsMatch(pattern);
    }

    public static bool IsValid(string pattern)
    {
      return SqlLikeRegexHelper.IsEquals(pattern) || SqlLikeRegexHelper.IsStartsWith(pattern) || SqlLikeRegexHelper.IsContains(pattern) || SqlLikeRegexHelper.IsEndsWith(pattern);
    }
  }
}
