namespace Devart.Obreza.Providers
{
	/// <summary>
	/// Contains needed information to connect to provider
	/// </summary>
	public class ProviderParametersBase { }
}
