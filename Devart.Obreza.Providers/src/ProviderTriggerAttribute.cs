/*
 * Holds one trigger entry of a provider class, filled once in the constructor from its arguments
 * and the trigger type's TriggerInfoAttribute, with GetTriggerName giving the default name.
 */
using System;
using System.Linq;

namespace Devart.Obreza.Providers
{
	/// <summary>
	/// Lists a trigger on a provider class. Name and display name default to those of the trigger
	/// type (its name without "Trigger", its <see cref="TriggerInfoAttribute"/>).
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
	public class ProviderTriggerAttribute : Attribute
	{
		public ProviderTriggerAttribute(Type triggerType, string name, string displayName, int order, bool disabled)
		{
			StoredType = triggerType;
			var info = triggerType?.GetCustomAttributes(typeof(TriggerInfoAttribute), true).OfType<TriggerInfoAttribute>().FirstOrDefault();
			Name = name ?? GetTriggerName(triggerType);
			// Falls back from the argument to the TriggerInfoAttribute and then to Name.
			DisplayName = displayName ?? info?.DisplayName ?? Name;
			ActionName = info?.ActionName;
			Type = info?.Type ?? ProviderTriggerType.New;
			Order = order;
			// A null trigger type always disables the entry, whatever disabled says.
			Disabled = disabled || triggerType == null;
		}

		public Type StoredType { get; }

		public string Name { get; }

		public string DisplayName { get; }

		public string ActionName { get; set; }

		public ProviderTriggerType Type { get; set; }

		public int Order { get; }

		public bool Disabled { get; }

		public bool RenameParameters { get; set; }

		private static string GetTriggerName(Type triggerType)
		{
			if (triggerType == null)
				return null;
			var name = triggerType.Name;
			// OrdersTrigger gives Orders; a class named just Trigger keeps its name, so the result
			// is never empty.
			return name.EndsWith("Trigger", StringComparison.Ordinal) && name.Length > 7 ? name.Substring(0, name.Length - 7) : name;
		}
	}
}
