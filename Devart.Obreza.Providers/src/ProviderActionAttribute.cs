using System;

namespace Devart.Obreza.Providers
{
	/// <summary>
	/// Lists an action on a provider class: the action type, the name it is found by (the type's name
	/// without "Action" unless given), and its place in the list. What the action takes, gives and is
	/// called for the user comes from the attributes of the action type.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
	public class ProviderActionAttribute : ProviderInfoAttribute
	{
		public ProviderActionAttribute(Type actionType, int order)
			: this(actionType, null, order)
		{
		}

		public ProviderActionAttribute(Type actionType, ProviderActionType type)
			: this(actionType, type.ToString(), (int)type)
		{
		}

		public ProviderActionAttribute(Type actionType, string name, ProviderActionType type)
			: this(actionType, name, (int)type)
		{
		}

		public ProviderActionAttribute(Type actionType, string name, int order)
			: base(actionType, name ?? GetActionName(actionType),
				GetTypeAttribute<ActionTypeAttribute>(actionType)?.Value,
				GetTypeAttribute<ActionParametersTypeAttribute>(actionType)?.Value,
				GetTypeAttribute<ActionResultTypeAttribute>(actionType)?.Value ?? ActionResultType.Array)
		{
			Order = order;
			DisplayName = GetTypeAttribute<ActionDisplayNameAttribute>(actionType)?.DisplayName ?? Name;
		}

		private static string GetActionName(Type actionType)
		{
			if (actionType == null)
				return null;
			var name = actionType.Name;
			return name.EndsWith("Action", StringComparison.Ordinal) && name.Length > 6 ? name.Substring(0, name.Length - 6) : name;
		}
	}
}
