namespace Devart.Obreza.Providers
{
	/// <summary>
	/// The base of the triggers: classes whose public properties are the trigger's options, listed on
	/// a provider with <see cref="ProviderTriggerAttribute"/>.
	/// </summary>
	public abstract class TriggerBase
	{
		protected TriggerBase()
		{
		}
	}
}
