/*
 * Provides static helpers that connectors use to turn data into strings that a web service
 * accepts, and to read back what it returns. Long strings are escaped in fixed-size chunks, and
 * XML text is first stripped of characters that XML cannot hold. Host URLs are normalised to a
 * scheme-qualified base address. Metadata fields become FieldInfo trees by recursing into the
 * object or complex type that each field names. JSON arrays and objects are flattened into
 * bracketed form parameters by two private formatters that call each other.
 */
using Newtonsoft.Json.Linq;
using System;
using System.IO.Compression;
using System.Security;
using System.Text;
using System.Text.RegularExpressions;

namespace Devart.Connectivity
{
  public static class ShimUtils
  {
    /// <summary>
    /// Matches a low surrogate with no high surrogate before it, a high surrogate with no low
    /// surrogate after it, C0 controls other than tab, LF and CR, DEL and the C1 range, and U+FEFF,
    /// U+FFFE and U+FFFF.
    /// </summary>
    private static readonly Regex _invalidXMLChars = new Regex(
      @"(?<![\uD800-\uDBFF])[\uDC00-\uDFFF]|[\uD800-\uDBFF](?![\uDC00-\uDFFF])|[\x00-\x08\x0B\x0C\x0E-\x1F\x7F-\x9F\uFEFF\uFFFE\uFFFF]",
      RegexOptions.Compiled);

    /// <summary>
    /// Escapes the input in chunks of at most bufSize characters and joins the results. A chunk
    /// that would end on a high surrogate stops one character early so the pair stays together,
    /// and the final pass takes the remainder. Input must not be null.
    /// </summary>
    public static string EscapeDataString(string input)
    {
      // Uri.EscapeDataString has a limitation on input length. consider example:
      // https://stackoverflow.com/questions/9037449/system-uriformatexception-invalid-uri-the-uri-string-is-too-long

      int bufSize = 65519; // see GetSecondSection in referencesource of System.UriHelper
      StringBuilder builder = new StringBuilder();
      int start = 0;
      while (input.Length - start > bufSize)
      {
        int len = bufSize;
        if (char.IsHighSurrogate(input[start + len - 1]))
          len--;
        builder.Append(Uri.EscapeDataString(input.Substring(start, len)));
        start += len;
      }
      builder.Append(Uri.EscapeDataString(input.Substring(start)));
      return builder.ToString();
    }

    /// <summary>
    /// Uses chunks of at most bufSize characters, ending a chunk early so that no escape sequence
    /// is split, with Uri.UnescapeDataString on each chunk.
    /// </summary>
    public static string UnescapeDataString(string input)
    {
      // Uri.UnescapeDataString has a limitation on input length. consider example:
      // https://stackoverflow.com/questions/9037449/system-uriformatexception-invalid-uri-the-uri-string-is-too-long

      int bufSize = 65519; // see GetSecondSection in referencesource of System.UriHelper
      StringBuilder builder = new StringBuilder();
      int start = 0;
      while (input.Length - start > bufSize)
      {
        int len = bufSize;
        if (input[start + len - 1] == '%')
          len -= 1;
        else if (input[start + len - 2] == '%')
          len -= 2;
        // Nor the escaped bytes of one UTF-8 character: end before a lead byte followed only by continuation bytes.
        int back = len;
        while (back >= 3 && len - back < 9 && input[start + back - 3] == '%' && "89ABab".IndexOf(input[start + back - 2]) >= 0)
          back -= 3;
        if (back >= 3 && input[start + back - 3] == '%' && "CDEFcdef".IndexOf(input[start + back - 2]) >= 0)
          len = back - 3;
        builder.Append(Uri.UnescapeDataString(input.Substring(start, len)));
        start += len;
      }
      builder.Append(Uri.UnescapeDataString(input.Substring(start)));
      return builder.ToString();
    }

    /// <summary>
    /// Invalid characters are always removed, even when escape is false. SecurityElement.Escape
    /// then turns XML-special characters into entities. A null or empty input skips the regex.
    /// </summary>
    public static string EscapeXmlDataString(string input, bool escape = true)
    {
      if (!string.IsNullOrEmpty(input))
        input = _invalidXMLChars.Replace(input, "");

      if (escape)
        return SecurityElement.Escape(input); 
      else
        return input;
    }

    /// <summary>
    /// Escapes in fixed chunks of bufSize characters, with Uri.EscapeUriString on each chunk.
    /// </summary>
    public static string EscapeUriString(string input)
    {
        int bufSize = 65519;
        StringBuilder builder = new StringBuilder();
        int parts = input.Length / bufSize;
        for (int i = 0; i <= parts; ++i)
        {
            if (i < parts)
            {
                builder.Append(Uri.EscapeUriString(input.Substring(bufSize * i, bufSize)));
            }
            else
            {
                builder.Append(Uri.EscapeUriString(input.Substring(bufSize * i)));
            }
        }
        return builder.ToString();
    }

    /// <summary>
    /// Maps the base64url alphabet back to standard base64 and restores the padding that base64url
    /// omits. A length of 6 (6 % 4 = 2) gets "==" and becomes 8. A length with remainder 1 can
    /// never be valid base64, so it throws.
    /// </summary>
    public static byte[] FromBase64UrlencodedString(string arg)
    {
      string a = arg;
      a = a.Replace('-', '+');
      a = a.Replace('_', '/');
      switch (a.Length % 4)
      {
        case 0:
          break;
        case 2:
          a = a + "==";
          break;
        case 3:
          a = a + "=";
          break;
        default:
          throw new Exception("Illegal base64url string!");
      }
      return Convert.FromBase64String(a);
    }

    public static string ProcessHostUrl(string url, string apiSuffix = null)
    {
      if (string.IsNullOrEmpty(url))
        return url;

      url = url.Trim();
      if (!url.StartsWith("https://", StringComparison.InvariantCultureIgnoreCase)
        && !url.StartsWith("http://", StringComparison.InvariantCultureIgnoreCase))
          url = "https://" + url;

      Uri uri = new Uri(url, UriKind.Absolute);
      if (uri.AbsolutePath != "/")
      {
        if (!string.IsNullOrEmpty(apiSuffix))
        {
          string tmpUri;
          if (uri.AbsolutePath.IndexOf(apiSuffix) > -1)
            tmpUri = uri.Scheme + "://" + uri.Authority + uri.AbsolutePath.Substring(0, uri.AbsolutePath.IndexOf(apiSuffix));
          else
            tmpUri = uri.Scheme + "://" + uri.Authority + uri.AbsolutePath;

          // Ensures the base address ends with a slash, so relative paths appended later land
          // under it.
          if (tmpUri[tmpUri.Length - 1] != '/')
            tmpUri += "/";

          uri = new Uri(tmpUri, UriKind.Absolute);
        }
        else
          uri = new Uri(uri.Scheme + "://" + uri.Authority, UriKind.Absolute);
      }

      return uri.AbsoluteUri;
    }


    /// <summary>
    /// Counts integer digits by dividing the absolute floor by 10 until it reaches zero. Example:
    /// -123.45 gives 123, then 12, 1, 0, so the result is 3. Any value below 1 in magnitude gives
    /// 0.
    /// </summary>
    public static int GetNumberOfDigitsBeforePoint(decimal dec)
    {
      decimal d = decimal.Floor((dec < decimal.Zero) ? decimal.Negate(dec) : dec);
      if (d == decimal.Zero)
        return 0;

      int num = 1;
      while ((d = decimal.Floor((decimal)(d / new decimal(10)))) != decimal.Zero)
        num++;

      return num;
    }
    
    /// <summary>
    /// Every field is added before Lock is called, so any additions must happen before that point.
    /// </summary>
    public static FieldInfoCollection CreateFieldInfoCollection(System.Collections.Generic.IEnumerable<IMetadataObjectField> fields)
    {
      FieldInfoCollection fieldInfos = new FieldInfoCollection();
      foreach (var field in fields)
      {
        fieldInfos.Add(CreateFieldInfo(field));
      }

      fieldInfos.Lock();

      return fieldInfos;
    }

    /// <summary>
    /// If the field names an object, its fields are built recursively into Nested. A complex type
    /// with that name takes precedence over a plain object of the same name.
    /// </summary>
    public static FieldInfo CreateFieldInfo(IMetadataObjectField mdField)
    {
      var rightField = new FieldInfo(mdField);
      if (!string.IsNullOrEmpty(mdField.ObjectName))
      {
        IMetadataObject mdObject = null;
        if (mdField.Parent.Metadata.ComplexTypeExists(mdField.ObjectName))
          mdObject = mdField.Parent.Metadata.GetComplexType(mdField.ObjectName);
        else
          mdObject = mdField.Parent.Metadata.GetObject(mdField.ObjectName);

        foreach (var nestedMdField in mdObject.Fields)
          rightField.Nested.Add(CreateFieldInfo(nestedMdField));
      }

      return rightField;
    }

    /// <summary>
    /// Same as the field overload, for a procedure result column. The nested fields use the field
    /// overload.
    /// </summary>
    public static FieldInfo CreateFieldInfo(IMetadataProcedureResultField mdResult)
    {
      var rightField = new FieldInfo(mdResult);
      if (!string.IsNullOrEmpty(mdResult.ObjectName))
      {
        IMetadataObject mdObject = null;
        if (mdResult.Parent.Metadata.ComplexTypeExists(mdResult.ObjectName))
          mdObject = mdResult.Parent.Metadata.GetComplexType(mdResult.ObjectName);
        else
          mdObject = mdResult.Parent.Metadata.GetObject(mdResult.ObjectName);

        foreach (var nestedMdField in mdObject.Fields)
          rightField.Nested.Add(CreateFieldInfo(nestedMdField));
      }

      return rightField;
    }

    /// <summary>
    /// Reads each pair of characters as one base-16 byte, so "0aff" gives {0x0a, 0xff}. The input
    /// needs an even length, because an odd last character makes Substring throw.
    /// </summary>
    public static byte[] HexToBytes(string hex)
    {
      int chars = hex.Length;
      byte[] bytes = new byte[chars / 2];
      for (int i = 0; i < chars; i += 2)
        bytes[i / 2] = Convert.ToByte(hex.Substring(i, 2), 16);
      return bytes;
    }
    /// <summary>
    /// Writes each byte as two lowercase hex digits, the format HexToBytes reads back.
    /// </summary>
    public static string BytesToHex(byte[] bytes)
    {
      StringBuilder sb = new StringBuilder(bytes.Length * 2);
      foreach (byte b in bytes)
      {
        sb.AppendFormat("{0:x2}", b);
      }
      return sb.ToString();
    }

    public static string FormatJArrayToUrlencodedParameter(string parameterName, JArray array)
    {
      return FormatJArrayToUrlencodedParameter(parameterName, array, "");
    }

    /// <summary>
    /// Emits name[index]=value per element. ["1","2"] under "ids" gives "ids[0]=1&amp;ids[1]=2".
    /// Object elements recurse with the index as their prefix, so [{"id":5}] under "items" yields
    /// "items[0][id]=5". Empty elements are skipped, but index still advances so positions match
    /// the array. A '&amp;' goes in only between non-empty parts.
    /// </summary>
    private static string FormatJArrayToUrlencodedParameter(string parameterName, JArray array, string arraySuffix)
    {
      if (TypeUtils.IsEmpty(array))
        return "";

      StringBuilder sb = new StringBuilder();
      int index = 0;
      foreach (JToken token in array)
      {
        string indexSuffix = $"[{index}]" + arraySuffix;
        if (token is JObject && !TypeUtils.IsEmpty(token))
        {
          string formatted = FormatJObjectToUrlencodedParameter(parameterName, (JObject)token, indexSuffix);
          if (!string.IsNullOrEmpty(formatted) && sb.Length > 0)
            sb.Append("&");
          sb.Append(formatted);
        }
        else if (!TypeUtils.IsEmpty(token))
        {
          if (sb.Length > 0)
            sb.Append("&");
          sb.Append(parameterName + indexSuffix + "=" + token.ToString());
        }

        index++;
      }
      return sb.ToString();
    }

    public static string FormatJObjectToUrlencodedParameter(string parameterName, JObject obj)
    {
      return FormatJObjectToUrlencodedParameter(parameterName, obj, "");
    }
    
    /// <summary>
    /// Scalars become name + arrayPrefix + [key]=value. Nested arrays and objects recurse with
    /// "[key]" appended to the name, so {"b":{"c":1}} under "a" gives "a[b][c]=1". Empty values add
    /// nothing, and '&amp;' separates only non-empty parts.
    /// </summary>
    private static string FormatJObjectToUrlencodedParameter(string parameterName, JObject obj, string arrayPrefix)
    {
      if (TypeUtils.IsEmpty(obj))
        return "";

      StringBuilder sb = new StringBuilder();
      foreach (var item in obj)
      {
        if (item.Value is JArray && !TypeUtils.IsEmpty(item.Value))
        {
          string formatted = FormatJArrayToUrlencodedParameter(parameterName + "[" + item.Key + "]", (JArray)item.Value, arrayPrefix);
          if (!string.IsNullOrEmpty(formatted) && sb.Length > 0)
            sb.Append("&");
          sb.Append(formatted);
        }
        else if (item.Value is JObject && !TypeUtils.IsEmpty(item.Value))
        {
          string formatted = FormatJObjectToUrlencodedParameter(parameterName + "[" + item.Key + "]", (JObject)item.Value, arrayPrefix);
          if (!string.IsNullOrEmpty(formatted) && sb.Length > 0)
            sb.Append("&");
          sb.Append(formatted);
        }
        else if (!TypeUtils.IsEmpty(item.Value))
        {
          if (sb.Length > 0)
            sb.Append("&");

          string indexSuffix = parameterName + arrayPrefix + "[" + item.Key + "]";
          sb.Append(indexSuffix + "=" + item.Value.ToString());
        }
      }
      return sb.ToString();
    }

    /// <summary>
    /// Upper-cases only the first character, so "abc" gives "Abc". Null or empty input is returned
    /// unchanged.
    /// </summary>
    public static string CapitalizeName(string name)
    {
      return !string.IsNullOrEmpty(name) ? char.ToUpper(name[0]) + name.Substring(1) : name;    
    }
  }
}
