/*
 * Implements a provider that answers a few fixed actions and stream calls with small, predictable
 * results, so remote tests can check what reached it. Execute picks the work by action name. Echo
 * reads its input as JSON and sums it up in one row. Rows builds a row list sized by the count
 * property, and Wait blocks until cancelled. Any other name raises a provider error. GetStream and
 * SetStream record their arguments in static fields and serve or measure a fixed byte array, and
 * Dispose signals a static event, so this state is shared by every instance and every test.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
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
		/// <summary>
		/// Static so a test can wait on it after the server disposes the instance; nothing here
		/// resets it, so once set it stays set.
		/// </summary>
		public static readonly ManualResetEventSlim Disposed = new ManualResetEventSlim();

		public async Task<IObjectReader> Execute(string name, Dictionary<string, object> properties, IObjectReader reader, CancellationToken cancelToken, ProviderActionBehaviour actionBehaviour, bool disposeProvider)
		{
			switch (name)
			{
				case "Echo":
					// Expects an object with an items array whose last element has an integer v;
					// e.g. items [{v:1},{v:9}] with property x "a" gives x "a", count 2, last 9.
					var input = (JObject)await reader.ToJsonAsync(cancelToken);
					var items = (JArray)input["items"];
					return Row(new Dictionary<object, object> { ["x"] = properties["x"], ["count"] = items.Count, ["last"] = (int)items.Last["v"] });
				case "Rows":
					return Rows(properties);
				case "Wait":
					// Task.Delay with an infinite timeout ends only when cancelToken fires, by
					// throwing TaskCanceledException, so the null return is not reached.
					await Task.Delay(Timeout.Infinite, cancelToken);
					return null;
				default:
					throw new ProviderException("unknown action " + name, 42);
			}
		}

		/// <summary>
		/// 5000 bytes where byte i is i*7 truncated to a byte; i = 40 gives 280, stored as 24, and
		/// the last (i = 4999) is 34993 mod 256 = 177.
		/// </summary>
		public static readonly byte[] File = Enumerable.Range(0, 5000).Select(i => (byte)(i * 7)).ToArray();

		// The name the last GetStream was given; the disposeProvider the last GetStream or SetStream was given.
		public static string StreamName;
		public static bool StreamDisposeProvider;

		public Task<Stream> GetStream(string name, Dictionary<string, object> properties, CancellationToken cancelToken, bool disposeProvider)
		{
			StreamName = name;
			StreamDisposeProvider = disposeProvider;
			// A new stream per call, so each caller reads File from position 0.
			return Task.FromResult<Stream>(new MemoryStream(File));
		}

		public async Task<IObjectReader> SetStream(Stream stream, string name, Dictionary<string, object> properties, CancellationToken cancelToken = default(CancellationToken), bool disposeProvider = true)
		{
			StreamDisposeProvider = disposeProvider;
			var data = new MemoryStream();
			// The whole stream is drained before the name is checked, so even Rows, which ignores
			// the data, consumes the upload.
			await stream.CopyToAsync(data);
			if (name == "Rows")
				return Rows(properties);
			// Sending File back would give length 5000 and last 177; an empty upload gives length
			// 0 and last -1.
			return Row(new Dictionary<object, object> { ["name"] = name, ["length"] = data.Length, ["last"] = data.Length == 0 ? -1 : data.ToArray()[data.Length - 1] });
		}

		public void Dispose()
		{
			Disposed.Set();
		}

		static IObjectReader Row(Dictionary<object, object> row)
		{
			return new DictionaryObjectReader(row);
		}

		static IObjectReader Rows(Dictionary<string, object> properties)
		{
			var rows = new List<Dictionary<object, object>>();
			// count may be any convertible value, such as a long or the string "3"; 3 yields rows
			// 0 to 2 named "row 0" to "row 2".
			for (int i = 0; i < Convert.ToInt32(properties["count"]); i++)
				rows.Add(new Dictionary<object, object> { ["Id"] = i, ["Name"] = "row " + i });
			return new DictionaryObjectReader(rows);
		}
	}
}
