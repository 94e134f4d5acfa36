/*
 * Holds the Oracle provider's validation messages as constants, covering the server, SID or
 * service name, user, and the SSH authentication type, host, port, user and private key file.
 */
namespace Devart.Obreza.ConnectionProviders.AdoNet.Database
{
	/// <summary>
	/// Messages of the Oracle connection provider.
	/// </summary>
	internal static class ProviderResources
	{
		public const string ServerRequired = "Server must be specified.";
		public const string EitherSidorServiceNameMustBeSpecified = "Either SID or Service Name must be specified.";
		public const string OracleUserNameRequired = "User name must be specified.";
		public const string InvalidSSHAuthenticationTypeError = "SSH authentication type is not valid.";
		public const string SSHHostRequired = "SSH host must be specified.";
		public const string InvalidSSHPortError = "SSH port is not valid.";
		public const string SSHUserRequired = "SSH user must be specified.";
		public const string SSHPrivateKeyFileRequired = "SSH private key file must be specified.";
	}
}
