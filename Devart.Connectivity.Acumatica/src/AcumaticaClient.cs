/*
 * Connects to a REST service through an OAuth2 refresh-token grant and sends entity calls under an
 * endpoint-specific base URL. Login checks the options and normalizes the base URL. It then takes
 * a cached token from the token manager service if one is there, and otherwise exchanges the
 * refresh token at identity/connect/token and stores the result back. The fields baseUrl,
 * currentRefreshToken, sessionId and tokenVersion, plus the inherited authorizer, carry state
 * between login, refresh, requests and logout, so login must run before any call that uses them.
 * Each synchronous member has an async twin with the same steps, and server errors become
 * AcumaticaException with a message built by GetErrorMessage.
 */
using Devart.RestClient;
using Devart.Connectivity.RestClient;
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Devart.Connectivity.Acumatica
{
  public class AcumaticaClient : ConnectorJsonClient<AcumaticaConnectorOptions>
  {
    /// <summary>
    /// Stamps each outgoing request with the bearer access token and the stored cookies. Every
    /// cookie is added for path "/" on the request's own host, so the same Authorizer works
    /// whatever host the base URL names.
    /// </summary>
    private class Authorizer : IAuthorizer
    {
      private const string AuthorizationHeader = "Authorization";
      private readonly string accessToken;
      private readonly Dictionary<string, string> cookies;

      public Authorizer(string accessToken, Dictionary<string, string> cookies)
      {
        // The access token is required. A null cookie dictionary passes this check, but an empty
        // dictionary is rejected.
        if (string.IsNullOrEmpty(accessToken))
          throw new ArgumentException("AccessToken cannot be null or empty.");
        if (cookies != null && !cookies.Any())
          throw new ArgumentException("Cookies cannot be null or empty.");

        this.accessToken = accessToken;
        this.cookies = cookies;
      }

      public void Authorize(WebRequest webRequest)
      {
        webRequest.Headers.Add(AuthorizationHeader, "Bearer " + accessToken);
        HttpWebRequest httpWebRequest = (HttpWebRequest) webRequest;
        // A new container replaces any the request already had, so only the stored cookies
        // (including the session id) go out with it.
        httpWebRequest.CookieContainer = new CookieContainer();
        foreach (KeyValuePair<string, string> pair in cookies)
          httpWebRequest.CookieContainer.Add(new Cookie(pair.Key, pair.Value, "/", httpWebRequest.RequestUri.Host));
      }
    }

    /// <summary>
    /// Holds one token exchange result; this is also the JSON shape written to and read from the
    /// token manager service.
    /// </summary>
    private class TokenData
    {
      public string AccessToken { get; set; }
      public string RefreshToken { get; set; }

      /// <summary>
      /// Maps cookie name to value as returned by the token endpoint; it is also where the session
      /// id cookie is kept or restored.
      /// </summary>
      public Dictionary<string, string> Cookies { get; } = new Dictionary<string, string>();
    }

    /// <summary>
    /// The server session cookie is carried across token refreshes so later requests stay in the
    /// same session.
    /// </summary>
    private const string SessionIdCookie = "ASP.NET_SessionId";

    private string baseUrl;
    /// <summary>
    /// The refresh token from the latest exchange, which the server may rotate; it takes precedence
    /// over the configured one until logout or a failed refresh clears it.
    /// </summary>
    private string currentRefreshToken;
    /// <summary>
    /// The token manager's version of the cached token; it is passed to GetToken and updated after
    /// each SetToken.
    /// </summary>
    private long? tokenVersion;
    /// <summary>
    /// The last known session id, reused when a token response carries no session cookie.
    /// </summary>
    private string sessionId;
    private string entityBaseUrl;
    private string EntityBaseUrl
    {
      get
      {
        if (string.IsNullOrEmpty(entityBaseUrl))
        {
          if (string.IsNullOrEmpty(Options.EndpointName))
            throw new AcumaticaException("EndpointName is not specified.");
          if (string.IsNullOrEmpty(Options.EndpointVersion))
            throw new AcumaticaException("EndpointVersion is not specified.");
          entityBaseUrl = baseUrl + "entity/" + Options.EndpointName + "/" + Options.EndpointVersion + "/";
        }
        return entityBaseUrl;
      }
    }

    public AcumaticaClient(AcumaticaConnectorOptions options) : base(options)
    {
    }

    /// <summary>
    /// Every check runs before any network call, so bad options fail fast with an
    /// AcumaticaException and leave the state as it was.
    /// </summary>
    protected override void InternalLogin()
    {
      if (Options.AuthenticationOptions == null)
        throw new AcumaticaException("AuthenticationOptions can not be null.");
      if (string.IsNullOrEmpty(Options.BaseUrl))
        throw new AcumaticaException("BaseUrl is not specified.");

      var authenticationOptions = (AcumaticaAuthenticationOptions) Options.AuthenticationOptions;
      if (string.IsNullOrEmpty(authenticationOptions.ClientId))
        throw new AcumaticaException("ClientId is not specified.");
      if (string.IsNullOrEmpty(authenticationOptions.ClientSecret))
        throw new AcumaticaException("ClientSecret is not specified.");
      if (string.IsNullOrEmpty(authenticationOptions.RefreshToken))
        throw new AcumaticaException("RefreshToken is not specified.");


      baseUrl = Options.BaseUrl.Trim();
      if (!baseUrl.EndsWith("/"))
        baseUrl = baseUrl + "/";
      if (!baseUrl.StartsWith("https://", StringComparison.InvariantCultureIgnoreCase) &&
        !baseUrl.StartsWith("http://", StringComparison.InvariantCultureIgnoreCase))
        baseUrl = "https://" + baseUrl;

      // A new cookie-enabled client is created on every login, which replaces the previous one.
      RestClient = new JsonRestClient(GetWebProxy(), useCookies: true)
        { UserAgent = Options.UserAgent };

      // A refresh token rotated during an earlier session is kept; the configured one is used only
      // when none is held.
      if (string.IsNullOrEmpty(currentRefreshToken))
        currentRefreshToken = authenticationOptions.RefreshToken;

      // The value "skip_authorizer" as the refresh token bypasses the token lookup and exchange,
      // and no new authorizer is built.
      if (currentRefreshToken != "skip_authorizer")
      {
        TokenData tokenData = null;
        if (TokenManagerService != null)
        {
          // The stored token string has escaped quotes, and the Replace undoes the escaping that
          // SetToken calls apply below. The session id and refresh token found in the cached data
          // take over the in-memory values.
          var tokenInfo = TokenManagerService.GetToken(tokenVersion);
          if (tokenInfo != null)
          {
            tokenVersion = tokenInfo.Version;
            if (!string.IsNullOrEmpty(tokenInfo.Token))
            {
              tokenData = JsonConvert.DeserializeObject<TokenData>(tokenInfo.Token.Replace("\\\"", "\""));
              if (tokenData.Cookies != null)
                tokenData.Cookies.TryGetValue(SessionIdCookie, out sessionId);
              if (!string.IsNullOrEmpty(tokenData?.RefreshToken))
                currentRefreshToken = tokenData.RefreshToken;
            }
          }
        }

        // A token exchange happens only when there was no cached token, or the cached one had no
        // access token.
        if (string.IsNullOrEmpty(tokenData?.AccessToken))
        {
          try
          {
            tokenData = ExchangeAccessToken(currentRefreshToken ?? authenticationOptions.RefreshToken, authenticationOptions);
            // A session cookie in the fresh response wins. Without one, the known session id is
            // put back into the cookies. With neither, login fails.
            if (tokenData.Cookies.ContainsKey(SessionIdCookie))
            {
              sessionId = tokenData.Cookies[SessionIdCookie];
            }
            else if (sessionId != null)
            {
              tokenData.Cookies[SessionIdCookie] = sessionId;
            }
            else
            {
              throw new AcumaticaException("SessionId cookie not found.");
            }

            currentRefreshToken = tokenData.RefreshToken;
          }
          finally
          {
            // The finally block always writes back to the token manager. If the exchange itself
            // threw, tokenData is null and null is stored. If only the session check threw, the
            // new tokens are still stored.
            if (TokenManagerService != null)
            {
              string serializedData = (tokenData != null) ? JsonConvert.SerializeObject(tokenData).Replace("\"", "\\\"") : null;
              var tokenInfo = TokenManagerService.SetToken(serializedData);
              if (tokenInfo != null)
                tokenVersion = tokenInfo.Version;
            }
          }
        }
        // The authorizer is built from either the cached or the freshly exchanged data, and later
        // calls send it with each request.
        authorizer = new Authorizer(tokenData.AccessToken, tokenData.Cookies);
      }
    }

    /// <summary>
    /// Forces a new token exchange. Any failure is swallowed and resets the authorizer, refresh
    /// token, session id and version, so later calls go out without an authorizer until the next
    /// login.
    /// </summary>
    private void RefreshToken()
    {
      TokenData tokenData = null;
      try
      {
        var authOptions = (AcumaticaAuthenticationOptions) Options.AuthenticationOptions;
        // Falls back to the configured refresh token when a previous failure or a logout has
        // cleared the current one.
        tokenData = ExchangeAccessToken(currentRefreshToken ?? authOptions.RefreshToken, authOptions);
        if (tokenData.Cookies.ContainsKey(SessionIdCookie))
        {
          sessionId = tokenData.Cookies[SessionIdCookie];
        }
        else if (sessionId != null)
        {
          tokenData.Cookies[SessionIdCookie] = sessionId;
        }
        else
        {
          throw new AcumaticaException("SessionId cookie not found.");
        }
        currentRefreshToken = tokenData.RefreshToken;
        
        authorizer = new Authorizer(tokenData.AccessToken, tokenData.Cookies);
      }
      catch
      {
        authorizer = null;
        currentRefreshToken = null;
        sessionId = null;
        tokenVersion = null;
      }
      finally
      {
        if (TokenManagerService != null)
        {
          string serializedData = (tokenData != null) ? JsonConvert.SerializeObject(tokenData).Replace("\"", "\\\"") : null;
          var tokenInfo = TokenManagerService.SetToken(serializedData);
          if (tokenInfo != null)
            tokenVersion = tokenInfo.Version;
        }
      }
    }

    private TokenData ExchangeAccessToken(string refreshToken, AcumaticaAuthenticationOptions authenticationOptions)
    {
      // Builds a form-urlencoded refresh_token grant, escaping each value so that characters such
      // as & or = in the secret cannot break the body.
      StringBuilder body = new StringBuilder(200);
      body.Append("client_id=").Append(ShimUtils.EscapeDataString(authenticationOptions.ClientId));
      body.Append("&client_secret=").Append(ShimUtils.EscapeDataString(authenticationOptions.ClientSecret));
      body.Append("&grant_type=").Append(ShimUtils.EscapeDataString("refresh_token"));
      body.Append("&refresh_token=").Append(ShimUtils.EscapeDataString(refreshToken));

      return ExecuteRefreshToken(body.ToString());
    }

    /// <summary>
    /// Posts a prepared form body to the token endpoint and turns the JSON reply into TokenData.
    /// Both the token exchange and the authorization-code grant use it.
    /// </summary>
    private TokenData ExecuteRefreshToken(string body)
    {
      try
      {
        using (Stream strData = CreateDataStream(body))
        using (var response = RestClient.SendRequestBase(baseUrl + "identity/connect/token", "POST", strData,
                "application/x-www-form-urlencoded;charset=utf-8", null, authorizer, ConnectionTimeout))
        {
          // The second argument tells ReadJObject whether the status was anything other than 200
          // OK.
          JObject resultObject = RestClient.ReadJObject(response, response.StatusCode != HttpStatusCode.OK);

          var accessToken = (string) resultObject["access_token"];
          var refreshToken = (string) resultObject["refresh_token"];

          // A reply that lacks either token is an error even with a 200 status. GetErrorMessage is
          // used to add whatever detail the body holds to the message.
          if (string.IsNullOrEmpty(accessToken) || string.IsNullOrEmpty(refreshToken))
          {
            string message = "Could not obtain Access and Refresh Tokens for the OAuth2 authentication";
            string errorMsg = GetErrorMessage(resultObject, out var errorCode);
            message += string.IsNullOrEmpty(errorMsg) ? "." : $": {errorMsg}";
            throw new JsonRestServiceException(message);
          }

          TokenData result = new TokenData
          {
            AccessToken = accessToken,
            RefreshToken = refreshToken
          };
          if (response.Cookies != null)
          {
            // Every response cookie is copied by name. Dictionary.Add throws if two cookies share
            // a name.
            foreach (Cookie cookie in response.Cookies)
              result.Cookies.Add(cookie.Name, cookie.Value);
          }

          return result;
        }
      }
      catch (JsonRestServiceException ex)
      {
        // When a JSON error body is present, the exception is rethrown with the body's "message"
        // field, or its "error" field if there is no message. Otherwise the original exception is
        // rethrown unchanged.
        if (ex.Error != null)
        {
          string error = ex.Error["error"]?.ToString();
          string errorMsg = ex.Error["message"]?.ToString() ?? error;
          throw new JsonRestServiceException("Error while retrieving an access token occurred. Error: " + errorMsg, ex);
        }

        throw;
      }
    }

    /// <summary>
    /// Callers pass paths relative to the entity endpoint, such as "swagger.json". Calls outside
    /// the entity tree go to base.FailoverExecute directly to avoid this prefix.
    /// </summary>
    public override JToken FailoverExecute(string url, string method, Query query,
      Dictionary<string, string> headers = null, Stream requestBody = null,
      string contentType = null)
    {
      return base.FailoverExecute(EntityBaseUrl + url, method, query, headers, requestBody, contentType);
    }

    /// <summary>
    /// Refreshes the token first; a failed refresh is swallowed, and the request then goes without
    /// an authorizer. The endpoint list is read from baseUrl + "entity", outside any single
    /// endpoint version.
    /// </summary>
    public JToken GetEndpoints()
    {
      RefreshToken();
      return base.FailoverExecute(baseUrl + "entity", "GET", null, null, null, "application/json;charset=\"utf-8\"");
    }


    /// <summary>
    /// Runs the authorization_code grant and returns only the new refresh token. The authorizer and
    /// session state are left unchanged. It relies on baseUrl and RestClient, which InternalLogin
    /// sets up.
    /// </summary>
    public string GetRefreshToken(string code, string redirectUri)
    {
      var authOptions = (AcumaticaAuthenticationOptions)Options.AuthenticationOptions;

      StringBuilder body = new StringBuilder(200);
      // The code is appended as given; only the client id, secret and redirect URI are escaped
      // here.
      body.Append("code=").Append(code);
      body.Append("&grant_type=authorization_code");
      body.Append("&client_id=").Append(ShimUtils.EscapeDataString(authOptions.ClientId));
      body.Append("&client_secret=").Append(ShimUtils.EscapeDataString(authOptions.ClientSecret));
      body.Append("&redirect_uri=").Append(ShimUtils.EscapeDataString(redirectUri));

      var result = ExecuteRefreshToken(body.ToString());
      return result.RefreshToken;
    }

    public JToken DescribeObjects()
    {
      // Reads the endpoint's swagger.json, which describes the entities available under
      // EntityBaseUrl.
      return FailoverExecute("swagger.json", "GET", null, null, null, "application/json;charset=\"utf-8\"");
    }

    public override void Ping()
    {
      // Asks for at most one record with a single field, so the check stays cheap while still
      // testing authentication and the endpoint path.
      FailoverExecute("AttributeDefinition?$top=1&$select=AttributeID", "GET", null, null, null, null);
    }

    /// <summary>
    /// The server-side logout is best effort and its errors are ignored. The base logout then runs,
    /// and the token state is cleared so the next login starts from the configured refresh token.
    /// </summary>
    protected override void InternalLogout()
    {
      try
      {
        base.FailoverExecute(baseUrl + "entity/auth/logout", "POST", null, null, null, null);
      }
      catch
      {
      }

      base.InternalLogout();

      currentRefreshToken = null;
      sessionId = null;
      tokenVersion = null;
    }

    public byte[] DownloadFile(string fileId)
      => InvokeApiCall(() =>
      {
        using (var response = RestClient.SendRequestBase(EntityBaseUrl + "files/" + fileId,
                 "GET", null, null, null, authorizer))
        {
          Stream stream = response.GetResponseStream();
          // Gzip bodies are decompressed by hand, since the code does not assume the client does
          // it.
          if ("gzip".Equals(response.ContentEncoding, StringComparison.OrdinalIgnoreCase))
            stream = new GZipStream(stream, CompressionMode.Decompress);

          using (stream)
          using (MemoryStream buffer = new MemoryStream())
          {
            stream.CopyTo(buffer);
            buffer.Position = 0;
            return buffer.ToArray();
          }
        }
      });

    /// <summary>
    /// Walks the chain of inner exceptions. A 401 found at any depth, on a WebException response or
    /// a RestServiceException, marks the whole exception as unauthorized.
    /// </summary>
    protected override bool IsUnauthorizedException(Exception ex)
    {
      if (ex == null)
        return false;

      if (ex is WebException webEx && webEx.Response is HttpWebResponse httpWebResponse
          && httpWebResponse.StatusCode == HttpStatusCode.Unauthorized)
        return true;

      if (ex is RestServiceException restEx && restEx.StatusCode == HttpStatusCode.Unauthorized)
        return true;

      return IsUnauthorizedException(ex.InnerException);
    }

    protected override bool IsRetriableException(Exception ex)
    {
      // A message ending in the HTTP 429 text is also treated as retriable.
      return base.IsRetriableException(ex) || ex.Message.EndsWith("(429) Too Many Requests.");
    }

    protected override Exception WrapException(Exception ex)
    {
      // A JSON error body becomes a parsed message, with its exception type as ErrorCode. Without
      // a body, the inner exception is dropped when it is only the generic 500 message, so only
      // that generic text is hidden.
      var restEx = ex as JsonRestServiceException;
      if (restEx != null)
      {
        if (restEx.Error != null)
        {
          string errorCode;
          return new AcumaticaException(GetErrorMessage(restEx.Error, out errorCode)) { ErrorCode = errorCode };
        }
        else
        {
          Exception inner = null;
          if (restEx.InnerException != null && restEx.InnerException.Message != "The remote server returned an error: (500) Internal Server Error.")
            inner = restEx.InnerException;

          return new AcumaticaException(restEx.Message, inner);
        }
      }
      return new AcumaticaException(ex.Message, ex);
    }

    /// <summary>
    /// Builds one readable message from a server error body. Example:
    /// {"exceptionMessage":"A.","innerException":{"exceptionMessage":"B","exceptionType":"T"}}
    /// gives "ApiError: A. B" with exceptionType "T". If nothing is found, the raw JSON is returned
    /// instead.
    /// </summary>
    public string GetErrorMessage(JContainer responseError, out string exceptionType)
    {
      JToken innerErrorDetail;
      string result = (string)responseError["exceptionMessage"];
      exceptionType = null;
      if (!string.IsNullOrEmpty(result) && responseError["innerException"] != null)
      {
        JToken innerError = responseError;
        string inner;

        // The nested innerException chain is followed for as long as each level has a non-empty
        // message. Each message is added after a single period, and exceptionType ends up as the
        // deepest one reached.
        while ((innerErrorDetail = innerError["innerException"]) != null &&
               (inner = (string)innerErrorDetail["exceptionMessage"]) != null && !string.IsNullOrEmpty(inner))
        {
          innerError = innerErrorDetail;
          result = $"{result.TrimEnd('.')}. {inner}";
          exceptionType = (string)innerErrorDetail["exceptionType"];
        }
      }
      else
      {
        // When there is no chain, the message is taken from exceptionMessage, then messageDetail,
        // then message, whichever is first non-empty.
        if (string.IsNullOrEmpty(result))
          result = (string)responseError["messageDetail"];

        if (string.IsNullOrEmpty(result))
          result = (string) responseError["message"];

        // The first validation entry under modelState[""] is added in compact JSON form, for
        // example "Bad request. \"Field is required\"".
        if (!string.IsNullOrEmpty(result) && (innerErrorDetail = responseError["modelState"]?[""]?.FirstOrDefault()) != null)
          result = $"{result.TrimEnd('.')}. {innerErrorDetail.ToString(Formatting.None)}";

        // In this branch, the exception type comes only from the top-level object.
        if (!string.IsNullOrEmpty(result) && exceptionType == null)
          exceptionType = (string) responseError["exceptionType"];

        if (string.IsNullOrEmpty(result))
        {
          result = (string)responseError["error"];
          // For an aggregate error, every nested "error" property whose text differs from the
          // top-level one is appended. Example: the top text "X raised at least one error", plus a
          // nested error "Y" under the path "details[0]", gives "X raised at least one error.
          // Path: details[0]. Y".
          if (result != null && result.Contains("raised at least one error"))
          {
            string outer = result;
            foreach (JProperty node in responseError.Descendants().OfType<JProperty>())
            {
              string innerErr;
              if (node.Name == "error" && (innerErr = (string)node.Value) != null && innerErr != outer)
              {
                JToken parent = node.Parent;
                if (parent != null && !string.IsNullOrEmpty(parent.Parent.Path))
                  innerErr = "Path: " + parent.Path + ". " + innerErr;
                result = $"{result.TrimEnd('.')}. {innerErr}";
              }
            }
          }
        }
      }
      // The "ApiError: " prefix marks text that was parsed from the body, as opposed to the raw
      // JSON fallback.
      return !string.IsNullOrEmpty(result) ? "ApiError: " + result : responseError.ToString();
    }

#region Async Methods

    /// <summary>
    /// Same steps and state changes as InternalLogin, with the token manager calls and the token
    /// exchange awaited.
    /// </summary>
    protected override async Task InternalLoginAsync(CancellationToken cancellationToken = default)
    {
      if (Options.AuthenticationOptions == null)
        throw new AcumaticaException("AuthenticationOptions can not be null.");
      if (string.IsNullOrEmpty(Options.BaseUrl))
        throw new AcumaticaException("BaseUrl is not specified.");

      var authenticationOptions = (AcumaticaAuthenticationOptions)Options.AuthenticationOptions;
      if (string.IsNullOrEmpty(authenticationOptions.ClientId))
        throw new AcumaticaException("ClientId is not specified.");
      if (string.IsNullOrEmpty(authenticationOptions.ClientSecret))
        throw new AcumaticaException("ClientSecret is not specified.");
      if (string.IsNullOrEmpty(authenticationOptions.RefreshToken))
        throw new AcumaticaException("RefreshToken is not specified.");


      baseUrl = Options.BaseUrl.Trim();
      if (!baseUrl.EndsWith("/"))
        baseUrl = baseUrl + "/";
      if (!baseUrl.StartsWith("https://", StringComparison.InvariantCultureIgnoreCase) &&
        !baseUrl.StartsWith("http://", StringComparison.InvariantCultureIgnoreCase))
        baseUrl = "https://" + baseUrl;

      RestClient = new JsonRestClient(GetWebProxy(), useCookies: true)
      { UserAgent = Options.UserAgent };

      if (string.IsNullOrEmpty(currentRefreshToken))
        currentRefreshToken = authenticationOptions.RefreshToken;

      if (currentRefreshToken != "skip_authorizer")
      {
        TokenData tokenData = null;
        if (TokenManagerService != null)
        {
          var tokenInfo = await TokenManagerService.GetTokenAsync(tokenVersion).ConfigureAwait(false);
          if (tokenInfo != null)
          {
            tokenVersion = tokenInfo.Version;
            if (!string.IsNullOrEmpty(tokenInfo.Token))
            {
              tokenData = JsonConvert.DeserializeObject<TokenData>(tokenInfo.Token.Replace("\\\"", "\""));
              if (tokenData.Cookies != null)
                tokenData.Cookies.TryGetValue(SessionIdCookie, out sessionId);
              if (!string.IsNullOrEmpty(tokenData?.RefreshToken))
                currentRefreshToken = tokenData.RefreshToken;
            }
          }
        }

        if (string.IsNullOrEmpty(tokenData?.AccessToken))
        {
          try
          {
            tokenData = await ExchangeAccessTokenAsync(currentRefreshToken ?? authenticationOptions.RefreshToken,
              authenticationOptions, cancellationToken).ConfigureAwait(false);
            if (tokenData.Cookies.ContainsKey(SessionIdCookie))
            {
              sessionId = tokenData.Cookies[SessionIdCookie];
            }
            else if (sessionId != null)
            {
              tokenData.Cookies[SessionIdCookie] = sessionId;
            }
            else
            {
              throw new AcumaticaException("SessionId cookie not found.");
            }

            currentRefreshToken = tokenData.RefreshToken;
          }
          finally
          {
            if (TokenManagerService != null)
            {
              string serializedData = (tokenData != null) ? JsonConvert.SerializeObject(tokenData).Replace("\"", "\\\"") : null;
              var tokenInfo = await TokenManagerService.SetTokenAsync(serializedData).ConfigureAwait(false);
              if (tokenInfo != null)
                tokenVersion = tokenInfo.Version;
            }
          }
        }
        authorizer = new Authorizer(tokenData.AccessToken, tokenData.Cookies);
      }
    }

    /// <summary>
    /// Async counterpart of RefreshToken: failures are swallowed in the same way and reset the same
    /// state, and the token manager is always updated.
    /// </summary>
    private async Task RefreshTokenAsync(CancellationToken cancellationToken = default)
    {
      TokenData tokenData = null;
      try
      {
        var authOptions = (AcumaticaAuthenticationOptions)Options.AuthenticationOptions;
        tokenData = await ExchangeAccessTokenAsync(currentRefreshToken ?? authOptions.RefreshToken, authOptions,
          cancellationToken).ConfigureAwait(false);
        if (tokenData.Cookies.ContainsKey(SessionIdCookie))
        {
          sessionId = tokenData.Cookies[SessionIdCookie];
        }
        else if (sessionId != null)
        {
          tokenData.Cookies[SessionIdCookie] = sessionId;
        }
        else
        {
          throw new AcumaticaException("SessionId cookie not found.");
        }

        currentRefreshToken = tokenData.RefreshToken;

        authorizer = new Authorizer(tokenData.AccessToken, tokenData.Cookies);
      }
      catch
      {
        authorizer = null;
        currentRefreshToken = null;
        sessionId = null;
        tokenVersion = null;
      }
      finally
      {
        if (TokenManagerService != null)
        {
          string serializedData = (tokenData != null) ? JsonConvert.SerializeObject(tokenData).Replace("\"", "\\\"") : null;
          var tokenInfo = await TokenManagerService.SetTokenAsync(serializedData).ConfigureAwait(false);
          if (tokenInfo != null)
            tokenVersion = tokenInfo.Version;
        }
      }
    }

    /// <summary>
    /// Async counterpart of ExchangeAccessToken, with the same escaped refresh_token form body.
    /// </summary>
    private async Task<TokenData> ExchangeAccessTokenAsync(
      string refreshToken, AcumaticaAuthenticationOptions authenticationOptions, CancellationToken cancellationToken = default)
    {
      var body = new StringBuilder(200);
      body.Append("client_id=").Append(ShimUtils.EscapeDataString(authenticationOptions.ClientId));
      body.Append("&client_secret=").Append(ShimUtils.EscapeDataString(authenticationOptions.ClientSecret));
      body.Append("&grant_type=").Append(ShimUtils.EscapeDataString("refresh_token"));
      body.Append("&refresh_token=").Append(ShimUtils.EscapeDataString(refreshToken));

      return await ExecuteRefreshTokenAsync(body.ToString(), cancellationToken).ConfigureAwait(false);
    }

    /// <summary>
    /// Async counterpart of ExecuteRefreshToken. The cancellation token is passed on to both the
    /// send and the read.
    /// </summary>
    private async Task<TokenData> ExecuteRefreshTokenAsync(string body, CancellationToken cancellationToken = default)
    {
      try
      {
        using (Stream strData = CreateDataStream(body))
        using (var response = await RestClient.SendRequestBaseAsync(baseUrl + "identity/connect/token", "POST", strData,
                 "application/x-www-form-urlencoded;charset=utf-8", null, authorizer, ConnectionTimeout, null, null, null,
                 cancellationToken).ConfigureAwait(false))
        {
          JObject resultObject = await RestClient.ReadJObjectAsync(response, response.StatusCode != HttpStatusCode.OK,
            cancellationToken).ConfigureAwait(false);

          var accessToken = (string)resultObject["access_token"];
          var refreshToken = (string)resultObject["refresh_token"];
          if (string.IsNullOrEmpty(accessToken) || string.IsNullOrEmpty(refreshToken))
          {
            string message = "Could not obtain Access and Refresh Tokens for the OAuth2 authentication";
            string errorMsg = GetErrorMessage(resultObject, out var errorCode);
            message += string.IsNullOrEmpty(errorMsg) ? "." : $": {errorMsg}";
            throw new JsonRestServiceException(message);
          }

          TokenData result = new TokenData
          {
            AccessToken = accessToken,
            RefreshToken = refreshToken
          };
          if (response.Cookies != null)
          {
            foreach (Cookie cookie in response.Cookies)
              result.Cookies.Add(cookie.Name, cookie.Value);
          }

          return result;
        }
      }
      catch (JsonRestServiceException ex)
      {
        if (ex.Error != null)
        {
          string error = ex.Error["error"]?.ToString();
          string errorMsg = ex.Error["message"]?.ToString() ?? error;
          throw new JsonRestServiceException("Error while retrieving an access token occurred. Error: " + errorMsg, ex);
        }

        throw;
      }
    }

    /// <summary>
    /// Adds the same EntityBaseUrl prefix as the synchronous FailoverExecute.
    /// </summary>
    public override Task<JToken> FailoverExecuteAsync(string url, string method, Query query,
      Dictionary<string, string> headers = null, Stream requestBody = null,
      string contentType = null, CancellationToken cancellationToken = default)
    {
      return base.FailoverExecuteAsync(EntityBaseUrl + url, method, query, headers, requestBody, contentType, 
        cancellationToken);
    }

    /// <summary>
    /// Awaits the refresh before listing the endpoints, as GetEndpoints does.
    /// </summary>
    public async Task<JToken> GetEndpointsAsync(CancellationToken cancellationToken = default)
    {
      await RefreshTokenAsync(cancellationToken).ConfigureAwait(false);
      return await base.FailoverExecuteAsync(baseUrl + "entity", "GET", null, null, null, 
        "application/json;charset=\"utf-8\"", cancellationToken);
    }

    /// <summary>
    /// Async authorization_code grant. Like GetRefreshToken, it returns only the refresh token and
    /// relies on state that login sets up.
    /// </summary>
    public async Task<string> GetRefreshTokenAsync(string code, string redirectUri, CancellationToken cancellationToken = default)
    {
      var authOptions = (AcumaticaAuthenticationOptions)Options.AuthenticationOptions;

      StringBuilder body = new StringBuilder(200);
      body.Append("code=").Append(code);
      body.Append("&grant_type=authorization_code");
      body.Append("&client_id=").Append(ShimUtils.EscapeDataString(authOptions.ClientId));
      body.Append("&client_secret=").Append(ShimUtils.EscapeDataString(authOptions.ClientSecret));
      body.Append("&redirect_uri=").Append(ShimUtils.EscapeDataString(redirectUri));

      var result = await ExecuteRefreshTokenAsync(body.ToString(), cancellationToken).ConfigureAwait(false);
      return result.RefreshToken;
    }

    /// <summary>
    /// Runs the same one-record probe as Ping.
    /// </summary>
    public override async Task PingAsync(CancellationToken cancellationToken = default)
    {
      await FailoverExecuteAsync("AttributeDefinition?$top=1&$select=AttributeID", "GET", null, null, null, null, 
        cancellationToken).ConfigureAwait(false);
    }

    /// <summary>
    /// Reads the file and decompresses gzip bodies the same way as DownloadFile. The copy into
    /// memory is synchronous.
    /// </summary>
    public async Task<byte[]> DownloadFileAsync(string fileId, CancellationToken cancellationToken = default)
    {
      return await InvokeApiCallAsync(async (_cancellationToken) =>
      {
        using (var response = await RestClient.SendRequestBaseAsync(EntityBaseUrl + "files/" + fileId,
                 "GET", null, null, null, authorizer, null, null, null, null, cancellationToken)
              .ConfigureAwait(false))
        {
          Stream stream = response.GetResponseStream();
          if ("gzip".Equals(response.ContentEncoding, StringComparison.OrdinalIgnoreCase))
            stream = new GZipStream(stream, CompressionMode.Decompress);

          using (stream)
          using (MemoryStream buffer = new MemoryStream())
          {
            stream.CopyTo(buffer);
            buffer.Position = 0;
            return buffer.ToArray();
          }
        }
      }, cancellationToken).ConfigureAwait(false);
    }

    /// <summary>
    /// Best-effort server logout, then the base logout, then the token state is cleared, mirroring
    /// InternalLogout.
    /// </summary>
    protected override async Task InternalLogoutAsync(CancellationToken cancellationToken = default)
    {
      try
      {
        await base.FailoverExecuteAsync(baseUrl + "entity/auth/logout", "POST", null, null, null, null, 
          cancellationToken).ConfigureAwait(false);
      }
      catch
      {
      }

      await base.InternalLogoutAsync(cancellationToken).ConfigureAwait(false);

      currentRefreshToken = null;
      sessionId = null;
      tokenVersion = null;
    }

#endregion
  }
}
