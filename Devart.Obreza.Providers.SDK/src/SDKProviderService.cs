/*
 * Creates SDK provider instances. At construction it collects DefaultSdkProvider plus every
 * non-abstract SDKProvider subclass exported by DLLs in the entry assembly's folder, keyed by
 * simple type name. Create chooses a type through the ProviderId parameter. It then builds the
 * provider with a Dictionary<string, object> constructor or, failing that, a parameterless one.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Devart.Obreza.ConnectionProviders.Models;

namespace Devart.Obreza.Providers.SDK
{
	public class SDKProviderService : IProviderService
	{
		private Dictionary<string, Type> providerTypes;

		public string Type => "sdk";

		public SDKProviderService()
		{
			// The folder is scanned once per service instance.
			providerTypes = GetLocalProviderLibraries();
		}

		public IProvider Create(Dictionary<string, object> parameters)
		{
			var providerType = GetProviderType(parameters);
			Provider provider = null;
			var constructor = providerType.GetConstructor(new[] { typeof(Dictionary<string, object>) });
			if (constructor != null)
			{
				provider = constructor.Invoke(new object[] { parameters }) as Provider;
			}
			else if (providerType.GetConstructor(System.Type.EmptyTypes) != null)
			{
				provider = Activator.CreateInstance(providerType) as Provider;
			}
			if (provider != null)
			{
				return provider;
			}
			// Reached when neither constructor exists or the created object is not a Provider.
			throw new NotImplementedException($"Default constructor for provider '{providerType.Name}' is not implemented.");
		}

		public Type GetProviderType(Dictionary<string, object> parameters)
		{
			if (!providerTypes.Any())
			{
				throw new Exception("No SDK providers registered.");
			}
			// The ProviderId key is matched case-insensitively, but the provider name itself is
			// matched case-sensitively below.
			var nullableParameters = parameters?.ToDictionary(x => x.Key, x => x.Value, StringComparer.OrdinalIgnoreCase);
			var alias = nullableParameters.GetOrDefault("ProviderId", (string)null);
			if (String.IsNullOrEmpty(alias))
			{
				// With no ProviderId, the first registered type is used.
				return providerTypes.First().Value;
			}
			if (!providerTypes.ContainsKey(alias))
			{
				throw new ArgumentOutOfRangeException($"Provider '{alias}' is not registered.");
			}
			return providerTypes[alias];
		}

		private Dictionary<string, Type> GetLocalProviderLibraries()
		{
			var result = new Dictionary<string, Type> { { typeof(DefaultSdkProvider).Name, typeof(DefaultSdkProvider) } };
			var directory = new DirectoryInfo(Path.GetDirectoryName(Assembly.GetEntryAssembly().Location));
			var files = directory.EnumerateFiles("*.dll", SearchOption.TopDirectoryOnly).ToArray();
			foreach (var file in files)
			{
				Type[] exportedTypes;
				try
				{
					// DLLs that are not .NET assemblies throw BadImageFormatException and are
					// skipped. Other load errors propagate out of the constructor.
					exportedTypes = Assembly.LoadFile(file.FullName).GetExportedTypes();
				}
				catch (BadImageFormatException)
				{
					continue;
				}
				var types = exportedTypes
					.Where(t => !t.IsAbstract && t.IsSubclassOf(typeof(SDKProvider)));
				foreach (var type in types)
				{
					// The first type with a given simple name wins. Same-named classes from other
					// namespaces or DLLs are dropped, and none can replace DefaultSdkProvider.
					if (!result.ContainsKey(type.Name)) result.Add(type.Name, type);
				}
			}
			return result;
		}
	}
}
