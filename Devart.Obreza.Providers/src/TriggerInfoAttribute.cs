using System;

namespace Devart.Obreza.Providers
{
	/// <summary>
	/// Describes a trigger type: the name shown to the user, the action that polls for its data, and how it polls.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class)]
	public class TriggerInfoAttribute : Attribute
	{
		public TriggerInfoAttribute(string displayName, string actionName, ProviderTriggerType type)
		{
			DisplayName = displayName;
			ActionName = actionName;
			Type = type;
		}

		public string DisplayName { get; }

		public string ActionName { get; }

		public ProviderTriggerType Type { get; }
	}
}
