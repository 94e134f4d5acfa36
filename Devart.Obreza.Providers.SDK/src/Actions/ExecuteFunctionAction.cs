/*
 * Defines the action that runs one registered provider method; SDKProvider reads Name as the key
 * into the methods it registered at construction.
 */
using Devart.Obreza.ConnectionProviders.Models;

namespace Devart.Obreza.Providers.SDK.Actions
{
	[ActionDisplayName("Execute Function")]
	[ActionType(new ActionType[] { ActionType.Import, ActionType.Export, ActionType.Raw, ActionType.Derived, ActionType.Internal })]
	public class ExecuteFunctionAction : ActionBase
	{
		[Required(true)]
		[ResolveAttribute("GetFunctions")]
		[RefreshParameters]
		[RefreshSchema]
		[SubType("select")]
		public string Name { get; set; }
	}
}
