namespace Devart.Obreza.ConnectionProviders.AdoNet.Database
{
	/// <summary>
	/// Connection property names of the SQL Server connection provider, as SqlServerConnectionProperties names them.
	/// </summary>
	internal static class EnumProperties
	{
		// Read into the login's user id; without it the connection uses integrated security.
		public const string Server = "UserId";
		public const string Port = "Port";
		public const string Password = "Password";
		public const string DatabaseServer = "DataSource";
		public const string Database = "Database";
		public const string Encrypt = "Encrypt";
		public const string TrustServerCertificate = "TrustServerCertificate";
		public const string ConnectionTimeout = "ConnectionTimeout";
		public const string CommandTimeout = "CommandTimeout";
		public const string TrackingEnvironment = "TrackingEnvironment";
		public const string provider_database = "provider_database";
		public const string provider_schema = "provider_schema";
	}
}
