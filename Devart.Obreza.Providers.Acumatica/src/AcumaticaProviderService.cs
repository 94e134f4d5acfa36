using System;
using System.Collections.Generic;
using Devart.Connectivity;
using Devart.Connectivity.Acumatica;
using Devart.Obreza.Providers.Connectivity;

namespace Devart.Obreza.Providers
{
	public class AcumaticaProviderService : SqlConnectorProviderService
	{
		public override string Type
		{
			get
			{
				return "acumatica";
			}
		}

		public AcumaticaProviderService()
		{
		}

		public override IProvider Create(Dictionary<string, object> parameters)
		{
			// Only a missing domain is rejected here with ProviderException; the credential keys
			// are checked through Get with their own messages.
			if (!parameters.TryGet("domain", out string baseUrl))
			{
				throw new ProviderException("Url is not specified.");
			}

			var authOptions = new AcumaticaAuthenticationOptions
			{
				ClientId = parameters.Get<string>("clientId", "Client Id is not specified."),
				ClientSecret = parameters.Get<string>("clientSecret", "Client Secret is not specified."),
				RefreshToken = parameters.Get<string>("refreshToken", "Token is not specified."),
			};
			
			string endpointName = null;
			string endpointVersion = null;
			
			if (parameters.TryGet("endpoint", out string endpointString) && !String.IsNullOrEmpty(endpointString))
			{
				// The split happens at the last "<>": "Default<>22.200.001" gives name "Default"
				// and version "22.200.001". A non-empty value must contain "<>".
				endpointName = endpointString.Remove(endpointString.LastIndexOf("<>"));
				endpointVersion = endpointString.Substring(endpointString.LastIndexOf("<>") + 2);
			}
			
			var clientConnectionOptions = new AcumaticaConnectorOptions
			{
				BaseUrl = baseUrl,
				AuthenticationOptions = authOptions,
				EndpointName = endpointName,
				EndpointVersion = endpointVersion
			};

			InitSqlConnectorOptions(parameters, clientConnectionOptions);
			
			// Assigned after InitSqlConnectorOptions, so this 180 wins over any timeout that call
			// sets.
			clientConnectionOptions.CommandTimeout = 180;

			var tokenManagerFile = parameters.GetOrDefault<string>("tokenManagerFile", null);
			if (!string.IsNullOrEmpty(tokenManagerFile))
			{
				clientConnectionOptions.TokenServer = "file://" + tokenManagerFile;
			}

			// supportNestedObjects is off unless the parameters supply true.
			return new AcumaticaProvider(clientConnectionOptions) { SupportNestedObjects = parameters.GetOrDefault("supportNestedObjects", false)};
		}

		public override Type GetProviderType(Dictionary<string, object> parameters)
		{
			return typeof(AcumaticaProvider);
		}
		

		/// <summary>
		/// Null when the refresh token is absent or empty; otherwise it is encoded so it can sit
		/// inside a URI.
		/// </summary>
		protected override string GetTokenManagerKey(Dictionary<string, object> parameters)
		{
			var refreshToken = parameters.GetOrDefault<string>("refreshToken", null);
			if (!string.IsNullOrEmpty(refreshToken))
			{
				return UriUtils.EncodeUriParameter(refreshToken);
			}
			return null;
		}
	}
}
