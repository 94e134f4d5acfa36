/*
 * Holds filters combined by one operator. Clone builds a new group and clones each item into a new
 * list, so editing the copy's list leaves the source's list unchanged.
 */
using System.Collections.Generic;
using System.Linq;

namespace Devart.Obreza.ConnectionProviders
{
	/// <summary>
	/// Filters joined by one operator.
	/// </summary>
	public class FilterGroupDto : FilterDto
	{
		private List<FilterDto> fItems = new List<FilterDto>();

		public FilterGroupDto()
		{
			Type = FilterType.Group;
		}

		public GroupOperator Operator { get; set; }

		public List<FilterDto> Items
		{
			get { return fItems; }
			set { fItems = value; }
		}

		public override object Clone()
		{
			// A null Items list stays null in the copy.
			return new FilterGroupDto
			{
				Not = Not,
				Disabled = Disabled,
				Operator = Operator,
				Items = Items?.Select(i => (FilterDto)i.Clone()).ToList()
			};
		}
	}
}
