using System;
using System.IO;
using Devart.Connectivity;
using Devart.Connectivity.RestClient;
using Xunit;

namespace Connectivity.Tests
{
  public class TokenManagerTests
  {
    private class Options : BaseConnectorOptions
    {
    }

    private class Client : ConnectorClient<Options>
    {
      public Client(Options options) : base(options)
      {
      }
    }

    /// <summary>
    /// Each call builds a new client, so the file at path is the only thing two logins share.
    /// </summary>
    private static ITokenManagerService Login(string path)
    {
      var client = new Client(new Options { TokenServer = "file://" + path });
      client.Login();
      return client.TokenManagerService;
    }

    [Fact]
    public void FileTokenServerStoresTokenAndVersionForTheNextLogin()
    {
      // A directory named by a fresh GUID keeps runs from sharing a token file. The finally block
      // deletes that directory and everything in it.
      string path = Path.Combine(Path.GetTempPath(), "h1-token-" + Guid.NewGuid().ToString("N"), "token.txt");
      try
      {
        var first = Login(path);
        Assert.IsType<FileTokenManagerService>(first);
        // Writing without having read (and so locked) the token first is refused.
        Assert.Equal(0, first.SetToken("ignored").Version);

        // A new file gives back an empty token, and the token set right after this read gets
        // version 1.
        Assert.True(string.IsNullOrEmpty(first.GetToken().Token));
        TokenInfo stored = first.SetToken("abc");
        Assert.Equal(1, stored.Version);
        ((IDisposable)first).Dispose();

        var second = Login(path);
        TokenInfo read = second.GetToken();
        Assert.Equal("abc", read.Token);
        Assert.Equal(1, read.Version);
        // A caller that already holds this version is told to refresh, and its new token gets the next version.
        Assert.Equal("", second.GetToken(read.Version).Token);
        // After the refresh answer, the new token gets version 2, one past the version 1 the
        // caller held.
        Assert.Equal(2, second.SetToken("def").Version);
        ((IDisposable)second).Dispose();

        // The file is read as plain lines, and after the second manager is disposed one of them is
        // expected to be Key= followed by the latest token.
        Assert.Contains("Key=def", File.ReadAllLines(path));
      }
      finally
      {
        Directory.Delete(Path.GetDirectoryName(path), true);
      }
    }
  }
}
