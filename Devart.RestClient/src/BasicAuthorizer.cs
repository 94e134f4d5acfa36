/*
 * Authorizes requests with HTTP Basic authentication: the user name and password, joined by a
 * colon and Base64-encoded as UTF-8, go in the Authorization header.
 */
using System;
using System.Net;
using System.Text;

namespace Devart.RestClient
{
  public class BasicAuthorizer : IAuthorizer
  {
    private readonly string credentials;

    public BasicAuthorizer(string user, string password)
    {
      credentials = Convert.ToBase64String(Encoding.UTF8.GetBytes(user + ":" + password));
    }

    public void Authorize(WebRequest webRequest)
    {
      webRequest.Headers[HttpRequestHeader.Authorization] = "Basic " + credentials;
    }
  }
}
