/*
 * Defines the connection modes offered by SDKProviderConnectionProperties.ConnectionMode, each
 * with a display label and a stored value.
 */
namespace Devart.Obreza.Providers.SDK
{
	public enum SDBProviderConnectionMode
	{
		[Display("Agent")]
		[Value("agent")]
		Agent = 0,

		[Display("Agent with Alias")]
		[Value("agent_alias")]
		AgentWithAlias = 1
	}
}
