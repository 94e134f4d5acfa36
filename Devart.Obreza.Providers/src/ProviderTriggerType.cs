namespace Devart.Obreza.Providers
{
	/// <summary>
	/// How a trigger finds new data.
	/// </summary>
	public enum ProviderTriggerType
	{
		New = 0,
		PollingTimestamp
	}
}
