/*
 * Defines the contract that the file, registry and REST token managers implement, and TokenInfo, a
 * mutable token string paired with a nullable version.
 */
using System;
using Newtonsoft.Json.Linq;
using System.IO.Compression;
using Microsoft.Win32;

namespace Devart.Connectivity {
  public interface ITokenManagerService {
    TokenInfo GetToken(long? version = null);
    TokenInfo SetToken(string value);
  }

  public sealed class TokenInfo {
    public string Token;
    public long? Version;
    public TokenInfo(string token, long? version) {
      this.Token = token;
      this.Version = version;
    }
  }
}
