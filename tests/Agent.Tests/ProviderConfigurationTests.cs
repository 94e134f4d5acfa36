/*
 * Builds a provider manager with one configuration under oid db1 and two registered factories.
 * Each factory records the parameter dictionary it is given and returns null. The tests then check
 * what reached the factories, and which requests never did.
 */
using System;
using System.Collections.Generic;
using Devart.Obreza.Providers;
using Xunit;

namespace Agent.Tests
{
	// The agent's provider manager (ProviderFactory2, created by ProviderRegistry with the per-oid configurations of
	// providers.json) hands each provider the configuration of the oid it is asked for.
	public class ProviderConfigurationTests
	{
		/// <summary>
		/// The factories' null result is enough here, because the tests look only at the recorded
		/// dictionaries.
		/// </summary>
		private static ProviderFactory2 CreateManager(List<Dictionary<string, object>> created)
		{
			var configurations = new Dictionary<string, Dictionary<string, object>>
			{
				{ "db1", new Dictionary<string, object> { { "Database", "/tmp/one.db" }, { "CommandTimeout", 30 } } }
			};
			var manager = new ProviderFactory2(configurations);
			manager.Register("sqlite", p => { created.Add(p); return null; });
			manager.Register("metadata", p => { created.Add(p); return null; });
			return manager;
		}

		[Fact]
		public void OidConfigurationIsMergedIntoProviderParameters()
		{
			var created = new List<Dictionary<string, object>>();
			// The caller asks for CommandTimeout 5, but db1 configures 30 and the test expects 30,
			// so the oid's values override the caller's. Database comes from the configuration
			// alone.
			CreateManager(created).Create("sqlite", new Dictionary<string, object> { { "oid", "db1" }, { "CommandTimeout", 5 } });
			var parameters = Assert.Single(created);
			Assert.Equal("/tmp/one.db", parameters["Database"]);
			Assert.Equal(30, parameters["CommandTimeout"]);
		}

		[Fact]
		public void UnknownOrMissingOidIsRefusedExceptForMetadata()
		{
			var created = new List<Dictionary<string, object>>();
			var manager = CreateManager(created);
			// xUnit's Assert.Throws<Exception> requires exactly System.Exception, not a subclass,
			// and the message has to name the unknown oid.
			var unknown = Assert.Throws<Exception>(() => manager.Create("sqlite", new Dictionary<string, object> { { "oid", "db2" } }));
			Assert.Contains("db2", unknown.Message);
			Assert.Throws<Exception>(() => manager.Create("sqlite", new Dictionary<string, object>()));
			// Neither refused request, the unknown oid or the missing one, reached a factory.
			Assert.Empty(created);
			// The metadata provider is created even though no oid is given.
			manager.Create("metadata", new Dictionary<string, object>());
			Assert.Single(created);
		}
	}
}
