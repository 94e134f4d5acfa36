/*
 * Common part of the REST clients: builds HttpWebRequest objects with the proxy, certificate
 * policy, cookies, user agent, headers and timeout of this client, and reads response bodies as
 * text or XML. The derived clients send the request and turn failures into their exceptions.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Xml;
using System.Xml.Linq;

namespace Devart.RestClient
{
  public abstract class RestClientBase
  {
    private readonly IWebProxy proxy;
    private readonly bool ignoreCertificateNameMismatch;
    private readonly bool ignoreCertificateUntrustedRoot;
    /// <summary>
    /// One container per client, created only when useCookies is set, goes on every request built
    /// here, so cookies from one response are sent with the next.
    /// </summary>
    private readonly CookieContainer cookies;

    protected RestClientBase(IWebProxy proxy, bool ignoreCertificateNameMismatch, bool ignoreCertificateUntrustedRoot, bool useCookies)
    {
      this.proxy = proxy;
      this.ignoreCertificateNameMismatch = ignoreCertificateNameMismatch;
      this.ignoreCertificateUntrustedRoot = ignoreCertificateUntrustedRoot;
      if (useCookies)
        cookies = new CookieContainer();
    }

    public string UserAgent { get; set; }

    public abstract HttpWebResponse SendRequestBase(string uri, string method = "GET", Stream requestBody = null, string contentType = null, Dictionary<string, string> headers = null,
      IAuthorizer authorizer = null, int? timeout = null, int? rangeFrom = null, int? rangeTo = null, string acceptHeader = null);

    public abstract Task<HttpWebResponse> SendRequestBaseAsync(string uri, string method = "GET", Stream requestBody = null, string contentType = null, Dictionary<string, string> headers = null,
      IAuthorizer authorizer = null, int? timeout = null, int? rangeFrom = null, int? rangeTo = null, string acceptHeader = null, CancellationToken cancellationToken = default(CancellationToken));

    /// <summary>
    /// The timeout is in seconds, as the connector options give it; null keeps the framework default.
    /// </summary>
    protected HttpWebRequest CreateApiRequest(string uri, string method, string contentType, string acceptHeader, Dictionary<string, string> headers, int? timeout)
    {
      HttpWebRequest request = (HttpWebRequest)WebRequest.Create(uri);
      request.Method = method;
      request.ContentType = contentType;
      request.Accept = acceptHeader;
      if (!string.IsNullOrEmpty(UserAgent))
        request.UserAgent = UserAgent;
      // Without a proxy of its own the request keeps the framework's default proxy.
      if (proxy != null)
        request.Proxy = proxy;
      if (cookies != null)
        request.CookieContainer = cookies;
      if (timeout.HasValue)
      {
        // Seconds become milliseconds for both the response timeout and the stream read/write
        // timeout: 30 gives 30000.
        request.Timeout = timeout.Value * 1000;
        request.ReadWriteTimeout = timeout.Value * 1000;
      }
      // With neither flag set no callback is attached and the default certificate check applies
      // unchanged.
      if (ignoreCertificateNameMismatch || ignoreCertificateUntrustedRoot)
        request.ServerCertificateValidationCallback = ValidateCertificate;
      if (headers != null)
        foreach (KeyValuePair<string, string> header in headers)
          request.Headers[header.Key] = header.Value;
      return request;
    }

    private bool ValidateCertificate(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors errors)
    {
      // Each flag clears only its own error bit; any other bit left, such as
      // RemoteCertificateNotAvailable, still fails the check.
      if (ignoreCertificateNameMismatch)
        errors &= ~SslPolicyErrors.RemoteCertificateNameMismatch;
      // Chain errors are dropped only when every chain status is UntrustedRoot or PartialChain: a
      // self-signed certificate passes, but one that is also expired keeps the chain error and is
      // refused. An empty ChainStatus also passes, since All is true on no elements.
      if (ignoreCertificateUntrustedRoot && (errors & SslPolicyErrors.RemoteCertificateChainErrors) != 0 && chain != null
          && chain.ChainStatus.All(s => s.Status == X509ChainStatusFlags.UntrustedRoot || s.Status == X509ChainStatusFlags.PartialChain))
        errors &= ~SslPolicyErrors.RemoteCertificateChainErrors;
      return errors == SslPolicyErrors.None;
    }

    private static StreamReader CreateResponseReader(HttpWebResponse response)
    {
      // The stream is unwrapped by Content-Encoding, gzip or deflate in any case; other encodings
      // are read as they come.
      Stream stream = response.GetResponseStream();
      if ("gzip".Equals(response.ContentEncoding, StringComparison.OrdinalIgnoreCase))
        stream = new GZipStream(stream, CompressionMode.Decompress);
      else if ("deflate".Equals(response.ContentEncoding, StringComparison.OrdinalIgnoreCase))
        stream = new DeflateStream(stream, CompressionMode.Decompress);

      Encoding encoding = Encoding.UTF8;
      // A quoted charset such as "utf-8" is unquoted first; a name the framework does not know
      // throws ArgumentException and leaves UTF-8 in place.
      if (!string.IsNullOrEmpty(response.CharacterSet))
        try
        {
          encoding = Encoding.GetEncoding(response.CharacterSet.Trim('"'));
        }
        catch (ArgumentException)
        {
        }
      return new StreamReader(stream, encoding);
    }

    public string ReadResponseString(HttpWebResponse response)
    {
      // Disposing the reader also disposes the response stream it wraps.
      using (StreamReader reader = CreateResponseReader(response))
        return reader.ReadToEnd();
    }

    public async Task<string> ReadResponseStringAsync(HttpWebResponse response, CancellationToken cancellationToken = default(CancellationToken))
    {
      // The token is checked only here; ReadToEndAsync is not given it, so a read that has started
      // runs to its end.
      cancellationToken.ThrowIfCancellationRequested();
      using (StreamReader reader = CreateResponseReader(response))
        return await reader.ReadToEndAsync().ConfigureAwait(false);
    }

    /// <summary>
    /// An empty body gives null. A body that is not XML gives null, or an XmlRestServiceException
    /// when throwError is set.
    /// </summary>
    public XDocument ReadXml(HttpWebResponse response, bool throwError)
    {
      string body = ReadResponseString(response);
      // A whitespace-only body is treated as empty and never reaches the parser.
      if (string.IsNullOrWhiteSpace(body))
        return null;
      try
      {
        return XDocument.Parse(body);
      }
      catch (XmlException ex)
      {
        // Only XmlException is turned into XmlRestServiceException; errors from reading the body
        // propagate unchanged.
        if (throwError)
          throw new XmlRestServiceException("Invalid response from service.", ex);
        return null;
      }
    }
  }
}
