namespace Devart.Obreza.Providers
{
	/// <summary>
	/// The base of the connection properties of the ADO.NET providers.
	/// </summary>
	public abstract class AdoNetConnectionProperties : ConnectionPropertiesBase
	{
		protected AdoNetConnectionProperties()
		{
		}
	}
}
