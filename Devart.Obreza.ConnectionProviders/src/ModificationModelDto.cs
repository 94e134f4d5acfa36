namespace Devart.Obreza.ConnectionProviders
{
	/// <summary>
	/// An insert, update or delete of one source: the values set, the rows it applies to, and the
	/// expressions it gives back.
	/// </summary>
	public class ModificationModelDto
	{
		public ModificationModelDto()
		{
		}

		public ModificationAction Action { get; set; }

		public string Source { get; set; }

		public ModificationValueDto[] Values { get; set; }

		public FilterGroupDto Filter { get; set; }

		public ExpressionDto[] Returning { get; set; }

		public ColumnRefDto[] PrimaryKey { get; set; }
	}

	/// <summary>
	/// A column an insert or update sets, and the value it sets.
	/// </summary>
	public class ModificationValueDto
	{
		public ModificationValueDto()
		{
		}

		public ColumnRefDto Column { get; set; }

		public ExpressionDto Value { get; set; }
	}
}
