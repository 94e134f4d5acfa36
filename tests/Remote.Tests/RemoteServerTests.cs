/*
 * Runs RemoteClient against RemoteServer in one process and checks what crosses between them.
 * TcpRemote builds both ends over a real TCP channel and is shared by every test in
 * RemoteServerTests. The two message-bus tests use a LoopbackMessageBus pair instead. Providers
 * registers the "test" provider that each RemoteServer creates by type name. The tests cover
 * parameters and results sent in parts, uploaded and downloaded streams, errors, cancellation,
 * dispose, pings, and the server's end of an open result.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using Devart.Obreza;
using Devart.Obreza.Net.Tcp;
using Devart.Obreza.Providers;
using Devart.Obreza.Providers.Json;
using Devart.Obreza.Providers.Remote;
using Devart.Obreza.Providers.Remote.Dto;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Remote.Tests
{
	// A RemoteServer behind a TcpChannelListener and a RemoteClient on a TcpChannel to it, in this process.
	public sealed class TcpRemote : IDisposable
	{
		// The machine the test server listens on (loopback unless REMOTE_TEST_HOST says otherwise).
		static readonly string Host = Environment.GetEnvironmentVariable("REMOTE_TEST_HOST") ?? "127.0.0.1";

		/// <summary>
		/// The fixture owns the listener and the client channel, and Dispose closes both.
		/// </summary>
		readonly TcpChannelListener listener;
		readonly TcpChannel channel;
		internal readonly ChannelMessageBus ClientBus;
		internal readonly RemoteClient Client;
		/// <summary>
		/// Server is set from the listener's ChannelConnected handler, not from the constructor.
		/// </summary>
		internal RemoteServer Server;

		public TcpRemote()
		{
			// Binding to port 0 lets the system pick a free port. The probe is stopped so the
			// channel listener can take that port.
			var probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			int port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();

			var serverReady = new ManualResetEventSlim();
			listener = new TcpChannelListener(Host, port);
			listener.ChannelConnected += (s, ch) =>
			{
				// Each accepted channel gets its own RemoteServer on its own ChannelMessageBus,
				// serving a new ProvidersManager.
				Server = new RemoteServer(new ChannelMessageBus(ch), Providers.Create(), 1024, false, null);
				serverReady.Set();
			};
			listener.Start();

			channel = new TcpChannel(Host, port);
			ClientBus = new ChannelMessageBus(channel);
			// BeginConnect does not wait. Waiting up to 10 seconds for the connect handler means
			// Server is set before any test reads it.
			channel.BeginConnect();
			Assert.True(serverReady.Wait(10000), "the server did not accept the channel");
			// A pingInterval of 300 keeps an idle client pinging, which
			// Idle_client_pings_and_server_answers relies on.
			Client = new RemoteClient(ClientBus, defferedCreation: false, bufferSize: 4096, pingInterval: 300);
		}

		public void Dispose()
		{
			channel.BeginDisconnect();
			listener.Stop();
		}
	}

	/// <summary>
	/// Both the TCP fixture and the loopback setup get their providers from Create.
	/// </summary>
	static class Providers
	{
		public static ProvidersManager Create()
		{
			var manager = new ProvidersManager();
			manager.Register("test", parameters => new TestProvider());
			return manager;
		}

		/// <summary>
		/// Run keeps the provider (disposeProvider false) and uses the default action behaviour.
		/// </summary>
		public static Task<IObjectReader> Run(this IProvider provider, string action, Dictionary<string, object> properties, IObjectReader input = null, CancellationToken cancel = default(CancellationToken))
		{
			return provider.Execute(action, properties, input, cancel, default(ProviderActionBehaviour), false);
		}
	}

	/// <summary>
	/// With IClassFixture, one TcpRemote serves every test in this class, so ClientBus.Received
	/// holds all messages since the fixture was made, not only those of the current test.
	/// </summary>
	public class RemoteServerTests : IClassFixture<TcpRemote>
	{
		readonly TcpRemote remote;

		public RemoteServerTests(TcpRemote remote)
		{
			this.remote = remote;
		}

		/// <summary>
		/// Eventually checks every 50 ms for up to 10 seconds. The last call rechecks, so the
		/// result reflects the state at the deadline.
		/// </summary>
		static bool Eventually(Func<bool> condition)
		{
			var deadline = DateTime.UtcNow.AddSeconds(10);
			while (!condition() && DateTime.UtcNow < deadline)
				Thread.Sleep(50);
			return condition();
		}

		IProvider NewProvider()
		{
			return remote.Client.Create("test", new Dictionary<string, object>());
		}

		[Fact]
		public async Task Action_with_parameters_runs_on_the_provider_created_by_type()
		{
			// The input has 2000 items, enough that its parameters travel in more than one part,
			// and the client is expected to receive a ProviderActionParametersMoreDto. The result
			// echoes x, the item count and the last value, 1999.
			var items = Enumerable.Range(0, 2000).Select(i => (object)new Dictionary<object, object> { ["v"] = i }).ToList();
			var input = new DictionaryObjectReader(new Dictionary<object, object> { ["items"] = items });

			var result = await NewProvider().Run("Echo", new Dictionary<string, object> { ["x"] = 5 }, input);

			var json = await result.ToJsonAsync();
			Assert.Equal(5, (int)json["x"]);
			Assert.Equal(2000, (int)json["count"]);
			Assert.Equal(1999, (int)json["last"]);
			Assert.Contains(remote.ClientBus.Received, o => o is ProviderActionParametersMoreDto);
		}

		[Fact]
		public async Task Large_result_is_read_in_parts()
		{
			// A 3000-row result arrives in parts. The test expects the client to receive
			// ProviderActionResultNextPartAcceptedDto.
			var result = await NewProvider().Run("Rows", new Dictionary<string, object> { ["count"] = 3000 });

			var rows = (JArray)await result.ToJsonAsync();
			Assert.Equal(3000, rows.Count);
			Assert.Equal("row 2999", (string)rows.Last["Name"]);
			Assert.Contains(remote.ClientBus.Received, o => o is ProviderActionResultNextPartAcceptedDto);
		}

		[Fact]
		public async Task Uploaded_stream_reaches_the_provider()
		{
			var data = Enumerable.Range(0, 50000).Select(i => (byte)i).ToArray();

			var result = await NewProvider().SetStream(new MemoryStream(data), "Load", new Dictionary<string, object>(), CancellationToken.None, false);

			var json = await result.ToJsonAsync();
			Assert.Equal("Load", (string)json["name"]);
			Assert.Equal(50000, (int)json["length"]);
			Assert.Equal(data.Last(), (byte)json["last"]);
		}

		[Fact]
		public async Task Upload_answer_is_read_in_parts()
		{
			// The upload has 70001 bytes, and the 3000-row answer to it must also be read in full
			// across its parts.
			var result = await NewProvider().SetStream(new MemoryStream(new byte[70001]), "Rows", new Dictionary<string, object> { ["count"] = 3000 }, CancellationToken.None, false);

			Assert.Equal(3000, ((JArray)await result.ToJsonAsync()).Count);
		}

		[Fact]
		public async Task Result_closed_before_its_end_is_released_on_the_server()
		{
			// One row is read, which leaves the result open, so the server holds exactly one
			// result until the client disposes it.
			var result = await NewProvider().Run("Rows", new Dictionary<string, object> { ["count"] = 3000 });
			Assert.True(await result.ReadAsync());
			Assert.True(Eventually(() => remote.Server.GetState().Results == 1));

			((IDisposable)result).Dispose();

			Assert.True(Eventually(() => remote.Server.GetState().Results == 0));
		}

		[Fact]
		public async Task Stream_result_is_read_in_parts()
		{
			var stream = await NewProvider().GetStream("File", new Dictionary<string, object>(), CancellationToken.None, false);

			var data = new MemoryStream();
			await stream.CopyToAsync(data);
			stream.Dispose();
			// The downloaded bytes are compared with the provider's static File content.
			Assert.Equal(TestProvider.File, data.ToArray());
		}

		[Fact]
		public async Task Stream_is_asked_by_its_name()
		{
			(await NewProvider().GetStream("report.bin", new Dictionary<string, object>(), CancellationToken.None, false)).Dispose();

			Assert.Equal("report.bin", TestProvider.StreamName);
		}

		[Fact]
		public async Task Stream_calls_keep_the_provider_the_caller_keeps()
		{
			var provider = NewProvider();

			(await provider.GetStream("File", new Dictionary<string, object>(), CancellationToken.None, false)).Dispose();
			// Both stream calls passed false for disposeProvider, and the provider is expected to
			// see false as well.
			Assert.False(TestProvider.StreamDisposeProvider);

			await provider.SetStream(new MemoryStream(new byte[1]), "Load", new Dictionary<string, object>(), CancellationToken.None, false);
			Assert.False(TestProvider.StreamDisposeProvider);
		}

		[Fact]
		public async Task Provider_error_comes_back_as_provider_exception()
		{
			var e = await Assert.ThrowsAsync<ProviderException>(() => NewProvider().Run("Nope", new Dictionary<string, object>()));

			// The provider's message and its error code, 42, are expected to cross the channel
			// unchanged.
			Assert.Equal("unknown action Nope", e.Message);
			Assert.Equal(42, e.ErrorCode);
		}

		[Fact]
		public void Unknown_provider_type_fails_creation()
		{
			Assert.Throws<ProviderException>(() => remote.Client.Create("missing", new Dictionary<string, object>()));
		}

		[Fact]
		public async Task Cancel_stops_the_running_action()
		{
			// The token cancels after 300 ms. WhenAny against a 10-second delay shows that the run
			// ends by itself, and the run is then expected to fault with ProviderException.
			var cancel = new CancellationTokenSource(300);

			var run = NewProvider().Run("Wait", new Dictionary<string, object>(), cancel: cancel.Token);

			Assert.Same(run, await Task.WhenAny(run, Task.Delay(10000)));
			await Assert.ThrowsAsync<ProviderException>(() => run);
		}

		[Fact]
		public void Dispose_disposes_the_remote_provider()
		{
			// Disposed is static and shared across tests, so it is reset before this provider is
			// created and disposed.
			TestProvider.Disposed.Reset();
			var provider = NewProvider();

			((IDisposable)provider).Dispose();

			Assert.True(TestProvider.Disposed.Wait(10000));
		}

		[Fact]
		public void Idle_client_pings_and_server_answers()
		{
			// No action runs here: only the fixture's 300 ms ping interval makes the client ping
			// and the server answer.
			Assert.True(Eventually(() => remote.ClientBus.Received.Any(o => o is PingAcceptedDto)));
		}

		/// <summary>
		/// This setup gives a server and a client that share nothing but a loopback pair. The
		/// client is made with defferedCreation true.
		/// </summary>
		static IProvider ProviderOverMessageBus(out LoopbackMessageBus serverBus)
		{
			LoopbackMessageBus clientBus;
			LoopbackMessageBus.Pair(out serverBus, out clientBus);
			new RemoteServer(serverBus, Providers.Create(), 1024, false, null);
			return new RemoteClient(clientBus, defferedCreation: true).Create("test", new Dictionary<string, object>());
		}

		[Fact]
		public async Task Server_works_over_a_message_bus()
		{
			LoopbackMessageBus serverBus;
			var result = await ProviderOverMessageBus(out serverBus).Run("Rows", new Dictionary<string, object> { ["count"] = 500 });

			Assert.Equal(500, ((JArray)await result.ToJsonAsync()).Count);
		}

		[Fact]
		public async Task Next_part_asked_at_once_is_answered()
		{
			LoopbackMessageBus serverBus;
			var provider = ProviderOverMessageBus(out serverBus);
			// Each part with more to come reaches the client before the server's send of it returns.
			serverBus.Hold = o => (o as ProviderActionResultDto)?.HasMore == true;
			// A held send by the server returns only after the server's end has handled the
			// client's request for the next part. That request therefore arrives while the send of
			// the part before it is still in progress.
			serverBus.Answer = o => o is ProviderActionResultNextPartDto;

			var read = provider.Run("Rows", new Dictionary<string, object> { ["count"] = 500 }).ContinueWith(t => t.Result.ToJsonAsync()).Unwrap();

			// The 10-second delay turns a stalled exchange into a failed assertion instead of a
			// hang.
			Assert.Same(read, await Task.WhenAny(read, Task.Delay(10000)));
			Assert.Equal(500, ((JArray)await read).Count);
		}
	}
}
