/*
 * Null-tolerant JToken checks: a missing (null) token counts as null, as an empty string and as an
 * empty array.
 */
using Newtonsoft.Json.Linq;

namespace Devart.Connectivity
{
  public static class JHelper
  {
    public static bool IsNull(this JToken token)
    {
      // Only a null reference or a Null, None or Undefined token counts as null; an empty JSON
      // string does not.
      if (token != null && token.Type != JTokenType.Null && token.Type != JTokenType.None)
        return token.Type == JTokenType.Undefined;
      return true;
    }

    public static bool IsEmptyString(this JToken token)
    {
      if (token == null)
        return true;
      // Tokens of any other type, including a JSON null, return false.
      if (token.Type == JTokenType.String)
        return string.IsNullOrEmpty((string) token);
      return false;
    }

    public static bool IsEmptyArray(this JToken token)
    {
      if (token == null)
        return true;
      if (token.Type == JTokenType.Array)
        return ((JContainer) (JArray) token).Count == 0;
      return false;
    }
  }
}
