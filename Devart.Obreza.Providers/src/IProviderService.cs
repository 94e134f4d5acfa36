using System.Collections.Generic;

namespace Devart.Obreza.Providers
{
	/// <summary>
	/// Creates the providers of one type.
	/// </summary>
	public interface IProviderService
	{
		string Type { get; }

		IProvider Create(Dictionary<string, object> parameters);

		System.Type GetProviderType(Dictionary<string, object> parameters);
	}
}
