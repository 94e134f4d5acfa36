// Stand-in (not the maker's code) for the maker's SQL Server connection string builder: writes SqlClient's own keys, plus
// the Initialization Command the stand-in connection runs after opening.
using System;
using System.Data.Common;

namespace Devart.Data.SqlServer
{
	public class SqlConnectionStringBuilder : DbConnectionStringBuilder
	{
		private string Get(string key) => ContainsKey(key) ? Convert.ToString(this[key]) : null;

		public bool IntegratedSecurity { get => Get("Integrated Security") == bool.TrueString; set => this["Integrated Security"] = value; }
		public string UserID { get => Get("User ID"); set => this["User ID"] = value; }
		public string Password { get => Get("Password"); set => this["Password"] = value; }
		public string DataSource { get => Get("Data Source"); set => this["Data Source"] = value; }
		public string InitialCatalog { get => Get("Initial Catalog"); set => this["Initial Catalog"] = value; }
		public bool Encrypt { get => Get("Encrypt") == bool.TrueString; set => this["Encrypt"] = value; }
		public bool TrustServerCertificate { get => Get("TrustServerCertificate") == bool.TrueString; set => this["TrustServerCertificate"] = value; }
		public int ConnectTimeout { get => Convert.ToInt32(Get("Connect Timeout") ?? "15"); set => this["Connect Timeout"] = value; }
		public bool Pooling { get => Get("Pooling") != bool.FalseString; set => this["Pooling"] = value; }
		public int MaxPoolSize { get => Convert.ToInt32(Get("Max Pool Size") ?? "100"); set => this["Max Pool Size"] = value; }
		// SqlClient takes the command timeout per command; the value is only kept.
		public int DefaultCommandTimeout { get; set; }
		public bool ConnectionReset { get => Get("Connection Reset") != bool.FalseString; set => this["Connection Reset"] = value; }
		public bool MultipleActiveResultSets { get => Get("MultipleActiveResultSets") == bool.TrueString; set => this["MultipleActiveResultSets"] = value; }
		public string InitializationCommand { get => Get("Initialization Command"); set => this["Initialization Command"] = value; }
	}
}
