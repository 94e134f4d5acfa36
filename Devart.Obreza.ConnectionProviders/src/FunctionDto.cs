using System.Collections.Generic;
using System.Linq;

namespace Devart.Obreza.ConnectionProviders
{
	/// <summary>
	/// A function call (or operator) of a query model, with its arguments.
	/// </summary>
	public class FunctionDto : ExpressionDto
	{
		public FunctionDto()
		{
			Type = ExpressionType.Function;
		}

		public string Name { get; set; }

		public List<ExpressionDto> Values { get; set; }

		public override object Clone()
		{
			return new FunctionDto { Name = Name, Values = Values?.Select(v => (ExpressionDto)v?.Clone()).ToList() };
		}
	}
}
