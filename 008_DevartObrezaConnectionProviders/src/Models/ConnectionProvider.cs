using System.Collections.Generic;

namespace Devart.Obreza.ConnectionProviders.Models
{
	/// <summary>
	/// The base of the connection providers.
	/// </summary>
	public abstract class ConnectionProvider : IConnectionProvider
	{
		protected ConnectionProvider()
		{
		}

		public abstract void TestConnection(PropertiesDto connection, Dictionary<string, string> parameters);

		public abstract IEnumerable<ObjectDto> GetObjects(PropertiesDto connection, Dictionary<string, string> parameters);

		public abstract ObjectDto GetObject(PropertiesDto connection, string name, Dictionary<string, string> parameters);
	}
}
