/*
 * One ordering expression with its direction and disabled flags. Clone copies both flags and
 * clones the expression through its own Clone, leaving a null expression null.
 */
using System;

namespace Devart.Obreza.ConnectionProviders
{
	/// <summary>
	/// One expression a query model orders by.
	/// </summary>
	public class OrderByColumn : ICloneable
	{
		public OrderByColumn()
		{
		}

		public OrderByColumn(ExpressionDto expression)
		{
			Expression = expression;
		}

		public ExpressionDto Expression { get; set; }

		public bool Descending { get; set; }

		public bool Disabled { get; set; }

		public object Clone()
		{
			return new OrderByColumn((ExpressionDto)Expression?.Clone()) { Descending = Descending, Disabled = Disabled };
		}
	}
}
