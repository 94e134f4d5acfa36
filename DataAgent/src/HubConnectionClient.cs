/*
 * Connects the agent to a SignalR hub over TLS, optionally through a proxy, registers it with
 * RegisterDevice, and then serves provider requests through a RemoteServer built on a
 * HubMessageRelay. StartAsync calls _Connect, and a Connected state change triggers
 * _WriteRegistry. Its reply continuation either stops the client (non-empty reply, exit -1) or
 * creates the RemoteServer. A Disconnected state arms a one-shot timer that reruns _Connect; once
 * the outage outlasts _TotalTimeSec plus _WaitTimeSec, the client gives up. Stop runs Dispose and
 * then _ClearUIAction with an exit code.
 */
using System;
using System.Net;
using System.Timers;
using System.Collections.Generic;
using System.Diagnostics;

using Microsoft.AspNet.SignalR.Client;

using Devart.Obreza.Providers;
using Devart.Obreza.Providers.Remote;
using Newtonsoft.Json;
using System.Threading.Tasks;

sealed class HubConnectionClient : IDisposable
{
	readonly string _EnterpriseName;
	/// <summary>
	/// Sent as the fourth registration argument. It is true until the first registration reply
	/// arrives, whether that reply accepts or rejects.
	/// </summary>
	bool _FirstConnect;
	TraceLevels _Trace;
	/// <summary>
	/// Original trace levels, kept because _Trace is cleared to None when tracing is fixed.
	/// </summary>
	readonly TraceLevels _HubTrace;
	/// <summary>
	/// Seconds between reconnect attempts. Also added as grace to _TotalTimeSec before giving up.
	/// </summary>
	readonly int _WaitTimeSec = 10;
	readonly int _TotalTimeSec;
	readonly bool _TraceIsFixed;
	HubConnection _Connectoin;
	IHubProxy _Proxy;
	RemoteServer _RemoteServer;
	HubMessageRelay _Device;
	Timer _Timer;
	readonly Action<int> _ClearUIAction;
	readonly SettingsEntry _ProxySettings;

	/// <summary>
	/// Time of the first Disconnected since the last Connected, and null while connected. Later
	/// disconnects keep the earlier time, so the give-up limit counts from the start of the outage.
	/// </summary>
	DateTime? _ErrorTime;

	IStatusSink _WriteLine;

	//for incapsulation is better to use event here but i've left it for sinplicity.
	public EventHandler<ConnectionState> ConnectionStateChanged;

	/// <summary>
	/// Only stores settings. Nothing connects until StartAsync.
	/// </summary>
	public HubConnectionClient(IStatusSink writeLine, IConnectionSettings arguments, Action<int> clearUIAction)
	{
		SetWriteLine(writeLine);
		_EnterpriseName = arguments.GetEnterpriseName();
		_Trace = arguments.GetTrace();
		_HubTrace = _Trace;
		_TotalTimeSec = arguments.GetTotalTimeSec();
		_TraceIsFixed = arguments.IsTraceFixed();
		_ClearUIAction = clearUIAction;

		_FirstConnect = true;
		_ProxySettings = arguments.GetProxySettings();
	}
	
	public async Task StartAsync()
	{
		try
		{
			if (_ProxySettings != null)
			{
				// Sets the process-wide WebRequest.DefaultWebProxy, so every WebRequest in the
				// process uses it. Explicit credentials are used when either title or description
				// is non-empty; otherwise the default credentials are used.
				WebProxy webProxy = new WebProxy(_ProxySettings.GetName(), _ProxySettings.GetId());
				webProxy.BypassProxyOnLocal = true;
				if (!string.IsNullOrEmpty(_ProxySettings.GetTitle()) || !string.IsNullOrEmpty(_ProxySettings.GetDescription()))
					webProxy.Credentials = new NetworkCredential(_ProxySettings.GetTitle(), _ProxySettings.GetDescription());
				else
					webProxy.UseDefaultCredentials = true;

				WebRequest.DefaultWebProxy = webProxy;
			}

			await _Connect();
		}
		catch (Exception ex)
		{
			// A failure in proxy setup or in the first connect is logged, and Stop(-1) disposes
			// the client and reports -1.
			_OnError(ex);
			Stop(-1);
		}
	}
	
	#region Connectoin
	async Task _Connect()
	{
		// Tears down any previous connection, its handlers and its relay, so a timer-driven
		// reconnect starts clean.
		close();

		// Enable TLS 1.1 and 1.2 
		System.Net.ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;

		// Connect to the service
		_Connectoin = new HubConnection("https://gateway.example:8554/sq/signalr/");

		// We send our connection status to the output stream
		_Connectoin.StateChanged += _OnConnectivityChange;

		// With fixed tracing, SignalR traces on its own at the original levels. _Trace becomes
		// None, so the relay and the registration write no trace, and the Error handler is not
		// attached.
		if (_TraceIsFixed)
		{
			_Connectoin.TraceLevel = _HubTrace;
			_Trace = TraceLevels.None;	// already set
		}
		else
		{
			if ((_Trace & TraceLevels.StateChanges) == TraceLevels.StateChanges)
				_Connectoin.StateChanged += _ConnectoinOnChange;
			_Connectoin.Error += _OnError;
		}

		// Create a proxy for the Hub
		_Proxy = _Connectoin.CreateHubProxy("TestHub");
		_Device = new HubMessageRelay(_Proxy, _Trace, GetWriteLine());

		//commands handler
		_Proxy.On("RefreshMetadataCashe", _RefreshMetadataCashe);

		// The continuation only logs a fault. Registration is driven by the Connected state
		// change, not by this await.
		await _Connectoin.Start()
			.ContinueWith(_OnError);
	}

	RemoteServer _TryGetRemoteServer()
	{
		try
		{
			Dictionary<string, Dictionary<string, object>> customProviders = SettingsProvider.GetCustomProviders();
			IProvidersManager providersManager = ProviderFactory.CreateProviderManager(this, customProviders);
			// The finally runs the relay's OnConnect even when building fails; the exception still
			// reaches the catch in _WriteRegistry(Task<string>). 100*1024 is 102400.
			return new RemoteServer(_Device, providersManager, 100*1024, false, null, null);
		}
		finally
		{
			_Device.OnConnect?.Invoke();
		}
	}

	void _OnConnectivityChange(StateChange conChange)
	{
		switch (conChange.NewState)
		{
			case ConnectionState.Connected:
				if (_ErrorTime.HasValue)
					_ErrorTime = null;
				_WriteRegistry();
				break;

			case ConnectionState.Disconnected:
				if (!_ErrorTime.HasValue)
					_ErrorTime = DateTime.Now;
				_TryReconnect();
				break;
			default:
				break;
		}

		_OnChange(conChange.NewState);
	}

	void _OnChange(ConnectionState connectionState)
	{
		ConnectionStateChanged?.Invoke(this, connectionState);
	}

	void _TryReconnect()
	{
		if (_ErrorTime.HasValue && _TotalTimeSec > 0)
		{
			// Example: with _TotalTimeSec 60 and _WaitTimeSec 10, a disconnect at time T is
			// abandoned on the first attempt after T+70 s. A _TotalTimeSec of zero or less retries
			// indefinitely.
			if (_ErrorTime.Value.AddSeconds(_TotalTimeSec + _WaitTimeSec) < DateTime.Now)
			{
				string message = String.Format("The device has not reconected for {0} seconds. Abandoning...", (int)(DateTime.Now - _ErrorTime.Value).TotalSeconds);
				_OnError(message);

				Stop(-1);
				return;
			}
		}

		if (_Timer == null)
		{
			_Timer = new System.Timers.Timer();
			_Timer.Interval = _WaitTimeSec*1000;
			_Timer.Elapsed += _TimerTick;
			// With AutoReset off, each Start fires once, so reconnects happen only when this
			// method arms the timer again.
			_Timer.AutoReset = false;
		}

		GetWriteLine().WriteInfo(String.Format("Try to reconnect after {0} seconds...", _WaitTimeSec), true);
		_Timer.Start();
	}

	void close()
	{
		if (_Device != null)
		{
			_Device.OnDisconnect?.Invoke();
			_Device = null;
			_RemoteServer = null;
		}

		if (_Connectoin != null)
		{
			// Handlers are removed before Stop, so the state changes Stop raises do not reach
			// _OnConnectivityChange and schedule a reconnect. Removing a handler that was never
			// added is a no-op.
			_Connectoin.Error -= _OnError;
			_Connectoin.StateChanged -= _ConnectoinOnChange;
			_Connectoin.StateChanged -= _OnConnectivityChange;
			_Connectoin.Stop();
			_Connectoin = null;
			_Proxy = null;
		}
	}
	#endregion	//connectoin

	void _WriteRegistry()
	{
		try
		{
			// Arguments are 1, an empty string, the enterprise name and the first-connect flag.
			object[] obj = new object[] { 1, "", _EnterpriseName, _FirstConnect };

			// When Messages is set it takes precedence over Events and logs the whole request as
			// JSON with type names.
			if ((_Trace & TraceLevels.Messages) == TraceLevels.Messages)
			{
				var settings = new JsonSerializerSettings
				{
					TypeNameHandling = TypeNameHandling.All
				};
				GetWriteLine().WriteDebug("Request: " + JsonConvert.SerializeObject(obj, settings), false);
			}
			else
			if ((_Trace & TraceLevels.Events) == TraceLevels.Events)
			{
				GetWriteLine().WriteDebug("Send register... ", false);
			}

			// The reply goes to the _WriteRegistry(Task<string>) overload. This catch handles only
			// exceptions thrown synchronously by Invoke.
			_Proxy.Invoke<string>("RegisterDevice", obj).ContinueWith(_WriteRegistry);
		}
		catch (Exception ex)
		{
			_OnError("RegisterDevice failed: " + ex.Message);
		}
	}

	static string _LogName()
	{
		// The Event Log source name gets "$" plus the configured log name when one is set.
		return "ExampleRemoteAgent" + (string.IsNullOrEmpty(SettingsProvider.GetLogName()) ? String.Empty : "$" + SettingsProvider.GetLogName());
	}

	/// <summary>
	/// Subscribed only when tracing is not fixed and StateChanges is set. The severity of the state
	/// picks the sink method.
	/// </summary>
	void _ConnectoinOnChange(StateChange conChange)
	{
		string state = string.Format("Connection state: {0}", conChange.NewState);

		switch (conChange.NewState)
		{
			case ConnectionState.Connected:
				GetWriteLine().WriteSuccess(state, true);
				break;

			case ConnectionState.Connecting:
			case ConnectionState.Reconnecting:
				GetWriteLine().WriteWarning(state, true);
				break;

			case ConnectionState.Disconnected:
				GetWriteLine().WriteError(state, true);
				break;

			default:
				GetWriteLine().WriteInfo(state, true);
				break;
		}
	}

	void _OnError(Exception exception)
	{
		var message = ExceptionFormatter.GetExceptionMessage(exception);
		GetWriteLine().WriteError("Error... " + message, false);
		EventLog.WriteEntry(_LogName(), message, EventLogEntryType.Error);
	}

	void _OnError(string message)
	{
		GetWriteLine().WriteError("Error... " + message, false);
		EventLog.WriteEntry(_LogName(), message, EventLogEntryType.Error);
	}

	IStatusSink GetWriteLine()
	{
		return _WriteLine;
	}

	void SetWriteLine(IStatusSink data)
	{
		_WriteLine = data;
	}

	public void Dispose()
	{
		if (_Timer != null)
		{
			// Stopping the timer first keeps a pending tick from reconnecting after close.
			_Timer.Stop();
			_Timer.Dispose();
			_Timer = null;
		}
		close();
		_RemoteServer = null;
		_Proxy = null;
		GetWriteLine().WriteInfo("... the client disposed...", false);
	}

	void Stop(int exitCode)
	{
		Dispose();
		_ClearUIAction(exitCode);
	}

	public void Shutdown()
	{
		GetWriteLine().WriteInfo("... metadata refreshed for:", true);

		Stop(0);
	}

	void _TimerTick(object _, ElapsedEventArgs _2)
	{
		// Blocks the timer's thread until the new connection's Start continuation has run.
		_Connect().Wait();
	}

	void _RefreshMetadataCashe()
	{
		Stop(0);
	}

	void _OnError(Task task)
	{
		if (task.IsFaulted)
			_OnError(task.Exception);
	}

	/// <summary>
	/// A failed call logs and arms the reconnect timer. A non-empty reply is error text that stops
	/// the client with -1. An empty reply runs OnConnect and builds the RemoteServer once per
	/// connection, since close resets it.
	/// </summary>
	void _WriteRegistry(Task<string> task)
	{
		if (task.IsFaulted)
		{
			_OnError(task.Exception);
			_TryReconnect();
			return;
		}

		var str = task.Result;

		try
		{
			_FirstConnect = false;

			if (!string.IsNullOrEmpty(str))
			{
				_OnError(str);
				Stop(-1);
				return;
			}

			if ((_Trace & TraceLevels.Events) == TraceLevels.Events)
			{
				GetWriteLine().WriteInfo("...Waiting for requests. You can cancel computer sleep mode to activate the agent again.", false);
			}

			_Device.OnConnect?.Invoke();

			// When the server is created here, _TryGetRemoteServer's finally runs OnConnect again.
			if (_RemoteServer == null)
				_RemoteServer = _TryGetRemoteServer();

			GetWriteLine().WriteSuccess("... the client is connected...", true);
		}
		catch (Exception ex)
		{
			_OnError("RegisterDevice failed: " + ex.Message);
		}
	}
}
