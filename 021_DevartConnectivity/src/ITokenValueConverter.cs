/*
 * Declares two-way conversion between a token string and a dictionary of string pairs.
 */
using System.Collections.Generic;

namespace Devart.Connectivity
{
  public interface ITokenValueConverter
  {
    string FromDictionary(Dictionary<string, string> list);
    Dictionary<string, string> ToDictionary(string tokens);
  }
}
