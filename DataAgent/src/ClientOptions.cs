using Microsoft.AspNet.SignalR.Client;
using System;
using ProxySettings = SettingsEntry;

/// <summary>
/// The agent's options: the token it registers with, the idle shutdown (seconds without the hub before it gives up),
/// the SignalR trace level, whether it runs as a console application, and the proxy.
/// </summary>
sealed class ClientOptions {
	private String _token;
	private Int32 _idleShutdown;
	private TraceLevels _traceLevel = TraceLevels.None;
	private Boolean _consoleApplication;
	private ProxySettings _proxyConfiguration;

	public String getToken() => _token;
	public void setToken(String value) => _token = value;

	public Int32 getIdleShutdown() => _idleShutdown;
	public void setIdleShutdown(Int32 value) => _idleShutdown = value;

	public TraceLevels getTraceLevel() => _traceLevel;
	public void setTraceLevel(TraceLevels value) => _traceLevel = value;

	public Boolean isConsoleApplication() => _consoleApplication;
	public void setConsoleApplication(Boolean value) => _consoleApplication = value;

	public ProxySettings getProxyConfiguration() => _proxyConfiguration;
	public void setProxyConfiguration(ProxySettings value) => _proxyConfiguration = value;
}
