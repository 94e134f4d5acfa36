using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Devart.Obreza;
using Devart.Obreza.Providers;
using Devart.Obreza.Providers.Json;
using Newtonsoft.Json.Linq;

namespace Remote.Tests
{
	// Test helper: the provider the remote server creates by type "test".
	sealed class TestProvider : IProvider, IDisposable
	{
		public static readonly ManualResetEventSlim Disposed = new ManualResetEventSlim();

		public async Task<IObjectReader> Execute(string name, Dictionary<string, object> properties, IObjectReader reader, CancellationToken cancelToken, ProviderActionBehaviour actionBehaviour, bool disposeProvider)
		{
			switch (name)
			{
				case "Echo":
					var result = new JObject { ["x"] = JToken.FromObject(properties["x"]), ["input"] = reader == null ? null : await reader.ToJsonAsync(cancelToken) };
					return Json(result.ToString());
				case "Rows":
					var rows = new JArray();
					for (int i = 0; i < Convert.ToInt32(properties["count"]); i++)
						rows.Add(new JObject { ["Id"] = i, ["Name"] = "row " + i });
					return Json(rows.ToString());
				case "Wait":
					await Task.Delay(Timeout.Infinite, cancelToken);
					return null;
				default:
					throw new ProviderException("unknown action " + name, 42);
			}
		}

		public Task<Stream> GetStream(string name, Dictionary<string, object> properties, CancellationToken cancelToken, bool disposeProvider)
		{
			throw new NotSupportedException();
		}

		public async Task<IObjectReader> SetStream(Stream stream, string name, Dictionary<string, object> properties, CancellationToken cancelToken = default(CancellationToken), bool disposeProvider = true)
		{
			var data = new MemoryStream();
			await stream.CopyToAsync(data);
			return Json(new JObject { ["name"] = name, ["length"] = data.Length, ["last"] = data.Length == 0 ? -1 : data.ToArray()[data.Length - 1] }.ToString());
		}

		public void Dispose()
		{
			Disposed.Set();
		}

		static IObjectReader Json(string json)
		{
			return new RichJsonStreamReader(json, null);
		}
	}
}
