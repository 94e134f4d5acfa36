/*
 * STAND-IN part of the Acumatica server replacement (see AcumaticaServer.cs): parses the $filter the client writes
 * (and/or, parentheses, eq ne gt ge lt le, Path/Field, null, true/false, 'text', 12.5M, DateTimeOffset'...', guid'...')
 * and evaluates it against the stored records, whose field values are {"value": x}.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net;
using System.Text;
using Newtonsoft.Json.Linq;

namespace AcumaticaStandIn
{
  /// <summary>
  /// Parses the whole $filter once, in the constructor, into a tree of and/or and comparison nodes,
  /// with and binding tighter than or as in OData, and then tests each record against that tree.
  /// OData's not, its arithmetic operators and functions such as startswith are not parsed here, so
  /// a filter that uses them ends in an error.
  /// </summary>
  internal sealed class ODataFilter
  {
    private abstract class Node
    {
      public abstract bool Matches(JObject record);
    }

    private sealed class Logical : Node
    {
      public bool IsAnd;
      public Node Left, Right;

      public override bool Matches(JObject record)
      {
        return IsAnd ? Left.Matches(record) && Right.Matches(record) : Left.Matches(record) || Right.Matches(record);
      }
    }

    private sealed class Comparison : Node
    {
      public string[] Path;
      public string Type;
      public string Operator;
      public object Value;

      public override bool Matches(JObject record)
      {
        JToken token = record;
        foreach (string name in Path)
          token = token?[name];
        object actual = (token?["value"] as JValue)?.Value;
        if (Value == null || actual == null)
        {
          if (Operator == "eq") return Value == null && actual == null;
          if (Operator == "ne") return (Value == null) != (actual == null);
          return false;
        }
        int cmp = Compare(actual, Value);
        switch (Operator)
        {
          case "eq": return cmp == 0;
          case "ne": return cmp != 0;
          case "gt": return cmp > 0;
          case "ge": return cmp >= 0;
          case "lt": return cmp < 0;
          default: return cmp <= 0;
        }
      }

      private int Compare(object actual, object expected)
      {
        switch (Type)
        {
          case "IntValue":
          case "DecimalValue":
          case "DoubleValue":
            return Convert.ToDecimal(actual, CultureInfo.InvariantCulture).CompareTo(Convert.ToDecimal(expected, CultureInfo.InvariantCulture));
          case "DateTimeValue":
            return ToUtc(actual).CompareTo(ToUtc(expected));
          case "BooleanValue":
            return Convert.ToBoolean(actual).CompareTo(Convert.ToBoolean(expected));
          case "GuidValue":
            return Guid.Parse(actual.ToString()).CompareTo(Guid.Parse(expected.ToString()));
          default:
            return string.Compare(actual.ToString(), expected.ToString(), StringComparison.OrdinalIgnoreCase);
        }
      }

      private static DateTime ToUtc(object value)
      {
        if (value is DateTime dateTime)
          return dateTime.ToUniversalTime();
        return DateTime.Parse(value.ToString(), CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal);
      }
    }

    private readonly string text;
    private readonly Func<string[], string> fieldType;
    private readonly Node root;
    private int pos;

    /// <param name="fieldType">Returns the value type of a field path, or throws when the server refuses it.</param>
    public ODataFilter(string text, Func<string[], string> fieldType)
    {
      this.text = text;
      this.fieldType = fieldType;
      root = ParseOr();
      SkipSpaces();
      if (pos < text.Length)
        throw Error("Unexpected '" + text.Substring(pos) + "'");
    }

    public bool Matches(JObject record)
    {
      return root.Matches(record);
    }

    private Node ParseOr()
    {
      Node left = ParseAnd();
      while (TryKeyword("or"))
        left = new Logical { IsAnd = false, Left = left, Right = ParseAnd() };
      return left;
    }

    private Node ParseAnd()
    {
      Node left = ParsePrimary();
      while (TryKeyword("and"))
        left = new Logical { IsAnd = true, Left = left, Right = ParsePrimary() };
      return left;
    }

    private Node ParsePrimary()
    {
      SkipSpaces();
      if (pos < text.Length && text[pos] == '(')
      {
        pos++;
        Node inner = ParseOr();
        SkipSpaces();
        if (pos >= text.Length || text[pos] != ')')
          throw Error("')' expected");
        pos++;
        return inner;
      }
      var path = new List<string> { ReadIdentifier() };
      while (pos < text.Length && text[pos] == '/')
      {
        pos++;
        path.Add(ReadIdentifier());
      }
      string type = fieldType(path.ToArray());
      SkipSpaces();
      string op = ReadIdentifier();
      if (Array.IndexOf(new[] { "eq", "ne", "gt", "ge", "lt", "le" }, op) < 0)
        throw Error("Unknown operator '" + op + "'");
      return new Comparison { Path = path.ToArray(), Type = type, Operator = op, Value = ReadValue() };
    }

    private object ReadValue()
    {
      SkipSpaces();
      if (pos < text.Length && text[pos] == '\'')
        return ReadQuoted();
      int start = pos;
      while (pos < text.Length && (char.IsLetterOrDigit(text[pos]) || text[pos] == '.' || text[pos] == '-' || text[pos] == '+'))
        pos++;
      string word = text.Substring(start, pos - start);
      if (pos < text.Length && text[pos] == '\'')
      {
        string literal = ReadQuoted();
        if (word == "DateTimeOffset" || word == "datetime")
          return DateTime.Parse(literal, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal);
        if (word == "guid")
          return Guid.Parse(literal);
        throw Error("Unknown literal type '" + word + "'");
      }
      if (word == "null") return null;
      if (word == "true") return true;
      if (word == "false") return false;
      decimal number;
      // Only the M, m, L and d suffixes are trimmed, while OData also writes l, D, f and F for
      // Int64, Double and Single literals. A value such as 12F or 1.5D keeps its letter, fails the
      // parse and gives 'Value expected'.
      if (decimal.TryParse(word.TrimEnd('M', 'm', 'L', 'd'), NumberStyles.Float, CultureInfo.InvariantCulture, out number))
        return number;
      throw Error("Value expected at '" + word + "'");
    }

    private string ReadQuoted()
    {
      var result = new StringBuilder();
      pos++;
      while (pos < text.Length)
      {
        if (text[pos] == '\'')
        {
          if (pos + 1 < text.Length && text[pos + 1] == '\'')
          {
            result.Append('\'');
            pos += 2;
            continue;
          }
          pos++;
          return result.ToString();
        }
        result.Append(text[pos++]);
      }
      throw Error("Unterminated string");
    }

    private string ReadIdentifier()
    {
      SkipSpaces();
      int start = pos;
      while (pos < text.Length && (char.IsLetterOrDigit(text[pos]) || text[pos] == '_'))
        pos++;
      if (start == pos)
        throw Error("Name expected at position " + pos);
      return text.Substring(start, pos - start);
    }

    /// <summary>
    /// Only a plain space may follow and/or here, while OData also allows a tab. With a tab after
    /// the keyword, the keyword is not taken, ParseOr returns early and the constructor reports the
    /// rest of the text as Unexpected.
    /// </summary>
    private bool TryKeyword(string keyword)
    {
      SkipSpaces();
      if (string.Compare(text, pos, keyword, 0, keyword.Length, StringComparison.Ordinal) == 0
          && pos + keyword.Length < text.Length && text[pos + keyword.Length] == ' ')
      {
        pos += keyword.Length;
        return true;
      }
      return false;
    }

    private void SkipSpaces()
    {
      while (pos < text.Length && char.IsWhiteSpace(text[pos]))
        pos++;
    }

    private Exception Error(string message)
    {
      return new AcumaticaServer.ApiError(HttpStatusCode.BadRequest, "Invalid $filter '" + text + "': " + message + ".", "System.ArgumentException");
    }
  }
}
