/*
 * Holds the MySQL provider's connection property keys and its validation messages as constants, so
 * validation and connection code share the same strings.
 */
namespace Devart.Obreza.ConnectionProviders.AdoNet.Database
{
	/// <summary>
	/// Connection property names and messages of the MySQL connection provider.
	/// </summary>
	internal static class Literals
	{
		public const string Server = "Server";
		public const string Port = "Port";
		public const string Username = "Username";
		public const string Password = "Password";
		public const string Database = "Database";
		public const string Unicode = "Unicode";
		public const string Convert_Tiny_To_Boolean = "Convert_Tiny_To_Boolean";
		public const string Protocol = "Protocol";
		public const string CommandTimeout = "CommandTimeout";
		public const string ConnectionTimeout = "ConnectionTimeout";
		public const string TrackingEnabled = "TrackingEnabled";
		public const string AuthenticationType = "AuthenticationType";
		/// <summary>
		/// These lower-case keys are separate constants from Port and Username above, and they stay
		/// distinct keys only under case-sensitive comparison.
		/// </summary>
		public const string hostname = "hostname";
		public const string port = "port";
		public const string username = "username";
		public const string ssh_password = "ssh_password";
		public const string key_path = "key_path";
		public const string PrivateKeyPassword = "PrivateKeyPassword";
		public const string CA_Cert = "CA_Cert";
		public const string Client_Cert = "Client_Cert";
		public const string SSLPrivateKey = "SSLPrivateKey";
		public const string TLC = "TLC";
		/// <summary>
		/// A format string whose {0} takes a path, so "key.pem" gives "[File: key.pem]".
		/// </summary>
		public const string PathValueMask = "[File: {0}]";

		/// <summary>
		/// The messages below are plain text with no format placeholders.
		/// </summary>
		public const string ServerValueIsMissing = "Server value is missing.";
		public const string UserNameIsMissing = "User name is missing.";
		public const string UnsupportedProtocolType = "Unsupported protocol type.";
		public const string UnknownAuthenticationType = "Unknown authentication type.";
		public const string SSHHostNameValueIsMissing = "SSH host name value is missing.";
		public const string IncorrectSSHPortNumber = "Incorrect SSH port number.";
		public const string UsernameNameIsMissingProvideSSHUsername = "User name is missing. Provide the SSH user name.";
		public const string YouHaventProvidedPathToPrivateKey = "You haven't provided the path to the private key.";
	}
}
