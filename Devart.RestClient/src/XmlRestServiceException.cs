/*
 * Exception for failed XML service calls that can carry the HTTP status and the parsed XML error
 * body.
 */
using System;
using System.Net;
using System.Xml.Linq;

namespace Devart.RestClient
{
  public sealed class XmlRestServiceException : RestServiceException
  {
    public XmlRestServiceException(string message) 
      : base(message) 
    {
    }

    public XmlRestServiceException(string message, Exception inner) 
      : base(message, inner) 
    {
    }

    public XmlRestServiceException(string message, Exception inner, HttpStatusCode statusCode, XDocument error) :
      base(message, inner, statusCode)
    {
      Error = error;
    }

    /// <summary>
    /// Null when no XML error body was available.
    /// </summary>
    public XDocument Error { get; set; }
  }
}
