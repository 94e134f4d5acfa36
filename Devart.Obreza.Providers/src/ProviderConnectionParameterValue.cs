namespace Devart.Obreza.Providers
{
	/// <summary>
	/// Represents an enumeration editor value.
	/// </summary>
	public class ProviderConnectionParameterValue
	{
		string display;
		object value;
		bool hidden;

		/// <summary>
		/// The value title.
		/// </summary>
		public string DisplayName
		{
			get => display;
			set => display = value;
		}

		/// <summary>
		/// The value itself.
		/// </summary>
		public object Value
		{
			get => value;
			set => this.value = value;
		}

		/// <summary>
		/// Hides the value.
		/// </summary>
		public bool Hidden
		{
			get => hidden;
			set => hidden = value;
		}
	}
}
