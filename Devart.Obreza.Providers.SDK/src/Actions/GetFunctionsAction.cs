/*
 * Defines an action with no settings; SDKProvider answers it with the list of its registered
 * methods.
 */
namespace Devart.Obreza.Providers.SDK.Actions
{
	[ActionDisplayName("Get Functions")]
	public class GetFunctionsAction : ActionBase
	{

	}
}
