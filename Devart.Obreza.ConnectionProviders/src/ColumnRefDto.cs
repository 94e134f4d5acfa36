namespace Devart.Obreza.ConnectionProviders
{
	/// <summary>
	/// A column of a source (table or alias) in a query model.
	/// </summary>
	public class ColumnRefDto : ExpressionDto
	{
		public ColumnRefDto()
		{
			Type = ExpressionType.Column;
		}

		public string Source { get; set; }

		public string Column { get; set; }

		public ProviderDataType DataType { get; set; }

		public override object Clone()
		{
			return new ColumnRefDto { Source = Source, Column = Column, DataType = DataType };
		}
	}
}
