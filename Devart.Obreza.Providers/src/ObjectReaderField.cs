using System.Diagnostics;

namespace Devart.Obreza.Providers
{
	/// <summary>
	/// One field of an <see cref="ObjectReaderSchema"/>: its name, type, position and, for an object or
	/// array field, the schema of what it holds.
	/// </summary>
	[DebuggerDisplay("{Name} {Type}")]
	public class ObjectReaderField
	{
		public ObjectReaderField()
		{
		}

		public ObjectReaderField(string name, ObjectReaderFieldType type, int index)
		{
			Name = name;
			Type = type;
			Index = index;
		}

		public string Name { get; set; }

		public ObjectReaderFieldType Type { get; set; }

		public int Index { get; set; }

		public int Size { get; set; }

		public int Precision { get; set; }

		public int Scale { get; set; }

		public bool IsKey { get; set; }

		public bool IsNullable { get; set; }

		public bool IsRequired { get; set; }

		public bool IsUnique { get; set; }

		public bool IsReadOnly { get; set; }

		public bool IsLong { get; set; }

		public bool IsExpression { get; set; }

		public bool IsAutoIncrement { get; set; }

		public string SchemaName { get; set; }

		public string TableName { get; set; }

		public ObjectReaderSchema Nested { get; set; }

		public ObjectReaderField Copy()
		{
			var copy = (ObjectReaderField)MemberwiseClone();
			copy.Nested = Nested?.Copy();
			return copy;
		}
	}
}
