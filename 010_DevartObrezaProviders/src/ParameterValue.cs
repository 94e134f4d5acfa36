namespace Devart.Obreza.Providers
{
	/// <summary>
	/// A named value read from an action's input, with its type and its place among the others.
	/// </summary>
	public class ParameterValue
	{
		public ParameterValue()
		{
		}

		public ParameterValue(string name, object value, ObjectReaderFieldType type, int index)
		{
			Name = name;
			Value = value;
			Type = type;
			Index = index;
		}

		public string Name { get; set; }

		public object Value { get; set; }

		public ObjectReaderFieldType Type { get; set; }

		public int Index { get; set; }
	}
}
