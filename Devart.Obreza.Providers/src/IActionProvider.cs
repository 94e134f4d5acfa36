using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Devart.Obreza.Providers
{
	/// <summary>
	/// A provider that runs actions given by name with their options.
	/// </summary>
	public interface IActionProvider
	{
		Task<IObjectReader> Execute(string name, Dictionary<string, object> options, IObjectReader parameters, CancellationToken cancellationToken, ProviderActionBehaviour actionBehaviour, bool disposeProvider);
	}
}
