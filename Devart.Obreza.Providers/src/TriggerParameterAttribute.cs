using System;

namespace Devart.Obreza.Providers
{
	/// <summary>
	/// Marks a trigger property as a parameter handed to the trigger's action, with its initial value.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property)]
	public class TriggerParameterAttribute : Attribute
	{
		public TriggerParameterAttribute(string name, ProviderTriggerParameterType type, object initialValue)
		{
			Name = name;
			Type = type;
			InitialValue = initialValue;
		}

		public string Name { get; }

		public ProviderTriggerParameterType Type { get; }

		public object InitialValue { get; }
	}
}
