using System.Collections.Generic;

namespace Devart.Obreza.ConnectionProviders.Models
{
	/// <summary>
	/// Reaches a data source with the given connection properties: checks the connection and describes its objects.
	/// </summary>
	public interface IConnectionProvider
	{
		void TestConnection(PropertiesDto connection, Dictionary<string, string> parameters);

		IEnumerable<ObjectDto> GetObjects(PropertiesDto connection, Dictionary<string, string> parameters);

		ObjectDto GetObject(PropertiesDto connection, string name, Dictionary<string, string> parameters);
	}
}
