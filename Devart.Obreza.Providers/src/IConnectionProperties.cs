namespace Devart.Obreza.Providers
{
	/// <summary>
	/// The connection properties of a provider: a class whose public properties are the settings a
	/// connection takes, listed on the provider with <see cref="ConnectionPropertiesAttribute"/>.
	/// </summary>
	public interface IConnectionProperties
	{
	}
}
