using System;

namespace Devart.Obreza.ConnectionProviders
{
	/// <summary>
	/// The base of the expressions of a query model: a column, a function call, a constant or a parameter.
	/// </summary>
	public abstract class ExpressionDto : ICloneable
	{
		private ExpressionType fType;

		protected ExpressionDto()
		{
		}

		public ExpressionType Type
		{
			get { return fType; }
			protected set { fType = value; }
		}

		public abstract object Clone();
	}
}
