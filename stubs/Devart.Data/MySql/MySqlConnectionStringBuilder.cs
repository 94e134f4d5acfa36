// Stand-in (not the maker's code) for the maker's MySQL connection string builder: writes MySqlConnector's own keys,
// plus a few the stand-in connection reads itself (Protocol, Unicode, SSH settings, Initialization Command).
using System;
using System.Data.Common;
using Devart.Common;

namespace Devart.Data.MySql
{
	public class MySqlConnectionStringBuilder : DbConnectionStringBuilder
	{
		private string Get(string key) => ContainsKey(key) ? Convert.ToString(this[key]) : null;

		public string Host { get => Get("Server"); set => this["Server"] = value; }
		public int Port { get => Convert.ToInt32(Get("Port") ?? "3306"); set => this["Port"] = value; }
		public string UserId { get => Get("User ID"); set => this["User ID"] = value; }
		public string Password { get => Get("Password"); set => this["Password"] = value; }
		public string Database { get => Get("Database"); set => this["Database"] = value; }
		public bool Unicode { get => Get("Unicode") == bool.TrueString; set => this["Unicode"] = value; }
		public bool TinyAsBoolean { get => Get("Treat Tiny As Boolean") != bool.FalseString; set => this["Treat Tiny As Boolean"] = value; }
		public MySqlProtocol Protocol
		{
			get => Get("Protocol") == null ? MySqlProtocol.Tcp : (MySqlProtocol)Enum.Parse(typeof(MySqlProtocol), Get("Protocol"), true);
			set
			{
				this["Protocol"] = value.ToString();
				if (value == MySqlProtocol.Ssl)
					this["SslMode"] = "Required";
			}
		}
		public int DefaultCommandTimeout { get => Convert.ToInt32(Get("Default Command Timeout") ?? "30"); set => this["Default Command Timeout"] = value; }
		public int ConnectionTimeout { get => Convert.ToInt32(Get("Connection Timeout") ?? "15"); set => this["Connection Timeout"] = value; }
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
		public string SslCACert { get => Get("SslCa"); set => this["SslCa"] = Unwrap(value); }
		public string SslCert { get => Get("SslCert"); set => this["SslCert"] = Unwrap(value); }
		public string SslKey { get => Get("SslKey"); set => this["SslKey"] = Unwrap(value); }
		public string SslTlsProtocol { get => Get("TlsVersion"); set => this["TlsVersion"] = value; }
		public string InitializationCommand { get => Get("Initialization Command"); set => this["Initialization Command"] = value; }
		public bool FoundRows { get => Get("Use Affected Rows") != bool.TrueString; set => this["Use Affected Rows"] = !value; }
		public bool Pooling { get => Get("Pooling") != bool.FalseString; set => this["Pooling"] = value; }

		// A file given in the "[File: path]" form becomes the plain path MySqlConnector reads.
		internal static string Unwrap(string value)
		{
			if (value != null && value.StartsWith("[File:", StringComparison.OrdinalIgnoreCase) && value.EndsWith("]"))
				return value.Substring(6, value.Length - 7).Trim();
			return value;
		}
	}
}
