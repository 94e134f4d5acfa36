using System.Threading;
using System.Threading.Tasks;

namespace Devart.Obreza.Providers
{
	/// <summary>
	/// Steps through the objects of an array stream, one object reader at a time.
	/// </summary>
	public interface IArrayReader
	{
		IObjectReader Current { get; }

		Task<bool> MoveNext(CancellationToken cancellationToken = default(CancellationToken));
	}
}
