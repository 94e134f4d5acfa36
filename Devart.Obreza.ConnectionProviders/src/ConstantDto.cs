namespace Devart.Obreza.ConnectionProviders
{
	/// <summary>
	/// A constant value in a query model.
	/// </summary>
	public class ConstantDto : ExpressionDto
	{
		public ConstantDto()
		{
			Type = ExpressionType.Constant;
		}

		public object Value { get; set; }

		public override object Clone()
		{
			return new ConstantDto { Value = Value };
		}
	}
}
