// Stand-in (not the maker's code; see README.txt) for the maker's parsed connection string: the key/value pairs of
// a connection string, read case-insensitively; as the options of a connector service it carries the connector
// settings (timeouts, UTC dates, cache folder) read from the same string.
using System;
using System.Collections.Generic;
using System.Data.Common;
using Devart.Connectivity;

namespace Devart.Data
{
	public class DbConnectionOptions : SqlConnectorOptions
	{
		private readonly Dictionary<string, string> values = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

		public DbConnectionOptions(string connectionString)
		{
			ConnectionString = connectionString ?? string.Empty;
			var builder = new DbConnectionStringBuilder { ConnectionString = ConnectionString };
			foreach (string key in builder.Keys)
				values[key.Replace(" ", string.Empty)] = Convert.ToString(builder[key]);
			UtcDates = GetBool("UtcDates", false);
			ConnectionTimeout = GetInt("ConnectionTimeout", 15);
			CommandTimeout = GetInt("DefaultCommandTimeout", 60);
			CacheFolder = GetString("CacheFolder", null);
		}

		public string ConnectionString { get; }

		// Keys are read without their blanks: "Company File" and "CompanyFile" are one key.
		public string this[string key] => GetString(key, null);

		public bool ContainsKey(string key) => values.ContainsKey(key.Replace(" ", string.Empty));

		public string GetString(string key, string defaultValue) => values.TryGetValue(key.Replace(" ", string.Empty), out string value) ? value : defaultValue;

		public bool GetBool(string key, bool defaultValue)
		{
			string value = GetString(key, null);
			return string.IsNullOrEmpty(value) ? defaultValue : Convert.ToBoolean(value);
		}

		public int GetInt(string key, int defaultValue)
		{
			string value = GetString(key, null);
			return string.IsNullOrEmpty(value) ? defaultValue : Convert.ToInt32(value);
		}
	}
}
