namespace Devart.Obreza.Providers
{
	/// <summary>
	/// An action of a provider: a class whose public properties are the action's options, found by
	/// name through the <see cref="ProviderActionAttribute"/> list of the provider.
	/// </summary>
	public interface IActionBase
	{
	}
}
