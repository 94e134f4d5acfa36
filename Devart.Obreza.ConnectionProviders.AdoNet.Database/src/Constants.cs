namespace Devart.Obreza.ConnectionProviders.AdoNet.Database
{
	internal static class Constants
	{
		/// <summary>
		/// The statement a connection check runs.
		/// </summary>
		public const string PingQuery = "SELECT 1";
	}
}
