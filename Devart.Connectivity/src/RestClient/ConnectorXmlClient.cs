using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;
using Devart.RestClient;
using Newtonsoft.Json.Linq;

namespace Devart.Connectivity.RestClient
{
    /// <summary>
    /// Represents the base REST API client for connectors with XML serialization support.
    /// </summary>
    public abstract class ConnectorXmlClient<TOptions> : ConnectorClient<TOptions> where TOptions : BaseConnectorOptions
    {
        /// <summary>
        /// Creates a new instance of the <see cref="ConnectorXmlClient{TOptions}"/> class.
        /// </summary>
        /// <param name="options">A <typeparamref name="TOptions"/> instance that specifies connection options.</param>
        public ConnectorXmlClient(TOptions options) : base(options)
        {
        }

        /// <summary>
        /// Returns the client to work with a REST API client.
        /// </summary>
        protected XmlRestClient RestClient { get; private set; }

        /// <summary>
        /// Sets the <see cref="RestClient"/> property.
        /// </summary>
        protected override void InternalLogin()
        {
            base.InternalLogin();
            RestClient = new XmlRestClient(GetWebProxy())
            {
                UserAgent = Options.UserAgent
            };
        }

        /// <summary>
        /// Sends a request to the target REST service.
        /// </summary>
        /// <param name="url">Target URL.</param>
        /// <param name="method">A string that represents the requested HTTP method.</param>
        /// <param name="query">A <see cref="Query"/> instance that specifies a SQL query and command properties.</param>
        /// <param name="headers">If != <b>null</b> a <see cref="Dictionary{TKey,TValue}"/> that specifies request headers and their values.</param>
        /// <param name="requestBody">If != <b>null</b> a <see cref="Stream"/> object.</param>
        /// <param name="contentType">If != <b>null</b> a string that specifies the value of the Content-Type HTTP header.</param>
        /// <returns>An <see cref="XDocument"/> object.</returns>
        public virtual XDocument FailoverExecute(string url, string method, Query query, Dictionary<string, string> headers = null, Stream requestBody = null, string contentType = null)
            => InvokeApiCall(() => RestClient.SendRequest(url, method, requestBody, headers, contentType, authorizer, CommandTimeout));

        public override void Dispose()
        {
            RestClient = null;
            base.Dispose();
        }

        protected override Exception WrapException(Exception ex)
        {
            if (ex is JsonRestServiceException)
            {
                JsonRestServiceException requestException = (JsonRestServiceException)ex;
 
                string message = "";
                if (requestException.Error != null)
                {
                    JArray tokenArray = new JArray();
                    if (requestException.Error is JArray)
                        tokenArray = (JArray)requestException.Error;
                    else if (requestException.Error["errors"] is JArray)
                        tokenArray = (JArray)requestException.Error["errors"];
                    else if (requestException.Error["Errors"] is JArray)
                        tokenArray = (JArray)requestException.Error["Errors"];
                    else
                        tokenArray.Add(requestException.Error);

                    foreach (JToken token in tokenArray)
                    {
                        var t = token is JObject ? token["error"] : token;
                        if (t == null)
                            t = token["Error"];
                        if (t == null)
                            t = token["message"];
                        if (t == null)
                            t = token["Message"];
                        if (t == null)
                            t = token["title"];
                        if (t == null)
                            t = token["Title"];
                        if (t != null)
                        {
                            if (t.Type == JTokenType.String)
                                message += (string)t;
                            else if (t.Type == JTokenType.Object && t["message"] != null)
                                message += (string)t["message"];
                            else if (t.Type == JTokenType.Object && t["Message"] != null)
                                message += (string)t["Message"];
                            else
                                message += t.ToString();
                        }
                    }
                }
            
                if (string.IsNullOrEmpty(message))
                    message = requestException.Error != null ? requestException.Error.ToString() : requestException.Message;

                Exception innerException = null;
                if (requestException.InnerException != null)
                    if (requestException.InnerException.Message != "The remote server returned an error: (500) Internal Server Error.")
                        innerException = requestException.InnerException;

                return new Exception(message, innerException);
            }
        
            return base.WrapException(ex);
        }

        protected override async Task InternalLoginAsync(CancellationToken cancellationToken = default)
        {
            await base.InternalLoginAsync(cancellationToken).ConfigureAwait(false);
            RestClient = new XmlRestClient(GetWebProxy())
            {
                UserAgent = Options.UserAgent
            };
        }

        public virtual async Task<XDocument> FailoverExecuteAsync(string url, string method, Query query, Dictionary<string, string> headers = null, Stream requestBody = null, string contentType = null, CancellationToken cancellationToken = default)
            => await InvokeApiCallAsync<XDocument>(async (ct) =>
                   await RestClient.SendRequestAsync(url, method, requestBody, headers, contentType, authorizer, CommandTimeout, ct).ConfigureAwait(false)
               , cancellationToken).ConfigureAwait(false);
    }
}
