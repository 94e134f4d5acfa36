using System.Diagnostics;

namespace Devart.Obreza.ConnectionProviders
{
	/// <summary>
	/// The base of what a data source describes (objects, fields, relations): a name and the facts about it.
	/// </summary>
	[DebuggerDisplay("{Name}")]
	public abstract class ObjectBaseDto
	{
		protected ObjectBaseDto()
		{
		}

		public string Name { get; set; }

		public PropertiesDto Properties { get; set; }
	}
}
