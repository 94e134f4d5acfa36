/*
 * Base client that connectors extend with their own login, error checks and API calls. The
 * constructor copies timeouts, retry settings and the token server address from the options into
 * properties that can be changed later. Login builds a token manager from that address, then runs
 * InternalLogin through the retry loop, and on failure logs out and clears the manager. Every API
 * call is meant to go through InvokeApiCall or InvokeApiCallAsync. These retry transient failures
 * with growing, jittered delays, log in again once when a subclass reports the error as
 * unauthorized, and wrap anything else through WrapException.
 */
using Devart.RestClient;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace Devart.Connectivity.RestClient
{
  public abstract class ConnectorClient<TOptions> where TOptions : BaseConnectorOptions
  {
    /// <summary>
    /// allowRelogin is false while a relogin runs. Any other call that sees an unauthorized error
    /// in that window skips relogin and throws. The sync loop changes it only under synObj.
    /// </summary>
    private readonly object      synObj = new object();
    private bool                 allowRelogin = true;

    protected IAuthorizer        authorizer = null;

    public ConnectorClient(TOptions options)
    {
      Options              = options;
      FailoverRetries      = Options.FailoverRetries;
      ErrorFailoverMinDelay = Options.ErrorFailoverMinDelay;
      ConnectionTimeout    = Options.ConnectionTimeout;
      CommandTimeout       = Options.CommandTimeout;
      TokenServer          = Options.TokenServer;
    }

    public TOptions Options { get; private set; }
    public int ConnectionTimeout { get; set; }
    public int CommandTimeout { get; set; }
    public int FailoverRetries { get; set; }
    protected int ErrorFailoverMinDelay { get; set; }
    protected string TokenServer { get; set; }
    public ITokenManagerService TokenManagerService { get; set; }

    private readonly DefaultTokenValueConverter tokenValueConverter = new DefaultTokenValueConverter();
    protected virtual ITokenValueConverter TokenValueConverter { get { return tokenValueConverter; } }


    /// <summary>
    /// Returns null when no proxy host is set. Credentials are attached only when a proxy user is
    /// given.
    /// </summary>
    protected System.Net.IWebProxy GetWebProxy()
    {
      if (string.IsNullOrEmpty(Options.ProxyHost))
        return null;

      WebProxy proxy = new WebProxy(Options.ProxyHost, Options.ProxyPort);
      if (!String.IsNullOrEmpty(Options.ProxyUser))
      {
        proxy.UseDefaultCredentials = false;
        proxy.Credentials = new NetworkCredential(Options.ProxyUser, Options.ProxyPassword);
      }
      return proxy;
    }

    /// <summary>
    /// The login runs with authorizedCall false, so transient errors are retried but an
    /// unauthorized error is thrown at once instead of triggering a nested relogin. Any failure,
    /// including a bad TokenServer address, resets the authorizer and token manager before
    /// rethrowing.
    /// </summary>
    public void Login()
    {
      try
      {
        TokenManagerService = CreateTokenManager(TokenServer);
        InvokeApiCall<int>(false, delegate ()
        {
          InternalLogin();
          return 1;
        });
      }
      catch (Exception ex)
      {
        try
        {
          InternalLogout();
        }
        catch
        {
        }
        TokenManagerService = null;

        throw  WrapException(ex);
      }
    }

    public void Logout()
    {
      InternalLogout();
      TokenManagerService = null;
    }

    public virtual void Ping()
    {
    }

    /// <summary>
    /// Only drops references to the authorizer and token manager; nothing is closed here.
    /// </summary>
    public virtual void Dispose()
    {
      authorizer = null;
      TokenManagerService = null;
    }

    #region For Token
    private ITokenManagerService CreateTokenManager(string address)
    {
      if (string.IsNullOrEmpty(address))
        return null;
      else
        if (TokenValueConverter != null && address.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
        return new FileTokenManagerService(address.Substring("file://".Length), TokenValueConverter);
      else
        if (TokenValueConverter != null && address.StartsWith("reg://", StringComparison.OrdinalIgnoreCase))
        return new RegistryTokenManagerService(address.Substring("reg://".Length), TokenValueConverter);
      else
      {
        Uri uri = new Uri(address);
        if (uri.Scheme == "http" || uri.Scheme == "https")
          return new RestTokenManagerService(address);
        else
          return null;
      }
    }

    /// <summary>
    /// Stores a token as a single dictionary entry under "Key". FromDictionary returns null when
    /// that entry is absent.
    /// </summary>
    internal class DefaultTokenValueConverter : ITokenValueConverter
    {
      public string FromDictionary(Dictionary<string, string> list)
      {
        if (list.ContainsKey("Key"))
          return list["Key"];
        else
          return null;
      }

      public Dictionary<string, string> ToDictionary(string token)
      {
        Dictionary<string, string> result = new Dictionary<string, string>();
        result.Add("Key", token);
        return result;
      }
    }
    #endregion

    #region Auth/Connectors
    /// <summary>
    /// Only BasicAuthenticationOptions produce an authorizer. Other option types leave authorizer
    /// unchanged for overrides to handle.
    /// </summary>
    protected virtual void InternalLogin()
    {
      if (Options.AuthenticationOptions != null)
      {
        if (Options.AuthenticationOptions is BasicAuthenticationOptions)
          authorizer = new BasicAuthorizer(((BasicAuthenticationOptions)Options.AuthenticationOptions).User, ((BasicAuthenticationOptions)Options.AuthenticationOptions).Password);
      }
    }

    protected virtual void InternalLogout()
    {
      authorizer = null;
    }

    /// <summary>
    /// Walks the inner-exception chain. The first WebException that carries an HttpWebResponse
    /// decides the answer: true only for 502, 503 or 504. A WebException without a response decides
    /// by its Status, where the listed network failures are retriable. Other exceptions continue
    /// down the chain.
    /// </summary>
    protected virtual bool IsRetriableException(Exception ex)
    {
      for (Exception exception = ex; exception != null; exception = exception.InnerException)
      {
        if (exception is WebException webex)
        {
          if (webex.Response != null)
          {
            if (webex.Response is HttpWebResponse hwebresp)
            {
              switch ((int)hwebresp.StatusCode)
              {
                case 502:
                case 503:
                case 504:
                  return true;

                default:
                  return false;
              }
            }
          }
          else
          {
            switch (webex.Status)
            {
              case System.Net.WebExceptionStatus.NameResolutionFailure:
              case System.Net.WebExceptionStatus.ConnectFailure:
              case System.Net.WebExceptionStatus.SendFailure:
              case System.Net.WebExceptionStatus.PipelineFailure:
              case System.Net.WebExceptionStatus.RequestCanceled:
              case System.Net.WebExceptionStatus.ConnectionClosed:
              case System.Net.WebExceptionStatus.KeepAliveFailure:
              case System.Net.WebExceptionStatus.Timeout:
              case System.Net.WebExceptionStatus.UnknownError:
                return true;

              default:
                return false;
            }
          }
        }
        // An exception whose message is exactly this text also counts as retriable.
        if (exception.Message.Equals("The request was aborted: Could not create SSL/TLS secure channel."))
          return true;
      }
      return false;
    }

    /// <summary>
    /// A non-null result replaces ErrorFailoverMinDelay as the base delay for this retry. The base
    /// returns null.
    /// </summary>
    protected virtual int? GetRetriableDelay(Exception ex)
    {
      return null;
    }

    /// <summary>
    /// Returns false here, so relogin never happens until a subclass overrides this.
    /// </summary>
    protected virtual bool IsUnauthorizedException(Exception ex)
    {
      return false;
    }

    /// <summary>
    /// Keeps the original message and puts the original exception in InnerException.
    /// </summary>
    protected virtual Exception WrapException(Exception ex)
    {
      return new Exception(ex.Message, ex);
    }

    protected T InvokeApiCall<T>(Func<T> call)
    {
      return InvokeApiCall<T>(true, call);
    }

    /// <summary>
    /// Loops until the call succeeds or an exception is thrown. Unauthorized errors get at most one
    /// relogin per call, because authorizedCall is cleared before retrying. Retriable errors are
    /// retried up to FailoverRetries times. Everything else, including exhausted retries, goes
    /// through WrapException.
    /// </summary>
    private T InvokeApiCall<T>(bool authorizedCall, Func<T> call)
    {
      int maxDelay = 300000;
      int retries = 0;
      while (true)
      {
        try
        {
          var result = call.Invoke();
          return result;
        }
        catch (Exception ex)
        {
          if (this.IsUnauthorizedException(ex))
          {
            if (authorizedCall)
            {
              lock (synObj)
              {
                if (allowRelogin)
                {
                  allowRelogin = false;
                  // Clearing this makes a second unauthorized error on the retried call fall
                  // through to throw instead of looping.
                  authorizedCall = false;
                  try
                  {
                    InternalLogin();
                  }
                  finally
                  {
                    allowRelogin = true;
                  }
                  continue;
                }
              }
            }
          }
          else if (retries < FailoverRetries && this.IsRetriableException(ex))
          {
            int minDelay = ErrorFailoverMinDelay;
            int? exceptionDelay = GetRetriableDelay(ex);
            if (exceptionDelay != null)
                minDelay = (int)exceptionDelay;
            // Doubles the base delay per retry and adds jitter below min(minDelay, 1000). With
            // minDelay 500 and retries 2, the delay is 2000 plus 0–499 ms. It is then clamped
            // between minDelay and 300000 ms. minDelay must be positive, because 0 makes the
            // modulo divide by zero.
            int delay = (1 << retries) * minDelay + Math.Abs(Environment.TickCount % (minDelay < 1000 ? minDelay : 1000));

            if (delay > maxDelay)
              delay = maxDelay;
            if (delay < minDelay)
              delay = minDelay;

            System.Threading.Thread.Sleep(delay);
            retries++;
            continue;
          }
          throw WrapException(ex);
        }
      }
    }
    #endregion

    #region Data Stream methods for send Raw Json string

    /// <summary>
    /// Writes the string as UTF-8 bytes and rewinds to position 0 so a reader starts at the
    /// beginning. The caller owns and disposes the stream.
    /// </summary>
    public Stream CreateDataStream(string data)
    {
      Stream stream = new MemoryStream();
      Encoding encoding = Encoding.UTF8;
      byte[] bytes = encoding.GetBytes(data);
      stream.Write(bytes, 0, bytes.Length);
      stream.Position = 0;
      return stream;
    }
    #endregion

    #region Async

    /// <summary>
    /// Mirrors Login, using the async login and logout hooks and passing the token through.
    /// </summary>
    public async Task LoginAsync(CancellationToken cancellationToken = default(CancellationToken))
    {
      try
      {
        TokenManagerService = CreateTokenManager(TokenServer);
        await InvokeApiCallAsync<int>(false, async (ct) =>
        {
          await InternalLoginAsync(ct).ConfigureAwait(false);
          return 1;
        }, cancellationToken);
      }
      catch (Exception ex)
      {
        try
        {
          await InternalLogoutAsync(cancellationToken).ConfigureAwait(false);
        }
        catch
        {
        }
        TokenManagerService = null;

        throw WrapException(ex);
      }
    }

    public async Task LogoutAsync(CancellationToken cancellationToken = default(CancellationToken))
    {
      await InternalLogoutAsync(cancellationToken).ConfigureAwait(false);
      TokenManagerService = null;
    }

    public virtual Task PingAsync(CancellationToken cancellationToken = default(CancellationToken))
    {
      return Task.FromResult(true);
    }

    #region Auth/Connectors

    protected virtual Task InternalLoginAsync(CancellationToken cancellationToken = default(CancellationToken))
    {
      if (Options.AuthenticationOptions != null)
      {
        if (Options.AuthenticationOptions is BasicAuthenticationOptions)
          authorizer = new BasicAuthorizer(((BasicAuthenticationOptions)Options.AuthenticationOptions).User, ((BasicAuthenticationOptions)Options.AuthenticationOptions).Password);
      }
      return Task.FromResult(true);
    }

    protected virtual Task InternalLogoutAsync(CancellationToken cancellationToken = default(CancellationToken))
    {
      authorizer = null;
      return Task.FromResult(true);
    }

    protected async Task<T> InvokeApiCallAsync<T>(Func<CancellationToken, Task<T>> call, CancellationToken cancellationToken = default(CancellationToken))
    {
      return await InvokeApiCallAsync<T>(true, call, cancellationToken).ConfigureAwait(false);
    }

    /// <summary>
    /// Same rules as the sync loop, with the token passed to each call and to InternalLoginAsync.
    /// Here allowRelogin is checked and set under synObj, while the relogin itself runs outside it.
    /// </summary>
    private async Task<T> InvokeApiCallAsync<T>(bool authorizedCall, Func<CancellationToken, Task<T>> call, CancellationToken cancellationToken = default(CancellationToken))
    {
      int maxDelay = 300000;
      int retries = 0;
      while (true)
      {
        try
        {
          var result = await call.Invoke(cancellationToken).ConfigureAwait(false);
          return result;
        }
        catch (Exception ex)
        {
          if (this.IsUnauthorizedException(ex))
          {
            if (authorizedCall)
            {
              bool relogin = false;
              lock (synObj)
              {
                if (allowRelogin)
                {
                  allowRelogin = false;
                  relogin = true;
                }
              }
              if (relogin)
              {
                authorizedCall = false;
                try
                {
                  await InternalLoginAsync(cancellationToken).ConfigureAwait(false);
                }
                finally
                {
                  lock (synObj)
                  {
                    allowRelogin = true;
                  }
                }
                continue;
              }
            }
          }
          else if (retries < FailoverRetries && this.IsRetriableException(ex))
          {
            int minDelay = ErrorFailoverMinDelay;
            int? exceptionDelay = GetRetriableDelay(ex);
            if (exceptionDelay != null)
              minDelay = (int)exceptionDelay;
            int delay = (1 << retries) * minDelay + Math.Abs(Environment.TickCount % (minDelay < 1000 ? minDelay : 1000));

            if (delay > maxDelay)
              delay = maxDelay;
            if (delay < minDelay)
              delay = minDelay;

            await Task.Delay(delay, cancellationToken).ConfigureAwait(false);
            retries++;
            continue;
          }
          throw WrapException(ex);
        }
      }
    }
    #endregion

    #endregion
  }
}
