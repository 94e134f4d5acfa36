using Devart.Connectivity.RestClient;

using Newtonsoft.Json;

#pragma warning disable 649 // Unused fields.
#pragma warning disable 168 // Unused variables.
#pragma warning disable 169 // Unused private members.
#pragma warning disable 108 // Hides inherited member.
#pragma warning disable 105 // has conflict with the using directive.
#pragma warning disable 109 // Redefining a specified member.

namespace Devart.Connectivity
{
	/// <summary>
	/// Represents basic connector options.
	/// </summary>
	public abstract class BaseConnectorOptions
	{
		/// <summary>
		/// Represents utc dates switch.
		/// </summary>
		public bool UtcDates { get; set; }
		/// <summary>
		/// Represents metadata server.
		/// </summary>
		public string MetadataServer { get; set; }
		/// <summary>
		/// Represents request retries on error.
		/// </summary>
		public int FailoverRetries { get; set; }
		/// <summary>
		/// Represents minimal delay on error.
		/// </summary>
		public int ErrorFailoverMinDelay { get; set; }
		/// <summary>
		/// Represents connection timeout.
		/// </summary>
		public int ConnectionTimeout { get; set; }
		/// <summary>
		/// Represent command timeout.
		/// </summary>
		public int CommandTimeout { get; set; }
		/// <summary>
		/// Token server.
		/// </summary>
		public string TokenServer { get; set; }
		/// <summary>
		/// Represents user agent.
		/// </summary>
		public string UserAgent { get; set; }
		/// <summary>
		/// Represents authentication options.
		/// </summary>
		public object AuthenticationOptions { get; set; }
		/// <summary>
		/// Represents hostname of the proxy server.
		/// </summary>
		public string ProxyHost { get; set; }
		/// <summary>
		/// Represents port number on which the proxy server is running.
		/// </summary>
		public int ProxyPort { get; set; }
		/// <summary>
		/// Represents username to be used to authenticate the user against the proxy server.
		/// </summary>
		public string ProxyUser { get; set; }
		/// <summary>
		/// Represents password to be used to authenticate the user against the proxy server.
		/// </summary>
		public string ProxyPassword { get; set; }
		/// <summary>
		/// The base constructor for inheritance.
		/// </summary>
		public BaseConnectorOptions()
		{
			FailoverRetries = 5;
			ErrorFailoverMinDelay = 300;
			ConnectionTimeout = 30;
			CommandTimeout = 60;
			UserAgent = "Devart";
		}
	}
}
