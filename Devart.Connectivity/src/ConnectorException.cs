using System.Data.Common;
using System.Reflection;
using System.Runtime.Serialization;
namespace Devart.Connectivity {
  /// <summary>
  /// Represents information about warnings caught from server.
  /// </summary>
  [Obfuscation]
  [System.SerializableAttribute]
  public abstract class ConnectorException : DbException {
    public ConnectorException(string message, System.Exception innerException) : base(message, innerException) {
    }
    public ConnectorException(SerializationInfo si, StreamingContext context) : base(si, context) {
    }
    /// <summary>
    /// Gets a bool value that indicates whether the connection needs to be closed.
    /// </summary>
    public bool IsFatal { get; protected set; }
  }
}
