/*
 * Escapes a value for use as one segment or parameter of a URI (the token manager key of AcumaticaProviderService).
 */
using System;

namespace Devart.Obreza.Providers
{
  internal static class UriUtils
  {
    public static string EncodeUriParameter(string value)
    {
      return Uri.EscapeDataString(value);
    }
  }
}
