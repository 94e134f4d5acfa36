using System.Collections.Generic;

namespace Devart.Obreza.Providers
{
	/// <summary>
	/// Describes an action of a provider: its name, what it takes and gives, and its options.
	/// </summary>
	public class ProviderActionDef
	{
		private readonly List<ActionPropertyDef> properties = new List<ActionPropertyDef>();

		public ProviderActionDef(string name, string displayName, ActionType[] actionTypes, ActionParametersType[] actionParametersTypes, string resultType)
		{
			Name = name;
			DisplayName = displayName;
			ActionTypes = actionTypes;
			ActionParametersTypes = actionParametersTypes;
			ResultType = resultType;
		}

		public string Name { get; }

		public string DisplayName { get; }

		public ActionType[] ActionTypes { get; }

		public ActionParametersType[] ActionParametersTypes { get; }

		public string ResultType { get; }

		public int Order { get; set; }

		public List<ActionPropertyDef> Properties => properties;
	}
}
