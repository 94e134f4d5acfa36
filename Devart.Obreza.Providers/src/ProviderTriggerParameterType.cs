namespace Devart.Obreza.Providers
{
	/// <summary>
	/// Where the value of a trigger parameter comes from.
	/// </summary>
	public enum ProviderTriggerParameterType
	{
		Constant = 0
	}
}
