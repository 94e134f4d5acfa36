/*
 * Adds a service's credentials (headers, cookies) to a request before its body is written.
 */
using System.Net;

namespace Devart.RestClient
{
  public interface IAuthorizer
  {
    void Authorize(WebRequest webRequest);
  }
}
