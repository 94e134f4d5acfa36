// Stand-in (not the maker's code) for the maker's SQLite connection string builder: writes Mono.Data.Sqlite's own keys,
// plus a few the stand-in connection reads itself.
using System;
using System.Data.Common;

namespace Devart.Data.SQLite
{
	public class SQLiteConnectionStringBuilder : DbConnectionStringBuilder
	{
		private string Get(string key) => ContainsKey(key) ? Convert.ToString(this[key]) : null;

		public string DataSource { get => Get("Data Source"); set => this["Data Source"] = value; }
		public JournalMode JournalMode
		{
			get => Get("Journal Mode") == null ? JournalMode.Delete : (JournalMode)Enum.Parse(typeof(JournalMode), Get("Journal Mode"), true);
			set => this["Journal Mode"] = value.ToString();
		}
		public bool FailIfMissing { get => Get("FailIfMissing") == bool.TrueString; set => this["FailIfMissing"] = value; }
		public bool BinaryGUID { get => Get("BinaryGUID") != bool.FalseString; set => this["BinaryGUID"] = value; }
		public bool Pooling { get => Get("Pooling") == bool.TrueString; set => this["Pooling"] = value; }
		public int MinPoolSize { get => Convert.ToInt32(Get("Min Pool Size") ?? "0"); set => this["Min Pool Size"] = value; }
		public EncryptionMode Encryption
		{
			get => Get("Encryption") == null ? EncryptionMode.None : (EncryptionMode)Enum.Parse(typeof(EncryptionMode), Get("Encryption"), true);
			set => this["Encryption"] = value.ToString();
		}
		public string Password { get => Get("Password"); set => this["Password"] = value; }
		public string InitializationCommand { get => Get("Initialization Command"); set => this["Initialization Command"] = value; }
		public string Attach { get => Get("Attach"); set => this["Attach"] = value; }
	}
}
