namespace Devart.Obreza.Providers
{
	/// <summary>
	/// Represents a connection parameter visibility constraint, 
	/// describing a property value that controls this parameter visibility.
	/// </summary>
	public class ProviderConnectionParameterDependOn
	{
		string property;
		object[] values;

		/// <summary>
		/// The property name.
		/// </summary>
		public string Property
		{
			get => property;
			set => property = value;
		}

		/// <summary>
		/// The values that control parameter visibility.
		/// </summary>
		public object[] Values
		{
			get => values;
			set => values = value;
		}
	}
}
