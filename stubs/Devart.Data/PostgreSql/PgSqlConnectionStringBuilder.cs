// Stand-in (not the maker's code) for the maker's PostgreSQL connection string builder: writes Npgsql's own keys, plus a
// few the stand-in connection reads itself (Schema, Unicode, SSH settings, Initialization Command).
using System;
using System.Data.Common;

namespace Devart.Data.PostgreSql
{
	public class PgSqlConnectionStringBuilder : DbConnectionStringBuilder
	{
		private string Get(string key) => ContainsKey(key) ? Convert.ToString(this[key]) : null;

		public string Host { get => Get("Host"); set => this["Host"] = value; }
		public int Port { get => Convert.ToInt32(Get("Port") ?? "5432"); set => this["Port"] = value; }
		public string UserId { get => Get("Username"); set => this["Username"] = value; }
		public string Password { get => Get("Password"); set => this["Password"] = value; }
		public string Database { get => Get("Database"); set => this["Database"] = value; }
		public string Schema { get => Get("Schema"); set => this["Schema"] = value; }
		public bool Unicode { get => Get("Unicode") == bool.TrueString; set => this["Unicode"] = value; }
		public int ConnectionTimeout { get => Convert.ToInt32(Get("Timeout") ?? "15"); set => this["Timeout"] = value; }
		public int DefaultCommandTimeout { get => Convert.ToInt32(Get("Command Timeout") ?? "30"); set => this["Command Timeout"] = value; }
		public SshAuthenticationType SshAuthenticationType
		{
			get => Get("SSH Authentication Type") == null ? SshAuthenticationType.Password : (SshAuthenticationType)Enum.Parse(typeof(SshAuthenticationType), Get("SSH Authentication Type"));
			set => this["SSH Authentication Type"] = value.ToString();
		}
		public string SshHost { get => Get("SSH Host"); set => this["SSH Host"] = value; }
		public int SshPort { get => Convert.ToInt32(Get("SSH Port") ?? "22"); set => this["SSH Port"] = value; }
		public string SshUser { get => Get("SSH User"); set => this["SSH User"] = value; }
		public string SshPassword { get => Get("SSH Password"); set => this["SSH Password"] = value; }
		public string SshPrivateKey { get => Get("SSH Private Key"); set => this["SSH Private Key"] = value; }
		public string SshPassphrase { get => Get("SSH Passphrase"); set => this["SSH Passphrase"] = value; }
		public SslMode SslMode
		{
			get => Get("SSL Mode") == null ? SslMode.Prefer : (SslMode)Enum.Parse(typeof(SslMode), Get("SSL Mode"), true);
			set => this["SSL Mode"] = value.ToString();
		}
		public string SslCACert { get => Get("Root Certificate"); set => this["Root Certificate"] = Unwrap(value); }
		public string SslCert { get => Get("SSL Certificate"); set => this["SSL Certificate"] = Unwrap(value); }
		public string SslKey { get => Get("SSL Key"); set => this["SSL Key"] = Unwrap(value); }
		// Npgsql leaves the TLS version to the system; the value is only kept.
		public string SslTlsProtocol { get; set; }
		public string InitializationCommand { get => Get("Initialization Command"); set => this["Initialization Command"] = value; }
		public bool Pooling { get => Get("Pooling") != bool.FalseString; set => this["Pooling"] = value; }
		public int MaxPoolSize { get => Convert.ToInt32(Get("Maximum Pool Size") ?? "100"); set => this["Maximum Pool Size"] = value; }

		// A file given in the "[File: path]" form becomes the plain path Npgsql reads.
		internal static string Unwrap(string value)
		{
			if (value != null && value.StartsWith("[File:", StringComparison.OrdinalIgnoreCase) && value.EndsWith("]"))
				return value.Substring(6, value.Length - 7).Trim();
			return value;
		}
	}
}
