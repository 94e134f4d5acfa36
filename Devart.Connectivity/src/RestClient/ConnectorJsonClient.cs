/*
 * Connector client base that sends REST requests and reads JSON object or array replies through a
 * JsonRestClient, turning service errors into readable exceptions. Both login paths first run the
 * base login and then build the client with the connector's proxy and user agent, so RestClient
 * stays null until one of them has run. FailoverExecute and its async twin run each request inside
 * the base InvokeApiCall wrappers. WrapException overrides the base hook and builds its message
 * from the JSON error body via GetExceptionMessage.
 */
using Devart.RestClient;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Threading;
using System.Threading.Tasks;

namespace Devart.Connectivity.RestClient
{
  public abstract class ConnectorJsonClient<TOptions> : ConnectorClient<TOptions> where TOptions : BaseConnectorOptions
  {
    public ConnectorJsonClient(TOptions options)
      : base(options: options)
    {
    }

    protected JsonRestClient RestClient { get; set; }

    protected override void InternalLogin()
    {
      base.InternalLogin();
      this.RestClient = new JsonRestClient(proxy: this.GetWebProxy());
      this.RestClient.UserAgent = this.Options.UserAgent;
    }

    public override void Dispose()
    {
      // The client reference is dropped before the base dispose, so any request made after this
      // would find RestClient null.
      this.RestClient = (JsonRestClient) null;
      base.Dispose();
    }

    public virtual JToken FailoverExecute(
      string url,
      string method,
      Query query,
      Dictionary<string, string> headers = null,
      Stream requestBody = null,
      string contentType = null)
    {
      return this.InvokeApiCall<JToken>(() =>
      {
        // The using block disposes the response only after its body has been read into a JToken.
        using (HttpWebResponse response = this.RestClient.SendRequestBase(url, method, requestBody, contentType, headers, authorizer, new int?(this.CommandTimeout)))
          return this.RestClient.ReadJObjectOrArray(response, true);
      });
    }

    protected override Exception WrapException(Exception ex)
    {
      if (ex is JsonRestServiceException)
      {
        Exception innerException = (Exception) null;
        // The generic 500 transport message is dropped as the inner exception; any other inner
        // exception is kept, and the message text comes from the JSON error.
        if (ex.InnerException != null && ex.InnerException.Message != "The remote server returned an error: (500) Internal Server Error.")
          innerException = ex.InnerException;
        string exceptionMessage = this.GetExceptionMessage((JsonRestServiceException) ex);
        return new Exception(exceptionMessage, innerException);
      }
      // Errors from other sources keep their message and are nested as the inner exception.
      return new Exception(ex.Message, ex);
    }

    protected virtual string GetExceptionMessage(JsonRestServiceException ex)
    {
      string str = "";
      if (ex.Error != null)
      {
        // The error becomes a list: a top-level array is copied; otherwise an errors or Errors
        // array property is used; otherwise the single error becomes the only item.
        JArray errors = new JArray();
        if (ex.Error is JArray)
          errors = new JArray((JArray) ex.Error);
        else if (ex.Error[(object) "errors"] is JArray)
          errors = (JArray) ex.Error[(object) "errors"];
        else if (ex.Error[(object) "Errors"] is JArray)
          errors = (JArray) ex.Error[(object) "Errors"];
        else
          errors.Add((JToken) ex.Error);
        foreach (JToken errorItem in errors)
        {
          // Non-object items are used as they are; for objects, keys are tried in this fixed order
          // and the first one present wins.
          JToken errorValue = errorItem is JObject ? errorItem[(object) "error"] : errorItem;
          if (errorValue == null)
            errorValue = errorItem[(object) "Error"];
          if (errorValue == null)
            errorValue = errorItem[(object) "message"];
          if (errorValue == null)
            errorValue = errorItem[(object) "Message"];
          if (errorValue == null)
            errorValue = errorItem[(object) "statusmessage"];
          if (errorValue == null)
            errorValue = errorItem[(object) "title"];
          if (errorValue == null)
            errorValue = errorItem[(object) "Title"];
          if (errorValue == null)
            errorValue = errorItem[(object) "Exception"];
          if (errorValue != null)
          {
            // Texts are joined with no separator; for example
            // {"errors":[{"message":"A"},{"title":"B"}]} gives AB.
            if (errorValue.Type == JTokenType.String)
              str += (string) errorValue;
            else if (errorValue.Type == JTokenType.Object && errorValue[(object) "message"] != null)
              str += (string) errorValue[(object) "message"];
            else if (errorValue.Type == JTokenType.Object && errorValue[(object) "Message"] != null)
              str += (string) errorValue[(object) "Message"];
            else
              str += errorValue.ToString();
          }
        }
      }
      // When nothing was extracted, the raw JSON text of the error is used, or the exception
      // message if there is no error body.
      if (string.IsNullOrEmpty(str))
        str = ex.Error == null ? ex.Message : ex.Error.ToString();
      return str;
    }

    protected override async Task InternalLoginAsync(CancellationToken cancellationToken = default (CancellationToken))
    {
      await base.InternalLoginAsync(cancellationToken).ConfigureAwait(false);
      this.RestClient = new JsonRestClient(proxy: this.GetWebProxy());
      this.RestClient.UserAgent = this.Options.UserAgent;
    }

    public virtual async Task<JToken> FailoverExecuteAsync(
      string url,
      string method,
      Query query,
      Dictionary<string, string> headers = null,
      Stream requestBody = null,
      string contentType = null,
      CancellationToken cancellationToken = default (CancellationToken))
    {
      return await this.InvokeApiCallAsync<JToken>(async ct =>
      {
        // The token that InvokeApiCallAsync passes in, not the caller's, drives both the send and
        // the read.
        using (HttpWebResponse response = await this.RestClient.SendRequestBaseAsync(url, method, requestBody, contentType, headers, authorizer, new int?(this.CommandTimeout), cancellationToken: ct).ConfigureAwait(false))
          return await this.RestClient.ReadJObjectOrArrayAsync(response, true, ct).ConfigureAwait(false);
      }, cancellationToken).ConfigureAwait(false);
    }
  }
}
