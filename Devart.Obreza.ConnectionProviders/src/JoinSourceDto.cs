using System.Collections.Generic;

namespace Devart.Obreza.ConnectionProviders
{
	/// <summary>
	/// A related object joined to a select, with the columns read from it.
	/// </summary>
	public class JoinSourceDto
	{
		private List<string> fColumns = new List<string>();

		public JoinSourceDto()
		{
		}

		public string Name { get; set; }

		public List<string> Columns
		{
			get { return fColumns; }
			set { fColumns = value; }
		}
	}
}
