/*
 * Names the keys under which a PostgreSQL connection's settings are stored and read. They are
 * public constants so that code outside the assembly can use the same keys.
 */
namespace Devart.Obreza.ConnectionProviders.AdoNet.PgSqlAdoNet
{
	/// <summary>
	/// Connection property names of the PostgreSQL connection provider.
	/// </summary>
	public static class ConnectionProperties
	{
		public const string Host = "Host";
		public const string Port = "Port";
		public const string User = "User";
		public const string Password = "Password";
		public const string Database = "Database";
		public const string Schema = "Schema";
		public const string Unicode = "Unicode";
		public const string Timeout = "Timeout";
		public const string CommandTimeout = "CommandTimeout";
		public const string ConnectionType = "ConnectionType";
		/// <summary>
		/// Each constant's value equals its own name, so the key string matches the member name
		/// exactly.
		/// </summary>
		public const string SshAuthenticationType = "SshAuthenticationType";
		public const string SshHost = "SshHost";
		public const string SshPort = "SshPort";
		public const string SshUser = "SshUser";
		public const string SshPassword = "SshPassword";
		public const string SshPrivateKeyPath = "SshPrivateKeyPath";
		public const string SshPassphrase = "SshPassphrase";
		public const string SslMode = "SslMode";
		public const string SslCertificate = "SslCertificate";
		public const string SslClientCertificate = "SslClientCertificate";
		public const string SslPrivateKeyFile = "SslPrivateKeyFile";
		public const string SslMinimumTlsVersion = "SslMinimumTlsVersion";
		public const string EnableJobMetadataTracking = "EnableJobMetadataTracking";
	}
}
