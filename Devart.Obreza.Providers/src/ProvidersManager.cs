/*
 * Maps provider type names to factories and builds providers through them; a type must be
 * registered before Create or GetProviderType can find it.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Devart.Obreza.Providers
{
	/// <summary>
	/// Creates providers by type name from the factories registered for each type.
	/// </summary>
	public class ProvidersManager : IProvidersManager
	{
		/// <summary>
		/// Keys compare without case, so "Sql" and "SQL" name one factory.
		/// </summary>
		private readonly Dictionary<string, Func<Dictionary<string, object>, IProvider>> factories =
			new Dictionary<string, Func<Dictionary<string, object>, IProvider>>(StringComparer.OrdinalIgnoreCase);

		public ProvidersManager()
		{
		}

		public void Register(string type, Func<Dictionary<string, object>, IProvider> factory)
		{
			if (string.IsNullOrEmpty(type))
				throw new ArgumentNullException(nameof(type));
			// Registering a name again replaces its factory.
			factories[type] = factory ?? throw new ArgumentNullException(nameof(factory));
		}

		public void Register(IProviderService service)
		{
			Register(service.Type, service.Create);
		}

		public virtual IProvider Create(string type, Dictionary<string, object> parameters)
		{
			if (type == null || !factories.TryGetValue(type, out var factory))
				throw new NotSupportedException("Provider type \"" + type + "\" is not registered.");
			// A null parameters argument reaches the factory as an empty dictionary.
			return factory(parameters ?? new Dictionary<string, object>());
		}

		public virtual Type GetProviderType(string type, Dictionary<string, object> parameters)
		{
			// The type is read from a real instance, which is disposed right after when it is
			// IDisposable.
			var provider = Create(type, parameters);
			try
			{
				return provider.GetType();
			}
			finally
			{
				(provider as IDisposable)?.Dispose();
			}
		}

		public string[] GetRegisteredTypes()
		{
			return factories.Keys.ToArray();
		}
	}
}
