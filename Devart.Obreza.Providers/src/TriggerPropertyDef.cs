namespace Devart.Obreza.Providers
{
	/// <summary>
	/// Describes one option of a trigger.
	/// </summary>
	public class TriggerPropertyDef : ProviderPropertyDef
	{
		public TriggerPropertyDef()
		{
		}
	}
}
