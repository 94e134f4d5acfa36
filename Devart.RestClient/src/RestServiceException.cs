/*
 * Base of the exceptions for failed service calls; carries the HTTP status when a response came back.
 */
using System;
using System.Net;

namespace Devart.RestClient
{
  public abstract class RestServiceException : Exception
  {
    protected RestServiceException(string message)
      : base(message)
    {
    }

    protected RestServiceException(string message, Exception inner)
      : base(message, inner)
    {
    }

    protected RestServiceException(string message, Exception inner, HttpStatusCode statusCode)
      : base(message, inner)
    {
      StatusCode = statusCode;
    }

    /// <summary>
    /// 0 when no response was received.
    /// </summary>
    public HttpStatusCode StatusCode { get; private set; }
  }
}
