namespace Devart.Obreza.Providers.AdoNet
{
	/// <summary>
	/// One column value of an input row, as the generated INSERT, UPDATE, DELETE and lookup commands bind it.
	/// </summary>
	public class ParameterValue
	{
		public ParameterValue()
		{
		}

		public ParameterValue(string column, object value, ObjectReaderFieldType type, int index)
		{
			Column = column;
			Name = column;
			Value = value;
			Type = type;
			Index = index;
		}

		/// <summary>
		/// The position of the value in its row; the bound parameter's name is made from it.
		/// </summary>
		public int Index { get; set; }

		/// <summary>
		/// The column name as it goes into the statement.
		/// </summary>
		public string Name { get; set; }

		/// <summary>
		/// The column the value belongs to.
		/// </summary>
		public string Column { get; set; }

		public object Value { get; set; }

		public ObjectReaderFieldType Type { get; set; }

		/// <summary>
		/// Whether the column identifies the row (it goes into the WHERE clause of an update).
		/// </summary>
		public bool IsKey { get; set; }

		public bool IsInKeyClause => IsKey;

		public bool IsInSetClause => !IsKey;
	}
}
