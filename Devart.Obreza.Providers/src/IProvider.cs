using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace Devart.Obreza.Providers
{
	/// <summary>
	/// A data provider: runs an action by name with its options and input, and gives its result as an
	/// object stream; or moves a file's bytes out of (GetStream) or into (SetStream) the data source.
	/// </summary>
	public interface IProvider
	{
		Task<IObjectReader> Execute(string name, Dictionary<string, object> properties, IObjectReader reader, CancellationToken cancelToken, ProviderActionBehaviour actionBehaviour, bool disposeProvider);

		Task<Stream> GetStream(string name, Dictionary<string, object> properties, CancellationToken cancelToken, bool disposeProvider);

		Task<IObjectReader> SetStream(Stream stream, string name, Dictionary<string, object> properties, CancellationToken cancelToken = default(CancellationToken), bool disposeProvider = true);
	}
}
