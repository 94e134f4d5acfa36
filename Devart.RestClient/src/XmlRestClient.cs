/*
 * Sends HTTP requests with XML Content-Type and Accept defaults and writes an optional body.
 * WebException failures become XmlRestServiceException or JsonRestServiceException, carrying the
 * status code and the parsed error body. SendRequestBase and its async twin build the request
 * through CreateApiRequest and apply a byte range and the authorizer. They then upload the body
 * before asking for the response. The XDocument wrappers dispose the response after ReadXml, but
 * callers of the base methods own the returned response and must dispose it.
 */
using System;
using System.IO;
using System.Net;
using System.Xml.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Threading;

namespace Devart.RestClient
{
  public class XmlRestClient : JsonRestClient
	{
    public XmlRestClient(IWebProxy proxy, bool ignoreCertificateNameMismatch = false, bool igonreCertificateUntrustedRoot = false, bool useCookies = false)
      : base(proxy, ignoreCertificateNameMismatch, igonreCertificateUntrustedRoot, useCookies)
    {
    }

    public XDocument SendRequest(string uri, string method, Stream requestBody, IAuthorizer authorizer = null, int? timeout = null)
    {
      using (HttpWebResponse response = SendRequestBase(uri, method, requestBody, null, null, authorizer, timeout))
        return ReadXml(response, true);
    }

    public XDocument SendRequest(string uri, string method, Stream requestBody, Dictionary<string, string> headers, string contentType = null, IAuthorizer authorizer = null, int? timeout = null)
    {
      using (HttpWebResponse response = SendRequestBase(uri, method, requestBody, contentType, headers, authorizer, timeout))
        return ReadXml(response, true);
    }

    public XDocument SendRequest(string uri, string method, IAuthorizer authorizer = null, int? timeout = null)
    {
      using (HttpWebResponse response = SendRequestBase(uri, method, null, null, null, authorizer, timeout))
        return ReadXml(response, true);
    }

		public override HttpWebResponse SendRequestBase(string uri, string method = "GET", Stream requestBody = null, string contentType = null, Dictionary<string, string> headers = null, 
			IAuthorizer authorizer = null, int? timeout = null, int? rangeFrom = null, int? rangeTo = null, string acceptHeader = null)
		{
      HttpWebResponse response = null;

      // Null or empty arguments fall back to XML defaults, so a caller must pass its own values to
      // send or accept JSON.
      contentType = string.IsNullOrEmpty(contentType) ? "application/xml;charset=\"utf-8\"" : contentType;
      acceptHeader = string.IsNullOrEmpty(acceptHeader) ? "application/xml" : acceptHeader;
			HttpWebRequest request = CreateApiRequest(uri, method, contentType, acceptHeader, headers, timeout);
      // A range is added only when both ends are given; a single bound is ignored.
      if (rangeFrom.HasValue && rangeTo.HasValue)
        request.AddRange(rangeFrom.Value, rangeTo.Value);

      // The authorizer runs before the body is written, because HttpWebRequest headers cannot be
      // changed once the request stream has been obtained.
      if (authorizer != null)
        authorizer.Authorize(request);
      try
      {
        if (requestBody != null)
        {
          // Only these two stream types are rewound, so a body sent before goes out whole again;
          // any other stream is copied from its current position.
          if (requestBody is MemoryStream || requestBody is MultipartFormDataStream)
            requestBody.Position = 0;      
          request.KeepAlive = false;
          // ContentLength comes from Length, so the body stream must support Length; for a
          // MultipartFormDataStream that is preamble plus file plus trailer.
          request.ContentLength = requestBody.Length;

          using (Stream requestStream = request.GetRequestStream())
            requestBody.CopyTo(requestStream);
        }
        // On success the open response goes to the caller, who must dispose it.
        response = (HttpWebResponse)request.GetResponse();        
				return response;
      }
      catch (WebException ex)
      {
				string message = "Error accessing web service.";
				// An empty exception message keeps the generic text and drops the status code and
				// body, even when a response exists.
				if (!string.IsNullOrEmpty(ex.Message))
				{
					message = ex.Message;
					if (ex.Response != null)
					{
						response = (HttpWebResponse)ex.Response;

            if (response.ContentType != null && response.ContentType.Contains("json"))
            {
              string responseString = ReadResponseString(response);
              // The parser looks only at the first token: an object or array is loaded with
              // date-like values kept as strings, and anything else yields null.
              JContainer parsedJson = this.SafeParseJson<JContainer>(responseString, false, (body) =>
              {
                using (JsonTextReader jtr = new JsonTextReader(new StringReader(body)))
                {
                  jtr.FloatParseHandling = FloatParseHandling;
                  jtr.DateParseHandling = DateParseHandling.None;
                  if (jtr.Read())
                  {
                    if (jtr.TokenType == JsonToken.StartObject)
                      return JObject.Load(jtr);
                    else
                      if (jtr.TokenType == JsonToken.StartArray)
                        return JArray.Load(jtr);
                  }
                  return null;
                }
              });

              // When no JSON was obtained but the body has text, the trimmed body replaces the
              // exception message, so the service's reason still reaches the caller.
              if (parsedJson == null && !string.IsNullOrEmpty(responseString?.Trim()))
                message = responseString.Trim();

              throw new JsonRestServiceException(message, ex, response.StatusCode, parsedJson);
            }
            else
              if (response.ContentType != null && response.ContentType.Contains("xml"))
              {
                XDocument error = ReadXml(response, true);
                throw new XmlRestServiceException(message, ex, response.StatusCode, error);
              }
              else
                if (response.ContentType != null && response.ContentType.Contains("html"))
                {
                  string error = ReadResponseString(response);
                  if (!string.IsNullOrEmpty(error))
                    message = error;
                  throw new XmlRestServiceException(message, ex, response.StatusCode, null);
                }
                else
                {
                  response.GetResponseStream().Close();
                  throw new XmlRestServiceException(message, ex, response.StatusCode, null);
                }
					}
					else
						throw new XmlRestServiceException(message, ex);
				}
				else
					throw new XmlRestServiceException(message, ex);
      }
		}

		/// <summary>
		/// Follows SendRequestBase, but the upload and response are asynchronous; the cancellation
		/// token is used only when reading an HTML error body.
		/// </summary>
		public override async Task<HttpWebResponse> SendRequestBaseAsync(string uri, string method = "GET", Stream requestBody = null, string contentType = null, Dictionary<string, string> headers = null, 
			IAuthorizer authorizer = null, int? timeout = null, int? rangeFrom = null, int? rangeTo = null, string acceptHeader = null, CancellationToken cancellationToken = default(CancellationToken))
		{
      HttpWebResponse response = null;

      contentType = string.IsNullOrEmpty(contentType) ? "application/xml;charset=\"utf-8\"" : contentType;
      acceptHeader = string.IsNullOrEmpty(acceptHeader) ? "application/xml" : acceptHeader;
			HttpWebRequest request = CreateApiRequest(uri, method, contentType, acceptHeader, headers, timeout);
			if (rangeFrom.HasValue && rangeTo.HasValue)
				request.AddRange(rangeFrom.Value, rangeTo.Value);

			if (authorizer != null)
				authorizer.Authorize(request);
      try
      {
        if (requestBody != null)
        {
          if (requestBody is MemoryStream || requestBody is MultipartFormDataStream)
            requestBody.Position = 0;
          request.KeepAlive = false;
          request.ContentLength = requestBody.Length;
          using (Stream requestStream = await request.GetRequestStreamAsync().ConfigureAwait(false))
            await requestBody.CopyToAsync(requestStream).ConfigureAwait(false);
        }
        response = (HttpWebResponse)(await request.GetResponseAsync().ConfigureAwait(false));
        return response;
      }
      catch (WebException ex)
      {
				string message = "Error accessing web service.";
				if (!string.IsNullOrEmpty(ex.Message))
				{
					message = ex.Message;
					if (ex.Response != null)
					{
						response = (HttpWebResponse)ex.Response;
						// There is no JSON branch on this path, so a JSON error body reaches the
						// final else and carries only the status code.
						if (response.ContentType != null && response.ContentType.Contains("xml"))
						{
							// The XML error body is read synchronously even here.
							XDocument error = ReadXml(response, true);
							throw new XmlRestServiceException(message, ex, response.StatusCode, error);
						}
						else
							if (response.ContentType != null && response.ContentType.Contains("html"))
							{
								string error = await ReadResponseStringAsync(response, cancellationToken).ConfigureAwait(false);
								if (!string.IsNullOrEmpty(error))
									message = error;
								throw new XmlRestServiceException(message, ex, response.StatusCode, null);
							}
							else
							{
								response.GetResponseStream().Close();
								throw new XmlRestServiceException(message, ex, response.StatusCode, null);
							}
					}
					else
						throw new XmlRestServiceException(message, ex);
				}
				else
					throw new XmlRestServiceException(message, ex);
      }
		}

		public async Task<XDocument> SendRequestAsync(string uri, string method, Stream requestBody, Dictionary<string, string> headers, string contentType = null, IAuthorizer authorizer = null, int? timeout = null,
      CancellationToken cancellationToken = default(CancellationToken))
		{
			// Passing nulls for range and Accept lets the XML defaults apply.
			using (HttpWebResponse response = await SendRequestBaseAsync(uri, method, requestBody, contentType, headers, authorizer, timeout, null, null, null, cancellationToken).ConfigureAwait(false))
				return ReadXml(response, true);
		}

    /// <summary>
    /// Returns true only for status 204; any other success, such as 200, gives false, and failures
    /// throw instead.
    /// </summary>
    public bool SendRequestNoContentResponse(string uri, string method, IAuthorizer authorizer = null)
    {
      using (HttpWebResponse response = SendRequestBase(uri, method, null, null, null,  authorizer))
        return response.StatusCode == HttpStatusCode.NoContent;
    }
	}
}
