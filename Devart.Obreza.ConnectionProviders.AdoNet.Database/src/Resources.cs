namespace Devart.Obreza.ConnectionProviders.AdoNet.Database
{
	/// <summary>
	/// Messages of the SQL Server connection provider.
	/// </summary>
	internal static class Resources
	{
		public const string SqlServerMissedParameter = "Either User ID or Port must be specified.";
		public const string SqlServerCatalog = "Server must be specified.";
	}
}
