using System.Collections.Generic;

namespace Devart.Obreza.ConnectionProviders
{
	/// <summary>
	/// The columns a select of one table orders by.
	/// </summary>
	public class OrderByDto
	{
		private List<OrderByField> fFields = new List<OrderByField>();

		public OrderByDto()
		{
		}

		public List<OrderByField> Fields
		{
			get { return fFields; }
			set { fFields = value; }
		}
	}

	/// <summary>
	/// A column of a source to order by.
	/// </summary>
	public class OrderByField
	{
		public OrderByField()
		{
		}

		public string Source { get; set; }

		public string Column { get; set; }

		public bool Desc { get; set; }
	}
}
