using System.Threading;
using System.Threading.Tasks;

namespace Devart.Obreza.Providers.AdoNet
{
	public abstract partial class AdoNetProvider
	{
		/// <summary>
		/// Runs an action on a pooled connection: ar.kr picks the call by the action's type. A connection an open result
		/// still reads from stays in the pool; the others are closed afterwards when disposeProvider is set.
		/// </summary>
		protected override Task<IObjectReader> ExecuteAction(IActionBase action, IObjectReader parameters, CancellationToken cancellationToken, ProviderActionBehaviour actionBehaviour, bool disposeProvider)
		{
			var call = new ar
			{
				lp = new aq { jm = this, jn = cancellationToken, jo = action, jp = parameters, jq = actionBehaviour, jr = disposeProvider },
				lo = new ObjectReaderProperties()
			};
			return InternalExecute(call.lo, call.kr, disposeProvider);
		}

		// The action call: the provider (jm), cancellation (jn), action (jo), input rows (jp), behaviour (jq) and whether
		// the provider is disposed afterwards (jr).
		private sealed class aq
		{
			public AdoNetProvider jm;
			public CancellationToken jn;
			public IActionBase jo;
			public IObjectReader jp;
			public ProviderActionBehaviour jq;
			public bool jr;
		}

		private sealed partial class ar
		{
			public aq lp;

			// The properties of the result.
			public ObjectReaderProperties lo;
		}
	}
}
