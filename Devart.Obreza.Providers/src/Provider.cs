using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace Devart.Obreza.Providers
{
	/// <summary>
	/// The base of the data providers. A provider lists its actions with <see cref="ProviderActionAttribute"/>;
	/// <see cref="Execute(string, Dictionary{string, object}, IObjectReader, CancellationToken, ProviderActionBehaviour, bool)"/>
	/// finds the action by name, fills its options, and runs it through <see cref="ExecuteAction"/>.
	/// </summary>
	public abstract class Provider : IProvider, IDisposable
	{
		protected Provider()
		{
		}

		public virtual Task<IObjectReader> Execute(string name, Dictionary<string, object> options, IObjectReader parameters, CancellationToken cancellationToken = default(CancellationToken), ProviderActionBehaviour actionBehaviour = ProviderActionBehaviour.None, bool disposeProvider = true)
		{
			return Execute(ProviderConfigurationFactory.CreateAction(GetType(), name, options), parameters, cancellationToken, actionBehaviour, disposeProvider);
		}

		public virtual Task<IObjectReader> Execute(IActionBase action, IObjectReader parameters, CancellationToken cancellationToken = default(CancellationToken), ProviderActionBehaviour actionBehaviour = ProviderActionBehaviour.None, bool disposeProvider = true)
		{
			if (action == null)
				throw new ArgumentNullException(nameof(action));
			return ExecuteAction(action, parameters, cancellationToken, actionBehaviour, disposeProvider);
		}

		/// <summary>
		/// Runs an action found on this provider; a provider overrides it for the actions it runs.
		/// </summary>
		protected virtual Task<IObjectReader> ExecuteAction(IActionBase action, IObjectReader parameters, CancellationToken cancellationToken, ProviderActionBehaviour actionBehaviour, bool disposeProvider)
		{
			throw new NotSupportedException("This provider does not support the action \"" + action.GetType().Name + "\" (for " + GetType().Name + " provider)");
		}

		/// <summary>
		/// The action of this provider named <paramref name="name"/>, with its options filled from <paramref name="options"/>.
		/// </summary>
		protected IActionBase GetProviderAction(string name, Dictionary<string, object> options = null)
		{
			return ProviderConfigurationFactory.CreateAction(GetType(), name, options);
		}

		public virtual Task<Stream> GetStream(string name, Dictionary<string, object> properties, CancellationToken cancelToken, bool disposeProvider)
		{
			throw new NotSupportedException("This provider does not read files (for " + GetType().Name + " provider)");
		}

		public virtual Task<IObjectReader> SetStream(Stream stream, string name, Dictionary<string, object> properties, CancellationToken cancelToken = default(CancellationToken), bool disposeProvider = true)
		{
			throw new NotSupportedException("This provider does not write files (for " + GetType().Name + " provider)");
		}

		public virtual void Dispose()
		{
		}
	}
}
