// Stand-in (not the maker's code): no Oracle client is served here, so the Oracle classes are plain stand-ins that let the
// provider's code run up to opening a connection, which is refused.
using System;
using System.Data.Common;
using Devart.Common;

namespace Devart.Data.Oracle
{
	public class OracleConnectionStringBuilder : DbConnectionStringBuilder
	{
		private string Get(string key) => ContainsKey(key) ? Convert.ToString(this[key]) : null;

		public string Server { get => Get("Server"); set => this["Server"] = value; }
		public int Port { get => Convert.ToInt32(Get("Port") ?? "1521"); set => this["Port"] = value; }
		public string Sid { get => Get("SID"); set => this["SID"] = value; }
		public string ServiceName { get => Get("Service Name"); set => this["Service Name"] = value; }
		public string UserId { get => Get("User Id"); set => this["User Id"] = value; }
		public string Password { get => Get("Password"); set => this["Password"] = value; }
		public OracleConnectMode ConnectMode { get => Get("Connect Mode") == null ? OracleConnectMode.Default : (OracleConnectMode)Enum.Parse(typeof(OracleConnectMode), Get("Connect Mode")); set => this["Connect Mode"] = value.ToString(); }
		public bool Unicode { get => Get("Unicode") == bool.TrueString; set => this["Unicode"] = value; }
		public bool TrimFixedChar { get => Get("Trim Fixed Char") == bool.TrueString; set => this["Trim Fixed Char"] = value; }
		public OracleNumberMappingCollection NumberMappings { get; } = new OracleNumberMappingCollection();
		public int DefaultCommandTimeout { get => Convert.ToInt32(Get("Default Command Timeout") ?? "0"); set => this["Default Command Timeout"] = value; }
		public int ConnectionTimeout { get => Convert.ToInt32(Get("Connection Timeout") ?? "15"); set => this["Connection Timeout"] = value; }
		public SshAuthenticationType SshAuthenticationType { get => Get("SSH Authentication Type") == null ? SshAuthenticationType.Password : (SshAuthenticationType)Enum.Parse(typeof(SshAuthenticationType), Get("SSH Authentication Type")); set => this["SSH Authentication Type"] = value.ToString(); }
		public string SshHost { get => Get("SSH Host"); set => this["SSH Host"] = value; }
		public int SshPort { get => Convert.ToInt32(Get("SSH Port") ?? "22"); set => this["SSH Port"] = value; }
		public string SshUser { get => Get("SSH User"); set => this["SSH User"] = value; }
		public string SshPassword { get => Get("SSH Password"); set => this["SSH Password"] = value; }
		public string SshPrivateKey { get => Get("SSH Private Key"); set => this["SSH Private Key"] = value; }
		public string SshPassphrase { get => Get("SSH Passphrase"); set => this["SSH Passphrase"] = value; }
		public string SslCert { get => Get("SSL Cert"); set => this["SSL Cert"] = value; }
		public string SslKey { get => Get("SSL Key"); set => this["SSL Key"] = value; }
		public string SslServerCertDN { get => Get("SSL Server Cert DN"); set => this["SSL Server Cert DN"] = value; }
		public string InitializationCommand { get => Get("Initialization Command"); set => this["Initialization Command"] = value; }
		public bool Direct { get => Get("Direct") != bool.FalseString; set => this["Direct"] = value; }
		public bool Pooling { get => Get("Pooling") != bool.FalseString; set => this["Pooling"] = value; }
	}
}
