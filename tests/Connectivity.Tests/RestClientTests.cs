/*
 * Exercises the JSON and XML REST clients against a one-shot HttpListener on a loopback port.
 * Serve picks a free port, answers a single request with what the test's callback returns, then
 * closes the listener. Tests wait on the served task after each call. They check the multipart
 * body and Basic authorization that were sent, error messages taken from error bodies, relogin
 * after a failed login, and XML responses.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;
using Devart.Connectivity;
using Devart.Connectivity.RestClient;
using Devart.RestClient;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Connectivity.Tests
{
  public class RestClientTests
  {
    /// <summary>
    /// An empty options type, needed only as the clients' generic argument.
    /// </summary>
    private class Options : BaseConnectorOptions
    {
    }

    private class Client : ConnectorJsonClient<Options>
    {
      public Client(Options options) : base(options)
      {
      }
    }

    private class XmlClient : ConnectorXmlClient<Options>
    {
      public XmlClient(Options options) : base(options)
      {
      }
    }

    private class ReloginClient : ConnectorJsonClient<Options>
    {
      public int Logins;
      public bool FailLogin;

      public ReloginClient() : base(new Options { FailoverRetries = 0 })
      {
      }

      /// <summary>
      /// Only an UnauthorizedAccessException counts as an unauthorized response that calls for a
      /// new login.
      /// </summary>
      protected override bool IsUnauthorizedException(Exception ex) => ex is UnauthorizedAccessException;

      protected override void InternalLogin()
      {
        Logins++;
        if (FailLogin)
          throw new InvalidOperationException("login failed");
        base.InternalLogin();
      }

      /// <summary>
      /// The API call fails as unauthorized while fewer than three logins have happened, and
      /// afterwards returns the login count.
      /// </summary>
      public int Call() => InvokeApiCall(() => Logins < 3 ? throw new UnauthorizedAccessException() : Logins);
    }

    /// <summary>
    /// Answers one request on a loopback port with what respond returns (status, content type, body),
    /// after delayMs.
    /// </summary>
    private static string Serve(Func<HttpListenerRequest, string, Tuple<int, string, string>> respond, out Task served, int delayMs = 0)
    {
      // Binding port 0 lets the operating system choose a free port, which is read and released
      // before HttpListener takes it.
      var probe = new TcpListener(IPAddress.Loopback, 0);
      probe.Start();
      int port = ((IPEndPoint)probe.LocalEndpoint).Port;
      probe.Stop();
      string url = "http://127.0.0.1:" + port + "/";
      var listener = new HttpListener();
      listener.Prefixes.Add(url);
      listener.Start();
      // The task serves exactly one request; the finally closes the listener even if respond
      // throws.
      served = Task.Run(() =>
      {
        try
        {
          HttpListenerContext context = listener.GetContext();
          string body;
          using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
            body = reader.ReadToEnd();
          Tuple<int, string, string> answer = respond(context.Request, body);
          // The delay comes after the answer is built and before anything is written, so the
          // client waits for the whole delay.
          Thread.Sleep(delayMs);
          byte[] bytes = Encoding.UTF8.GetBytes(answer.Item3);
          context.Response.StatusCode = answer.Item1;
          context.Response.ContentType = answer.Item2;
          context.Response.ContentLength64 = bytes.Length;
          // No kept-alive connection: closing the listener would answer on it again (Mono writes an empty 200).
          context.Response.KeepAlive = false;
          context.Response.OutputStream.Write(bytes, 0, bytes.Length);
          context.Response.Close();
        }
        finally
        {
          listener.Close();
        }
      });
      return url;
    }

    private static Client Login()
    {
      // No failover retries, so a failing request surfaces on its first attempt.
      var client = new Client(new Options
      {
        FailoverRetries = 0,
        AuthenticationOptions = new BasicAuthenticationOptions { User = "user", Password = "secret" }
      });
      client.Login();
      return client;
    }

    [Fact]
    public void SendsMultipartBodyWithBasicAuthorizationAndReadsJson()
    {
      // The server echoes what it received as JSON, so the assertions can check the client's
      // Authorization header, content type, length and body.
      string url = Serve((request, body) => Tuple.Create(200, "application/json", new JObject
      {
        { "auth", request.Headers["Authorization"] },
        { "type", request.ContentType },
        { "length", request.ContentLength64 },
        { "body", body }
      }.ToString()), out Task served);

      var parameters = new[] { new KeyValuePair<string, string>("name", "a.txt") };
      // With boundary XyZ, the form parameter part comes first, then the file part, then the
      // closing --XyZ-- and an extra CRLF.
      using (var body = new MultipartFormDataStream(Encoding.UTF8.GetBytes("hello"), "file", "a.txt", "XyZ", parameters, "text/plain"))
      {
        JToken result = Login().FailoverExecute(url + "upload", "POST", null, null, body, "multipart/form-data; boundary=XyZ");
        // Waiting on the task makes sure the listener is closed and surfaces any exception from
        // the server side.
        served.Wait();

        Assert.Equal("Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes("user:secret")), (string)result["auth"]);
        Assert.Equal("multipart/form-data; boundary=XyZ", (string)result["type"]);
        string expected = "--XyZ\r\nContent-Disposition: form-data; name=\"name\"\r\n\r\na.txt\r\n--XyZ\r\n"
          + "Content-Disposition: form-data; name=\"file\"; filename=\"a.txt\"\r\nContent-Type: text/plain\r\n\r\nhello\r\n--XyZ--\r\n\r\n";
        Assert.Equal(expected, (string)result["body"]);
        // The body is ASCII, so its length in characters equals its length in bytes.
        Assert.Equal(expected.Length, (long)result["length"]);
      }
    }

    // Error objects with a message of their own or under "error", and plain string errors.
    [Theory]
    [InlineData("{\"errors\":[{\"message\":\"Name is required. \"},{\"error\":{\"message\":\"Id is invalid.\"}}]}", "Name is required. Id is invalid.")]
    [InlineData("{\"errors\":[\"Name is required.\"]}", "Name is required.")]
    public void ServiceErrorBodyBecomesTheMessage(string errorBody, string message)
    {
      string url = Serve((request, body) => Tuple.Create(400, "application/json", errorBody), out Task served);

      // Throws<Exception> requires exactly System.Exception, and the message has to be the listed
      // messages in order.
      Exception error = Assert.Throws<Exception>(() => Login().FailoverExecute(url, "GET", null));
      served.Wait();
      Assert.Equal(message, error.Message);
    }

    [Fact]
    public void XmlClientTakesTheMessageFromAnErrorArray()
    {
      // The error body is a top-level array mixing an object and a plain string, served as JSON to
      // the XML client.
      string url = Serve((request, body) => Tuple.Create(400, "application/json", "[{\"message\":\"Name is required. \"},\"Id is invalid.\"]"), out Task served);

      var client = new XmlClient(new Options { FailoverRetries = 0 });
      client.Login();
      Exception error = Assert.Throws<Exception>(() => client.FailoverExecute(url, "GET", null));
      served.Wait();
      Assert.Equal("Name is required. Id is invalid.", error.Message);
    }

    [Fact]
    public void FailedReloginDoesNotStopTheNextRelogin()
    {
      // Trace: Login sets Logins to 1. The first Call fails as unauthorized, and its relogin
      // (Logins 2) throws. The second Call fails again, relogs in successfully (Logins 3), and
      // then gets 3.
      var client = new ReloginClient();
      client.Login();
      client.FailLogin = true;
      Assert.Throws<InvalidOperationException>(() => client.Call());
      client.FailLogin = false;
      Assert.Equal(3, client.Call());
    }

    [Fact]
    public void XmlClientWaitsTheCommandTimeoutInSecondsAndReadsXml()
    {
      string url = Serve((request, body) => Tuple.Create(200, "application/xml; charset=utf-8",
        "<items><item id=\"1\">" + request.AcceptTypes[0] + "</item></items>"), out Task served, 400);

      var client = new XmlClient(new Options { FailoverRetries = 0, CommandTimeout = 5 });
      client.Login();
      XDocument result = client.FailoverExecute(url, "GET", null);
      served.Wait();

      Assert.Equal("application/xml", (string)result.Root.Element("item"));
      Assert.Equal("1", (string)result.Root.Element("item").Attribute("id"));
    }
  }
}
