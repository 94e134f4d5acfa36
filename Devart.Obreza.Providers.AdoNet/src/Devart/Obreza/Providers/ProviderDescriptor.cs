namespace Devart.Obreza.Providers
{
	/// <summary>
	/// Represents descriptor for all actin implemented by providers.
	/// Contains common provider information.
	/// </summary>
	public class ProviderDescriptor
	{
		private readonly ProviderParametersBase providerParameters;

		/// <summary>
		/// Gets parameters needed to connect to provider
		/// </summary>
		public virtual ProviderParametersBase ProviderParameters
		{
			get { return providerParameters; }
		}

		/// <summary>
		/// Gets supported in common actions
		/// </summary>
		public virtual IActionBase[] SupporedActions { get; set; }
	}
}
