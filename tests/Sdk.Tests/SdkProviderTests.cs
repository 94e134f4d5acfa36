/*
 * Checks the SDK provider as created through a ProvidersManager under the type name "sdk" with no
 * options. Each test builds a fresh provider, calls Execute with an action name, options and an
 * optional parameter reader, and flattens the result into row dictionaries. The actions covered
 * are a connection test, the function list and the Retrieve function, including its schema, its
 * Take parameter and its errors; one test checks EnumerableObjectReader on its own.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Devart.Obreza;
using Devart.Obreza.Providers;
using Devart.Obreza.Providers.SDK;
using Xunit;

namespace Sdk.Tests
{
	public class SdkProviderTests
	{
		private static IProvider CreateSdkProvider()
		{
			var manager = new ProvidersManager();
			manager.Register(new SDKProviderService());
			// A new manager per call, with the service registered first, so tests share no manager
			// state.
			return manager.Create("sdk", new Dictionary<string, object>());
		}

		private static Task<IObjectReader> Run(IProvider provider, string name, Dictionary<string, object> options, IObjectReader parameters)
		{
			// Passes false for disposeProvider; the error test calls the same provider twice
			// through this helper.
			return provider.Execute(name, options, parameters, CancellationToken.None, ProviderActionBehaviour.Execute, false);
		}

		private static List<Dictionary<object, object>> Rows(IObjectReader reader)
		{
			var all = reader.ToDictionary();
			// The reader's dictionary must hold exactly one entry, a list of row dictionaries;
			// Single throws on zero or several entries, and the cast fails on any item that is not
			// a Dictionary<object, object>.
			return ((List<object>)all.Values.Single()).Cast<Dictionary<object, object>>().ToList();
		}

		[Fact]
		public async Task CreatesDefaultProviderAndTestsConnection()
		{
			var provider = CreateSdkProvider();
			Assert.Equal("DefaultSdkProvider", provider.GetType().Name);
			var result = await Run(provider, "test", new Dictionary<string, object>(), null);
			Assert.NotNull(result);
		}

		[Fact]
		public async Task GetFunctionsListsProviderMethods()
		{
			var result = await Run(CreateSdkProvider(), "getfunctions", new Dictionary<string, object>(), null);
			var row = Assert.Single(Rows(result));
			// Retrieve is the only function listed, and its id equals its name.
			Assert.Equal("Retrieve", row["id"]);
			Assert.Equal("Retrieve", row["name"]);
		}

		[Fact]
		public async Task ExecuteFunctionReturnsRetrieveRowsWithSchema()
		{
			var parameters = new DictionaryObjectReader(new Dictionary<object, object> { { "Take", 3 } });
			var result = await Run(CreateSdkProvider(), "executefunction", new Dictionary<string, object> { { "Name", "Retrieve" } }, parameters);
			Assert.Equal(new[] { "Id", "Value", "Time" }, result.Schema.Fields.Select(f => f.Name).ToArray());
			var rows = Rows(result);
			Assert.Equal(3, rows.Count);
			// With Take 3 the third row, index 2, must hold "TestValue2".
			Assert.Equal("TestValue2", rows[2]["Value"]);
		}

		[Fact]
		public async Task ExecuteFunctionTakesAnInt64ForAnInt32Parameter()
		{
			// 2L is a long where Retrieve's Take is an int, so the value has to be converted
			// rather than rejected.
			var parameters = new DictionaryObjectReader(new Dictionary<object, object> { { "Take", 2L } });
			var result = await Run(CreateSdkProvider(), "executefunction", new Dictionary<string, object> { { "Name", "Retrieve" } }, parameters);
			Assert.Equal(2, Rows(result).Count);
		}

		[Fact]
		public void EnumerableObjectReaderReadsAnArray()
		{
			var rows = Rows(new EnumerableObjectReader(new[] { new Item { Id = 1 }, new Item { Id = 2 } }));
			// Each element becomes one row keyed by property name, and the rows keep array order.
			Assert.Equal(new object[] { 1, 2 }, rows.Select(r => r["Id"]).ToArray());
		}

		public class Item
		{
			public int Id { get; set; }
		}

		[Fact]
		public async Task UnknownOrMissingFunctionNameIsProviderError()
		{
			var provider = CreateSdkProvider();
			var unknown = await Assert.ThrowsAsync<ProviderException>(() => Run(provider, "executefunction", new Dictionary<string, object> { { "Name", "Nothing" } }, null));
			Assert.Contains("Nothing", unknown.Message);
			// Leaving out the Name option also fails with ProviderException rather than another
			// exception type.
			await Assert.ThrowsAsync<ProviderException>(() => Run(provider, "executefunction", new Dictionary<string, object>(), null));
		}
	}
}
