/*
 * Keeps the agent connected to a SignalR hub under its token and, once the hub accepts the
 * registration, serves provider requests through a RemoteServer. StartAsync may install a
 * process-wide proxy and then calls connectAsync, which builds a fresh connection, proxy and
 * message bus. The Connected state triggers onConnected, and the registration reply reaches
 * hubConnection_Started, which either stops the client with -1 or creates the RemoteServer. On
 * Disconnected, connecting arms a one-shot 10-second timer that reruns connectAsync until the
 * outage exceeds the idle shutdown plus 10 seconds. Stop paths go through onDispose, which runs
 * Dispose and then the callback.
 */
using Devart.Obreza.Providers;
using Devart.Obreza.Providers.Remote;
using Microsoft.AspNet.SignalR.Client;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net;
using System.Threading.Tasks;
using System.Timers;
using ProxySettings = SettingsEntry;

sealed class RemoteHubClient: IDisposable {
	/// <summary>
	/// Seconds between reconnect attempts. Also added as grace to the idle shutdown limit.
	/// </summary>
	private const Int32 IntervalUnauthenticated = 10;

	public EventHandler<ConnectionState> ConnectionStateChanged;

	private readonly String _token;
	/// <summary>
	/// Sent as the fourth registration argument, and cleared by the first reply whether it accepts
	/// or rejects.
	/// </summary>
	private Boolean _firstConnection;
	private TraceLevels _traceLevels;
	/// <summary>
	/// Original trace levels, kept because _traceLevels is set to None when SignalR does its own
	/// console tracing.
	/// </summary>
	private readonly TraceLevels _hubTraceLevels;

	/// <summary>
	/// Seconds of outage allowed before giving up; zero or less retries indefinitely.
	/// </summary>
	private readonly Int32 _serviceIdleShutdown;
	private readonly Boolean _useConsoleForSignalRLogging;

	private HubConnection _hubConnection;
	private IHubProxy _hubProxy;
	private RemoteServer _remoteServer;
	private SignalRMessageBus _messageBus;

	private Timer _timer;

	private readonly Action<Int32> _onDispose;
	private readonly ProxySettings _proxyConfiguration;
	/// <summary>
	/// Time of the first Disconnected since the last Connected, and null while connected.
	/// </summary>
	private DateTime? _lastConnectingTime;

	private AsyncLogger _logger;

	/// <summary>
	/// Only stores options. Nothing connects until StartAsync.
	/// </summary>
	public RemoteHubClient(AsyncLogger logger, ClientOptions options, Action<Int32> onDispose) {
		setupLogger(logger);

		_token = options.getToken();
		_traceLevels = options.getTraceLevel();
		_hubTraceLevels = _traceLevels;
		_serviceIdleShutdown = options.getIdleShutdown();
		_useConsoleForSignalRLogging = options.isConsoleApplication();
		_onDispose = onDispose;

		_firstConnection = true;
		_proxyConfiguration = options.getProxyConfiguration();
	}

	public async Task StartAsync() {
		try {
			if (_proxyConfiguration != null) {
				WebProxy proxyObject = new WebProxy(_proxyConfiguration.getServer(), _proxyConfiguration.getPort());
				proxyObject.BypassProxyOnLocal = true;
				if (!String.IsNullOrEmpty(_proxyConfiguration.getUser()) || !String.IsNullOrEmpty(_proxyConfiguration.getPassword())) {
					proxyObject.Credentials = new NetworkCredential(_proxyConfiguration.getUser(), _proxyConfiguration.getPassword());
				} else {
					proxyObject.UseDefaultCredentials = true;
				}
				// This is process-wide: every WebRequest in the process uses this proxy. Default
				// credentials are used when both user and password are empty.
				WebRequest.DefaultWebProxy = proxyObject;
			}
			await connectAsync();
		} catch (Exception ex) {
			hubConnection_Error(ex);
			// A failure in proxy setup or the first connect disposes the client and reports -1.
			onDispose(-1);
		}
	}

	private async Task connectAsync() {
		// Tears down the previous connection and message bus, so a timer-driven reconnect starts
		// clean.
		closeHubConnection();
		ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
		_hubConnection = new HubConnection(StringResolver.Lookup(-1800887316));
		_hubConnection.StateChanged += hubConnection_StateChanged;
		// For a console application, SignalR traces at the original levels and _traceLevels
		// becomes None, so the bus and registration write no trace of their own and no Error
		// handler is attached.
		if (_useConsoleForSignalRLogging) {
			_hubConnection.TraceLevel = _hubTraceLevels;
			_traceLevels = TraceLevels.None;
		} else {
			if ((_traceLevels & TraceLevels.StateChanges) == TraceLevels.StateChanges) {
				_hubConnection.StateChanged += signalRStateChanged;
			}
			_hubConnection.Error += hubConnection_Error;
		}
		_hubProxy = _hubConnection.CreateHubProxy(StringResolver.Lookup(-1800887347));
		_messageBus = new SignalRMessageBus(_hubProxy, _traceLevels, getLogger());
		_hubProxy.On(StringResolver.Lookup(-1800887751), onStopRequested);
		// The Task overload of hubConnection_StateChanged only logs a fault. Registration is
		// driven by the Connected state event.
		await _hubConnection.Start().ContinueWith(hubConnection_StateChanged);
	}

	/// <summary>
	/// The event source is a resolved prefix, plus a resolved separator and the AppName when one is
	/// configured.
	/// </summary>
	private static String getEventSource() => StringResolver.Lookup(-1800885675) + (String.IsNullOrEmpty(ConfigReader.getAppName()) ? String.Empty : (StringResolver.Lookup(-1800885999) + ConfigReader.getAppName()));

	private void signalRStateChanged(StateChange change) {
		String message = String.Format(StringResolver.Lookup(-1800887603), change.NewState);
		switch (change.NewState) {
			case ConnectionState.Connected:
				_logger.Info(message, true);
				break;
			case ConnectionState.Connecting:
			case ConnectionState.Reconnecting:
				_logger.Warn(message, true);
				break;
			case ConnectionState.Disconnected:
				_logger.Error(message, true);
				break;
			default:
				_logger.Debug(message, true);
				break;
		}
	}

	private void hubConnection_Error(Exception ex) {
		String message = ExceptionFormatter.getMessage(ex);
		_logger.Error(StringResolver.Lookup(-1800885956) + message, false);
		EventLog.WriteEntry(getEventSource(), message, EventLogEntryType.Error);
	}

	private void hubConnection_Error(String message) {
		_logger.Error(StringResolver.Lookup(-1800885956) + message, false);
		EventLog.WriteEntry(getEventSource(), message, EventLogEntryType.Error);
	}

	private AsyncLogger getLogger() => _logger;

	private void setupLogger(AsyncLogger logger) {
		_logger = logger;
	}

	public void Dispose() {
		if (_timer != null) {
			_timer.Stop();
			_timer.Elapsed -= _timer_Elapsed;
			_timer.Dispose();
			_timer = null;
		}
		closeHubConnection();
		_remoteServer = null;
		_hubProxy = null;
		_logger.Debug(StringResolver.Lookup(-1800888025), false);
	}

	private void onDispose(Int32 exitCode) {
		Dispose();
		_onDispose(exitCode);
	}

	public void Stop2() {
		_logger.Debug(StringResolver.Lookup(-1800888059), true);
		onDispose(0);
	}

	private void onStopRequested() {
		onDispose(0);
	}

	private RemoteServer createRemoteServer() {
		try {
			Dictionary<String, Dictionary<String, Object>> dictionary = ConfigReader.getProviderClientInfo();
			IProvidersManager providersManager = ProviderRegistry.CreateProviderManager(this, dictionary);
			// 102400 is 100 KiB. The finally runs OnConnect even when building throws, and the
			// exception still reaches hubConnection_Started's catch.
			return new RemoteServer(
				_messageBus,
				providersManager,
				102400,
				false,
				(String)null,
				(IRemoteServerMonitor)null
			);
		} finally {
			_messageBus.OnConnect?.Invoke();
		}
	}

	private void hubConnection_StateChanged(StateChange change) {
		switch (change.NewState) {
			case ConnectionState.Connected:
				if (_lastConnectingTime != null) {
					_lastConnectingTime = null;
				}
				onConnected();
				break;
			case ConnectionState.Disconnected:
				// Later disconnects keep the first time, so the limit counts from the start of the
				// outage.
				if (_lastConnectingTime == null) {
					_lastConnectingTime = DateTime.Now;
				}
				connecting();
				break;
		}
		onStateChanged(change.NewState);
	}

	private void onStateChanged(ConnectionState state) {
		ConnectionStateChanged?.Invoke(this, state);
	}

	private void connecting() {
		if (_lastConnectingTime != null && _serviceIdleShutdown > 0) {
			DateTime lastConnectingTime = (DateTime)_lastConnectingTime;
			// Example: with an idle shutdown of 60, a disconnect at time T is abandoned on the
			// first attempt after T+70 s.
			if (lastConnectingTime.AddSeconds(_serviceIdleShutdown + IntervalUnauthenticated) < DateTime.Now) {
				String note = String.Format(StringResolver.Lookup(-1800887755), (DateTime)_lastConnectingTime);
				hubConnection_Error(note);
				onDispose(-1);
				return;
			}
		}
		if (_timer == null) {
			// Created once. With AutoReset off, each Start fires once, so a retry happens only
			// when this method runs again.
			_timer = new Timer() { Interval = IntervalUnauthenticated * 1000 };
			_timer.Elapsed += _timer_Elapsed;
			_timer.AutoReset = false;
		}
		getLogger().Debug(String.Format(StringResolver.Lookup(-1800887725), IntervalUnauthenticated), true);
		_timer.Start();
	}

	private void onConnected() {
		try {
			// The token is the third argument; the trace copy replaces it with "***" so it never
			// reaches the log.
			Object[] args = new Object[] { 1, StringResolver.Lookup(-1800887646), _token, _firstConnection };
			// Messages takes precedence over Events.
			if ((_traceLevels & TraceLevels.Messages) == TraceLevels.Messages) {
				JsonSerializerSettings settings = new JsonSerializerSettings() { TypeNameHandling = TypeNameHandling.All };
				Object[] loggedArgs = new Object[] { args[0], args[1], "***", args[3] };
				getLogger().Trace(StringResolver.Lookup(-1800887662) + JsonConvert.SerializeObject(loggedArgs, settings), false);
			} else if ((_traceLevels & TraceLevels.Events) == TraceLevels.Events) {
				getLogger().Trace(StringResolver.Lookup(-1800887679), false);
			}
			// The reply goes to hubConnection_Started. The catch handles only exceptions thrown
			// synchronously by Invoke.
			_hubProxy.Invoke<String>(StringResolver.Lookup(-1800887567), args).ContinueWith(hubConnection_Started);
		} catch (Exception ex) {
			hubConnection_Error(StringResolver.Lookup(-1800887584) + ex.Message);
		}
	}

	private void _timer_Elapsed(Object sender, ElapsedEventArgs e) {
		// Blocks the timer's thread until the new connection's Start continuation has run.
		connectAsync().Wait();
	}

	private void hubConnection_StateChanged(Task task) {
		if (task.IsFaulted) {
			hubConnection_Error(task.Exception);
		}
	}

	private void hubConnection_Started(Task<String> task) {
		if (task.IsFaulted) {
			hubConnection_Error(task.Exception);
			connecting();
			return;
		}

		String accessToken = task.Result;
		try {
			_firstConnection = false;

			// A non-empty reply is treated as rejection text: it is logged and the client stops
			// with -1.
			if (!String.IsNullOrEmpty(accessToken)) {
				hubConnection_Error(accessToken);
				onDispose(-1);
				return;
			}

			if ((_traceLevels & TraceLevels.Events) == TraceLevels.Events) {
				getLogger().Debug(StringResolver.Lookup(-1800887873), false);
			}
			// When the server is created just below, createRemoteServer's finally runs OnConnect a
			// second time. The server is rebuilt after each reconnect because closeHubConnection
			// clears it.
			_messageBus.OnConnect?.Invoke();
			if (_remoteServer == null) {
				_remoteServer = createRemoteServer();
			}
			getLogger().Info(StringResolver.Lookup(-1800887896), true);
		} catch (Exception ex) {
			hubConnection_Error(StringResolver.Lookup(-1800887584) + ex.Message);
		}
	}

	private void closeHubConnection() {
		if (_messageBus != null) {
			_messageBus.OnDisconnect?.Invoke();
			_messageBus = null;
			_remoteServer = null;
		}
		if (_hubConnection == null) {
			return;
		}
		// Handlers are removed before Stop, so the Disconnected that Stop raises does not schedule
		// a reconnect. Removing a handler that was never added is a no-op.
		_hubConnection.Error -= hubConnection_Error;
		_hubConnection.StateChanged -= signalRStateChanged;
		_hubConnection.StateChanged -= hubConnection_StateChanged;
		_hubConnection.Stop();
		_hubConnection = null;
		_hubProxy = null;
	}
}
