using System.Collections.Generic;

namespace Devart.Obreza.Providers
{
	/// <summary>
	/// Describes a trigger of a provider: its name, the action that polls for it, its options and parameters.
	/// </summary>
	public class ProviderTriggerDef
	{
		private readonly List<TriggerPropertyDef> properties = new List<TriggerPropertyDef>();

		public ProviderTriggerDef(string name, string displayName, ProviderTriggerType type)
		{
			Name = name;
			DisplayName = displayName;
			Type = type;
		}

		public string Name { get; }

		public string DisplayName { get; }

		public ProviderTriggerType Type { get; }

		public int Order { get; set; }

		public bool RenameParameters { get; set; }

		public string ActionName { get; set; }

		public List<TriggerPropertyDef> Properties => properties;

		public ProviderTriggerParameterDef[] Parameters { get; set; }
	}
}
