/*
 * Reads the agent's settings from appSettings, turning blank values into null and trimming the
 * rest, and resolves file settings against the application base directory. Nothing is cached, so
 * each call reads the configuration again. A missing token file yields null and a missing
 * providers file yields an empty dictionary.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using ProxySettings = SettingsEntry;

/// <summary>
/// The agent's settings, from the appSettings of DataAgent.exe.config: the token (or the file that holds it),
/// the proxy, the application name, and the per-oid provider configurations (a JSON file: oid -> parameters).
/// </summary>
static class ConfigReader {
	private static String getSetting(String name) {
		String value = ConfigurationManager.AppSettings[name];
		// Mapping whitespace to null lets callers supply defaults with ??, as getPath and
		// getProxyConfiguration do.
		return String.IsNullOrWhiteSpace(value) ? null : value.Trim();
	}

	private static String getPath(String name, String defaultFile) {
		String file = getSetting(name) ?? defaultFile;
		// If the setting holds a rooted path, Path.Combine returns that path unchanged instead of
		// joining it to the base directory.
		return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, file);
	}

	public static String getTokenFromFile() {
		String path = getPath("TokenFile", "token.txt");
		return File.Exists(path) ? File.ReadAllText(path).Trim() : null;
	}

	public static String getToken() => getSetting("Token");

	public static ProxySettings getProxyConfiguration() {
		String server = getSetting("ProxyServer");
		if (server == null) {
			return null;
		}
		var proxy = new ProxySettings();
		proxy.SetName(server);
		// The port defaults to 8080 when unset. Int32.Parse throws on a non-numeric value. Server,
		// port, user and password are stored as name, id, title and description.
		proxy.SetId(Int32.Parse(getSetting("ProxyPort") ?? "8080"));
		proxy.SetTitle(getSetting("ProxyUser"));
		proxy.SetDescription(getSetting("ProxyPassword"));
		return proxy;
	}

	public static String getAppName() => getSetting("AppName");

	public static String cu() => getAppName();

	public static Dictionary<String, Dictionary<String, Object>> getProviderClientInfo() {
		String path = getPath("ProvidersFile", "providers.json");
		if (!File.Exists(path)) {
			return new Dictionary<String, Dictionary<String, Object>>();
		}
		// A JSON literal null deserializes to null, hence the fallback to an empty map; malformed
		// JSON throws from JsonConvert.
		return JsonConvert.DeserializeObject<Dictionary<String, Dictionary<String, Object>>>(File.ReadAllText(path))
			?? new Dictionary<String, Dictionary<String, Object>>();
	}
}
