using System;

/// <summary>
/// The former 022_part reads the proxy (SettingsEntry of the former 023_part, named ProxySettings there) as server, port, user and password;
/// The former 023_part reads the same entry as name, id, title and description (WebProxy(name, id), NetworkCredential(title, description)).
/// </summary>
static class ProxySettingsExtensions {
	public static String getServer(this SettingsEntry settings) => settings.GetName();
	public static Int32 getPort(this SettingsEntry settings) => settings.GetId();
	public static String getUser(this SettingsEntry settings) => settings.GetTitle();
	public static String getPassword(this SettingsEntry settings) => settings.GetDescription();
}
