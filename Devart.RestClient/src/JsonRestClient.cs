/*
 * Sends HTTP requests through HttpWebRequest and turns JSON reply bodies into Json.NET containers,
 * in blocking and async forms. Each SendRequest overload funnels into SendRequestBase or
 * SendRequestBaseAsync. These fill in JSON content and accept types, apply the range and the
 * authorizer, write the body, and turn a WebException into a typed service exception chosen by the
 * error reply's Content-Type. The Read methods then read the whole body as text and parse it
 * through SafeParseJson. GetRequestStream and CloseRequestStream split one request into two calls:
 * the caller writes between them, possibly through gzip. The reader-based parsers share the
 * FloatParseHandling property and turn off date parsing, so date-like strings stay strings.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Devart.RestClient {
  public class JsonRestClient : RestClientBase {
    public JsonRestClient(IWebProxy proxy, bool ignoreCertificateNameMismatch = false,
      bool ignoreCertificateUntrustedRoot = false, bool useCookies = false) : base(proxy,
      ignoreCertificateNameMismatch, ignoreCertificateUntrustedRoot, useCookies) {
    }

    /// <summary>
    /// Only the JsonTextReader-based parsers read this; ReadJObject, ReadJArray and their async
    /// forms use JObject.Parse or JArray.Parse, which ignore it.
    /// </summary>
    public FloatParseHandling FloatParseHandling { get; set; }

    /// <summary>
    /// Parses with throwError on, so a non-empty body that is not a JSON object throws
    /// JsonRestServiceException, while an empty body returns null.
    /// </summary>
    public JObject SendRequest(string uri, string method = "GET", string contentType = null, int? timeout = null) {
      using (var response = SendRequestBase(uri, method, contentType: contentType, timeout: timeout))
        return ReadJObject(response);
    }

    /// <summary>
    /// throwError is off for any status other than 200 (OK), so a 201 or 204 with an empty body
    /// yields {"status":"ok"} and plain text yields {"status": text}; on 200 an unparseable body
    /// throws.
    /// </summary>
    public JObject SendRequest(string uri, string method, string contentType, IAuthorizer authorizer = null,
      Dictionary<string, string> headers = null) {
      using (var response = SendRequestBase(uri, method, headers: headers, contentType: contentType,
               authorizer: authorizer))
        return ReadJObject(response, response.StatusCode != HttpStatusCode.OK);
    }

    public JObject SendRequest(string uri, string method, Dictionary<string, string> headers, string contentType = null,
      int? timeout = null) {
      using (var response = SendRequestBase(uri, method, headers: headers, contentType: contentType, timeout: timeout))
        return ReadJObject(response);
    }

    public JObject SendRequest(string uri, string method, Stream requestBody, string contentType = null,
      IAuthorizer authorizer = null, int? timeout = null, Dictionary<string, string> headers = null) {
      using (var response = SendRequestBase(uri, method, requestBody, contentType, headers, authorizer, timeout))
        return ReadJObject(response);
    }

    /// <summary>
    /// Passes a null authorizer, so no authorization is applied.
    /// </summary>
    public JObject SendRequest(string uri, string method, Dictionary<string, string> headers, Stream requestBody,
      string contentType = null, int? timeout = null) {
      using (var response =
             SendRequestBase(uri, method, requestBody, contentType, headers, null, timeout))
        return ReadJObject(response);
    }

    /// <summary>
    /// A 204 returns null without reading the body; any other reply may be a JSON object or array,
    /// and the caller gets whichever came back.
    /// </summary>
    public JContainer SendRequest1(string uri, string method, string contentType, IAuthorizer authorizer = null,
      Dictionary<string, string> headers = null) {
      using (var response = SendRequestBase(
               uri, method, contentType: contentType, headers: headers, authorizer: authorizer)) {
        if (response.StatusCode == HttpStatusCode.NoContent)
          return null;
        return ReadJObjectOrArray(response);
      }
    }

    /// <summary>
    /// Trims first, so a whitespace-only body counts as empty. With throwError off, a failed parse
    /// becomes a status object: an empty body gives {"status":"ok"}, and the body "[1,2]" fails
    /// JObject.Parse and gives {"status":"[1,2]"}. With throwError on, an empty body returns null.
    /// </summary>
    public JObject ReadJObject(HttpWebResponse response, bool throwError = true) {
      string responseBody = ReadResponseString(response).Trim();

      JObject responseObj = SafeParseJson(responseBody, throwError, JObject.Parse);
      if (responseObj == null && !throwError) {
        responseObj = new JObject();
        if (responseBody == string.Empty)
          responseObj.Add("status", "ok");
        else
          responseObj.Add("status", responseBody);
      }

      return responseObj;
    }

    /// <summary>
    /// Unlike ReadJObject, the body is not trimmed and there is no status fallback.
    /// </summary>
    public JArray ReadJArray(HttpWebResponse response, bool throwError = true) {
      return SafeParseJson(response, throwError, JArray.Parse);
    }

    /// <summary>
    /// An empty or null body always returns null, even with throwError on. Only a JsonException, or
    /// a parser returning null, is turned into JsonRestServiceException, and only when throwError
    /// is set; any other exception from parse propagates. A whitespace-only body is not empty here,
    /// so JObject.Parse rejects it.
    /// </summary>
    protected T SafeParseJson<T>(string responseBody, bool throwError, Func<string, T> parse)
      where T : JContainer {
      if (!string.IsNullOrEmpty(responseBody))
        try {
          var obj = parse(responseBody);
          if (obj != null)
            return obj;
        }
        catch (JsonException) {
        }

      if (throwError && !string.IsNullOrEmpty(responseBody))
        throw new JsonRestServiceException("Invalid response from service.");
      return null;
    }

    /// <summary>
    /// Reads the first token to choose JObject or JArray; a body whose first token is a scalar such
    /// as 42 makes the lambda return null, which then throws or returns null per throwError.
    /// </summary>
    public JContainer ReadJObjectOrArray(HttpWebResponse response, bool throwError = true) {
      return SafeParseJson<JContainer>(response, throwError, responseBody => {
        using var jsonReader = new JsonTextReader(new StringReader(responseBody));
        jsonReader.FloatParseHandling = FloatParseHandling;
        jsonReader.DateParseHandling = DateParseHandling.None;
        if (jsonReader.Read()) {
          if (jsonReader.TokenType == JsonToken.StartObject)
            return JObject.Load(jsonReader);
          if (jsonReader.TokenType == JsonToken.StartArray)
            return JArray.Load(jsonReader);
        }
        return null;
      });
    }

    /// <summary>
    /// Parses a string rather than a response, and uses a bare catch, so with throwError off every
    /// exception is swallowed, including the ArgumentNullException a null string causes in
    /// StringReader. A scalar or empty input returns null whatever throwError is.
    /// </summary>
    public JContainer ParseJObjectOrArray(string responseBody, bool throwError = true) {
      try {
        using var jsonReader = new JsonTextReader(new StringReader(responseBody));
        jsonReader.FloatParseHandling = FloatParseHandling;
        jsonReader.DateParseHandling = DateParseHandling.None;
        if (jsonReader.Read()) {
          if (jsonReader.TokenType == JsonToken.StartObject)
            return JObject.Load(jsonReader);
          if (jsonReader.TokenType == JsonToken.StartArray)
            return JArray.Load(jsonReader);
        }

        return null;
      }
      catch {
        if (!throwError)
          return null;
        throw;
      }
    }

    /// <summary>
    /// Reads the whole response body into a string before parsing, so the response stream is
    /// consumed.
    /// </summary>
    private T SafeParseJson<T>(HttpWebResponse response, bool throwError, Func<string, T> parse)
      where T : JContainer {
      string responseBody = ReadResponseString(response);
      return SafeParseJson(responseBody, throwError, parse);
    }

    /// <summary>
    /// Returns the response undisposed, so the caller owns it; the SendRequest overloads wrap it in
    /// using. A null content type becomes JSON with UTF-8 and a null accept type becomes
    /// application/json. A range is added only when both bounds are given.
    /// </summary>
    public override HttpWebResponse SendRequestBase(string uri, string method = "GET", Stream requestBody = null,
      string contentType = null, Dictionary<string, string> headers = null,
      IAuthorizer authorizer = null, int? timeout = null, int? rangeFrom = null, int? rangeTo = null,
      string acceptHeader = null) {
      HttpWebResponse response = null;
      contentType = contentType == null ? "application/json;charset=\"utf-8\"" : contentType;
      acceptHeader = acceptHeader == null ? "application/json" : acceptHeader;
      HttpWebRequest request = CreateApiRequest(uri, method, contentType, acceptHeader, headers, timeout);
      if (rangeFrom.HasValue && rangeTo.HasValue)
        request.AddRange(rangeFrom.Value, rangeTo.Value);
      // Authorization runs before any body is written, while request headers can still be changed.
      if (authorizer != null)
        authorizer.Authorize(request);

      try {
        if (requestBody != null) {
          // These stream types are rewound so a body just written by the caller is sent from its
          // start; other streams are sent from their current position.
          if (requestBody is MemoryStream || requestBody is MultipartFormDataStream)
            requestBody.Position = 0;
          request.KeepAlive = false;
          // ContentLength has to be set before GetRequestStream is called, since HttpWebRequest
          // rejects changing it once the request stream is open.
          request.ContentLength = requestBody.Length;
          using Stream requestStream = request.GetRequestStream();
          requestBody.CopyTo(requestStream);
        }
        else
          request.ContentLength = 0;

        // Error statuses surface from GetResponse as WebException and are converted below.
        response = (HttpWebResponse)request.GetResponse();
        return response;
      }
      catch (WebException ex) {
        // ProcessWebException never returns normally; the throw keyword keeps the catch block from
        // falling through.
        throw ProcessWebException(ex);
      }
    }

    /// <summary>
    /// Sets no ContentLength and returns the open request stream. The caller writes the body and
    /// must then pass the result to CloseRequestStream, which sends the request and reads the
    /// reply.
    /// </summary>
    public RequestStream GetRequestStream(string uri, string method = "GET", Stream requestBody = null,
      string contentType = null, Dictionary<string, string> headers = null,
      IAuthorizer authorizer = null, int? timeout = null, int? rangeFrom = null, int? rangeTo = null,
      string acceptHeader = null) {
      contentType = contentType == null ? "application/json;charset=\"utf-8\"" : contentType;
      acceptHeader = acceptHeader == null ? "application/json" : acceptHeader;
      HttpWebRequest request = CreateApiRequest(uri, method, contentType, acceptHeader, headers, timeout);
      if (rangeFrom.HasValue && rangeTo.HasValue)
        request.AddRange(rangeFrom.Value, rangeTo.Value);
      if (authorizer != null)
        authorizer.Authorize(request);
      // Compresses only when the dictionary has a Content-Encoding value exactly equal to "gzip";
      // values such as "GZIP" or "gzip, deflate" leave the body uncompressed.
      bool useGzip = headers != null && headers.ContainsKey("Content-Encoding") &&
                     headers["Content-Encoding"] == "gzip";
      try {
        request.KeepAlive = false;
        Stream stream = request.GetRequestStream();
        if (useGzip)
          stream = new GZipStream(stream, CompressionMode.Compress);
        return new RequestStream(request, stream);
      }
      catch (WebException ex) {
        throw ProcessWebException(ex);
      }
    }

    /// <summary>
    /// The stream is closed before GetResponse so a GZipStream writes its final block and the
    /// request body is complete. A 204 or 201 returns null without reading the body; a 200 with an
    /// empty body also returns null. The response is disposed before return.
    /// </summary>
    public JContainer CloseRequestStream(RequestStream requestStream) {
      try {
        requestStream.Stream.Close();
        using var webResponse = (HttpWebResponse)requestStream.Request.GetResponse();
        if (webResponse.StatusCode == HttpStatusCode.NoContent
            || webResponse.StatusCode == HttpStatusCode.Created)
          return null;

        return ReadJObjectOrArray(webResponse);
      }
      catch (WebException ex) {
        throw ProcessWebException(ex);
      }
    }

    /// <summary>
    /// Checks the error reply's Content-Type by substring, in order: json, html (except on 404),
    /// xml, text/plain, then anything else. Order matters: "application/problem+json" takes the
    /// JSON branch, and "application/xhtml+xml" hits the html branch before xml. A 404 with an html
    /// body falls through to the last throw and keeps the WebException message.
    /// </summary>
    private WebException ProcessWebException(WebException ex) {
      string message = "Error accessing web service.";
      if (!string.IsNullOrEmpty(ex.Message))
        message = ex.Message;
      // No response means a failure before any reply, such as a timeout or name lookup error; only
      // the message is carried.
      if (ex.Response != null) {
        var webResponse = (HttpWebResponse)ex.Response;
        // Closing the stream frees the connection; disposing the response would hide its StatusCode from callers.
        using var errorStream = webResponse.GetResponseStream();
        // Parses with throwError off; if the body is non-empty but is not an object or array, the
        // trimmed raw text becomes the message and Error stays null.
        if (webResponse.ContentType != null && webResponse.ContentType.Contains("json")) {
          string body = ReadResponseString(webResponse);
          JContainer errorBody = SafeParseJson<JContainer>(body, false, responseBody => {
            using JsonTextReader jsonReader = new JsonTextReader(new StringReader(responseBody));
            jsonReader.FloatParseHandling = FloatParseHandling;
            jsonReader.DateParseHandling = DateParseHandling.None;
            if (jsonReader.Read()) {
              if (jsonReader.TokenType == JsonToken.StartObject)
                return JObject.Load(jsonReader);
              if (jsonReader.TokenType == JsonToken.StartArray)
                return JArray.Load(jsonReader);
            }

            return null;
          });
          if (errorBody == null && !string.IsNullOrEmpty(body?.Trim()))
            message = body.Trim();
          throw new JsonRestServiceException(message, ex, webResponse.StatusCode, errorBody);
        }

        // For non-404 html replies the whole page text becomes the message when non-empty.
        if (webResponse.StatusCode != HttpStatusCode.NotFound && webResponse.ContentType != null &&
            webResponse.ContentType.Contains("html")) {
          string body = ReadResponseString(webResponse);
          if (!string.IsNullOrEmpty(body))
            message = body;
          throw new JsonRestServiceException(message, ex, webResponse.StatusCode, null);
        }

        // Throws XmlRestServiceException; since JsonRestServiceException is sealed, a handler
        // catching only that type will not catch this one.
        if (webResponse.ContentType != null && webResponse.ContentType.Contains("xml")) {
          XDocument errorBody = ReadXml(webResponse, true);
          throw new XmlRestServiceException(message, ex, webResponse.StatusCode, errorBody);
        }

        // Tries an object, then an array. For the body "[1,2]" the array becomes Error and the
        // message stays as before; for "Quota exceeded" the message becomes that text and Error is
        // null.
        if (webResponse.ContentType != null && webResponse.ContentType.Contains("text/plain")) {
          string body = ReadResponseString(webResponse);
          if (!string.IsNullOrEmpty(body)) {
            JContainer errorBody =
              (JContainer)SafeParseJson(body, false, JObject.Parse) ??
              SafeParseJson(body, false, JArray.Parse);
            if (errorBody != null)
              throw new JsonRestServiceException(message, ex, webResponse.StatusCode, errorBody);
            message = body;
          }

          throw new JsonRestServiceException(message, ex, webResponse.StatusCode, null);
        }

        throw new JsonRestServiceException(message, ex, webResponse.StatusCode, null);
      }

      throw new JsonRestServiceException(message, ex);
    }

    /// <summary>
    /// throwError is off for any status other than 200, but ReadJObjectAsync has no status
    /// fallback, so an unparseable body gives null here rather than a status object.
    /// </summary>
    public async Task<JObject> SendRequestAsync(string uri, string method, Stream requestBody,
      string contentType = null, IAuthorizer authorizer = null, int? timeout = null,
      CancellationToken cancellationToken = default) {
      using var response =
        await SendRequestBaseAsync(uri, method, requestBody, contentType,
          authorizer: authorizer, timeout: timeout, cancellationToken: cancellationToken).ConfigureAwait(false);
      JObject resultObject = await ReadJObjectAsync(response, response.StatusCode != HttpStatusCode.OK,
        cancellationToken: cancellationToken).ConfigureAwait(false);
      return resultObject;
    }

    /// <summary>
    /// Parses with throwError on, so a non-empty body that is not a JSON object throws.
    /// </summary>
    public async Task<JObject> SendRequestAsync(string uri, string method, Dictionary<string, string> headers,
      Stream requestBody,
      string contentType = null, int? timeout = null, CancellationToken cancellationToken = default) {
      using var response =
        await SendRequestBaseAsync(uri, method, requestBody, headers: headers, contentType: contentType,
          timeout: timeout, cancellationToken: cancellationToken).ConfigureAwait(false);
      JObject resultObject = await ReadJObjectAsync(response, cancellationToken: cancellationToken).ConfigureAwait(false);
      return resultObject;
    }

    /// <summary>
    /// Builds and sends the request as SendRequestBase does, but converts WebException inline with
    /// async body reads. The cancellation token reaches only ReadResponseStringAsync in the error
    /// path; the request stream, body copy and GetResponseAsync calls do not receive it.
    /// </summary>
    public override async Task<HttpWebResponse> SendRequestBaseAsync(string uri, string method = "GET",
      Stream requestBody = null,
      string contentType = null, Dictionary<string, string> headers = null,
      IAuthorizer authorizer = null, int? timeout = null, int? rangeFrom = null, int? rangeTo = null,
      string acceptHeader = null, CancellationToken cancellationToken = default) {
      HttpWebResponse response = null;
      contentType = contentType == null ? "application/json;charset=\"utf-8\"" : contentType;
      acceptHeader = acceptHeader == null ? "application/json" : acceptHeader;
      HttpWebRequest request = CreateApiRequest(uri, method, contentType, acceptHeader, headers, timeout);
      if (rangeFrom.HasValue && rangeTo.HasValue)
        request.AddRange(rangeFrom.Value, rangeTo.Value);
      if (authorizer != null)
        authorizer.Authorize(request);
      try {
        if (requestBody != null) {
          if (requestBody is MemoryStream || requestBody is MultipartFormDataStream)
            requestBody.Position = 0;
          request.KeepAlive = false;
          request.ContentLength = requestBody.Length;
          using Stream requestStream = await request.GetRequestStreamAsync().ConfigureAwait(false);
          await requestBody.CopyToAsync(requestStream).ConfigureAwait(false);
        }
        else
          request.ContentLength = 0;

        response = (HttpWebResponse)await request.GetResponseAsync().ConfigureAwait(false);
        return response;
      }
      catch (WebException ex) {
        string message = "Error accessing web service.";
        if (!string.IsNullOrEmpty(ex.Message))
          message = ex.Message;

        // Content-Type branches follow the same order and rules as ProcessWebException.
        if (ex.Response != null) {
          response = (HttpWebResponse)ex.Response;
          using var errorStream = response.GetResponseStream();
          if (response.ContentType != null && response.ContentType.Contains("json")) {
            string responseBody = await ReadResponseStringAsync(response, cancellationToken).ConfigureAwait(false);
            JContainer error = SafeParseJson<JContainer>(responseBody, false, body => {
              using var jsonReader = new JsonTextReader(new StringReader(body));
              jsonReader.FloatParseHandling = FloatParseHandling;
              jsonReader.DateParseHandling = DateParseHandling.None;
              if (jsonReader.Read()) {
                if (jsonReader.TokenType == JsonToken.StartObject)
                  return JObject.Load(jsonReader);
                if (jsonReader.TokenType == JsonToken.StartArray)
                  return JArray.Load(jsonReader);
              }
              return null;
            });
            if (error == null && !string.IsNullOrEmpty(responseBody?.Trim()))
              message = responseBody.Trim();
            throw new JsonRestServiceException(message, ex, response.StatusCode, error);
          }

          if (response.StatusCode != HttpStatusCode.NotFound && response.ContentType != null &&
              response.ContentType.Contains("html")) {
            string error = await ReadResponseStringAsync(response, cancellationToken).ConfigureAwait(false);
            if (!string.IsNullOrEmpty(error))
              message = error;
            throw new JsonRestServiceException(message, ex, response.StatusCode, null);
          }

          if (response.ContentType != null && response.ContentType.Contains("xml")) {
            XDocument error = ReadXml(response, true);
            throw new XmlRestServiceException(message, ex, response.StatusCode, error);
          }

          if (response.ContentType != null && response.ContentType.Contains("text/plain")) {
            string error = await ReadResponseStringAsync(response, cancellationToken).ConfigureAwait(false);
            if (!string.IsNullOrEmpty(error)) {
              JContainer errorObj = (JContainer)SafeParseJson(error, false, JObject.Parse) ??
                                    SafeParseJson(error, false, JArray.Parse);
              if (errorObj != null)
                throw new JsonRestServiceException(message, ex, response.StatusCode, errorObj);
              message = error;
            }

            throw new JsonRestServiceException(message, ex, response.StatusCode, null);
          }

          throw new JsonRestServiceException(message, ex, response.StatusCode, null);
        }

        throw new JsonRestServiceException(message, ex);
      }
    }

    /// <summary>
    /// Async form of ReadJObjectOrArray: the body is read with the token, then the first token
    /// chooses the container type.
    /// </summary>
    public async Task<JContainer> ReadJObjectOrArrayAsync(HttpWebResponse response, bool throwError = true,
      CancellationToken cancellationToken = default) {
      return await SafeParseJsonAsync<JContainer>(response, throwError, responseBody => {
          using var jsonReader = new JsonTextReader(new StringReader(responseBody));
          jsonReader.FloatParseHandling = FloatParseHandling;
          jsonReader.DateParseHandling = DateParseHandling.None;
          if (jsonReader.Read()) {
            if (jsonReader.TokenType == JsonToken.StartObject)
              return JObject.Load(jsonReader);
            if (jsonReader.TokenType == JsonToken.StartArray)
              return JArray.Load(jsonReader);
          }

          return null;
        }, cancellationToken: cancellationToken)
        .ConfigureAwait(false);
    }

    /// <summary>
    /// Unlike ReadJObject, the body is not trimmed and no status object is built, so with
    /// throwError off an unparseable body gives null.
    /// </summary>
    public async Task<JObject> ReadJObjectAsync(HttpWebResponse response, bool throwError = true,
      CancellationToken cancellationToken = default) {
      var result = await SafeParseJsonAsync(response, throwError, JObject.Parse,
        cancellationToken).ConfigureAwait(false);
      return result;
    }

    public async Task<JArray> ReadJArrayAsync(HttpWebResponse response, bool throwError = true,
      CancellationToken cancellationToken = default) {
      return await SafeParseJsonAsync(response, throwError, JArray.Parse, cancellationToken).ConfigureAwait(false);
    }

    /// <summary>
    /// Only the body read is asynchronous and cancellable; parsing runs synchronously through the
    /// string overload.
    /// </summary>
    private async Task<T> SafeParseJsonAsync<T>(HttpWebResponse response, bool throwError, Func<string, T> parse,
      CancellationToken cancellationToken = default)
      where T : JContainer {
      string responseBody = await ReadResponseStringAsync(response, cancellationToken).ConfigureAwait(false);
      return SafeParseJson(responseBody, throwError, parse);
    }
  }

  /// <summary>
  /// Error holds the parsed JSON error body when one could be read, and is null otherwise or when
  /// the message-only constructors are used.
  /// </summary>
  public sealed class JsonRestServiceException : RestServiceException {
    public JsonRestServiceException(string message) : base(message) {
    }

    public JsonRestServiceException(string message, Exception inner) : base(message, inner) {
    }

    public JsonRestServiceException(string message, Exception inner, HttpStatusCode statusCode, JContainer error) : base(
      message, inner, statusCode) {
      Error = error;
    }

    public JContainer Error { get; set; }
  }

  /// <summary>
  /// Pairs an open request with the stream the caller writes to; Stream may be a GZipStream over
  /// the request stream, so closing Stream rather than the inner stream is what completes the body.
  /// </summary>
  public sealed class RequestStream {
    public readonly HttpWebRequest Request;
    public readonly Stream Stream;

    public RequestStream(HttpWebRequest request, Stream stream) {
      Request = request;
      Stream = stream;
    }
  }
}
