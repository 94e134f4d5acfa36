/*
 * Parameterless action with no properties; only its class and display name identify it.
 */
namespace Devart.Obreza.Providers.AdoNet
{
	[ActionDisplayName("Get Reserved Words")]
	public class GetReservedWordsAction : IActionBase
  {
		public GetReservedWordsAction()
		{
		}
	}
}
