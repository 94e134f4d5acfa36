using System;
using System.Collections.Generic;

namespace Devart.Obreza.Providers
{
	/// <summary>
	/// Creates providers by their type name.
	/// </summary>
	public interface IProvidersManager
	{
		IProvider Create(string type, Dictionary<string, object> parameters);

		Type GetProviderType(string type, Dictionary<string, object> parameters);

		string[] GetRegisteredTypes();
	}
}
