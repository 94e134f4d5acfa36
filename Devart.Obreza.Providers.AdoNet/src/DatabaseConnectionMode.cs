/*
 * Declares three connection modes, each with a display label and a stored string value.
 */
namespace Devart.Obreza.Providers.AdoNet
{
  public enum DatabaseConnectionMode
  {
    [Display("Direct")]
    [Value("direct")]
    Direct,

    [Display("Agent")]
    [Value("agent")]
    Agent,

    [Display("Agent with Alias")]
    [Value("agent_alias")]
    AgentWithAlias
  }
}
