namespace Devart.Obreza.ConnectionProviders
{
	/// <summary>
	/// One value a field of an enumeration type may take.
	/// </summary>
	public class EnumValueDto
	{
		public EnumValueDto()
		{
		}

		public string Value { get; set; }
	}
}
