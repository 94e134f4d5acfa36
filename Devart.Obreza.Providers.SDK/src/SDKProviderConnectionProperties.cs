/*
 * Holds the connection settings for SDK providers. Alias is required only in alias mode, and
 * ProviderId is shown only in plain agent mode. SDKProviderService.GetProviderType reads
 * ProviderId to choose the provider class.
 */
using System.ComponentModel;
using Devart.Obreza.ConnectionProviders.Models;

namespace Devart.Obreza.Providers.SDK
{
	public class SDKProviderConnectionProperties : ConnectionPropertiesBase
	{
		[Display("Connection Mode")]
		[SubType("connectionMode")]
		[DefaultValue(SDBProviderConnectionMode.Agent)]
		[OrderNumber(1)]
		public SDBProviderConnectionMode ConnectionMode { get; set; }

		[Display("Agent")]
		[Required(true)]
		[SubType("agent")]
		[DependOn("ConnectionMode", new object[] { SDBProviderConnectionMode.Agent, SDBProviderConnectionMode.AgentWithAlias })]
		[Resolve("getAgents")]
		[OrderNumber(2)]
		public object AgentId { get; set; }

		[Display("Alias")]
		[Required(true)]
		[DependOn("ConnectionMode", new object[] { SDBProviderConnectionMode.AgentWithAlias })]
		[OrderNumber(101)]
		public string AgentAlias { get; set; }

		/// <summary>
		/// The default equals the key under which SDKProviderService registers DefaultSdkProvider,
		/// which is its type name.
		/// </summary>
		[Display("ProviderId")]
		[DefaultValue("DefaultSdkProvider")]
		[DependOn("ConnectionMode", new object[] { SDBProviderConnectionMode.Agent })]
		[OrderNumber(3)]
		public string ProviderId { get; set; }
	}
}
