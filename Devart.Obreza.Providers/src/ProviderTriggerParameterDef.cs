namespace Devart.Obreza.Providers
{
	/// <summary>
	/// A parameter a trigger hands to its action, with its initial value.
	/// </summary>
	public class ProviderTriggerParameterDef
	{
		public ProviderTriggerParameterDef(string name, ProviderTriggerParameterType type, object initialValue)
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
