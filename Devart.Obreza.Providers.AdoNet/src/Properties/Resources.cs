namespace Devart.Obreza.Providers.AdoNet.Properties
{
	/// <summary>
	/// Messages of the ADO.NET provider.
	/// </summary>
	internal static class Resources
	{
		public const string TableIsReadOnly1 = "Table ";
		public const string TableIsReadOnly2 = " is read-only.";
	}
}
