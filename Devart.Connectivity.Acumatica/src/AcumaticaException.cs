/*
 * Defines a sealed exception, constructible only within its assembly, for Acumatica failures, with
 * a settable error code alongside the standard message and cause.
 */
using System;
using System.Reflection;
using System.Runtime.Serialization;

namespace Devart.Connectivity.Acumatica
{
  /// <summary>
  /// Represents the exception that is thrown when a Acumatica error occurs during interaction with an Acumatica application.
  /// </summary>
  [Serializable]
  [Obfuscation]
  public sealed class AcumaticaException : Exception
  {
    /// <summary>
    /// Keeps the underlying failure as InnerException so callers can inspect the original cause.
    /// </summary>
    internal AcumaticaException(string message, Exception innerException) : base(message, innerException)
    {
    }

    internal AcumaticaException(string message) : base(message)
    {
    }

    /// <summary>
    /// Called by serialization to rebuild the exception from stored data.
    /// </summary>
    internal AcumaticaException(SerializationInfo si, StreamingContext context) : base(si, context)
    {
    }

    /// <summary>
    /// Returns exception error code.
    /// </summary>
    public string ErrorCode { get; set; }
  }
}
