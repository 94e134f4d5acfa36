using System.Collections.Generic;

namespace Devart.Obreza.Providers
{
	/// <summary>
	/// The fields of the rows an <see cref="IObjectReader"/> gives, in order. A reader with a schema
	/// may leave the property names out of its stream: the field at the current index names the value.
	/// </summary>
	public class ObjectReaderSchema
	{
		private readonly List<ObjectReaderField> fields = new List<ObjectReaderField>();

		public ObjectReaderSchema()
		{
		}

		public List<ObjectReaderField> Fields => fields;

		public bool IsEmpty => fields.Count == 0;

		public ObjectReaderField Add(string name, ObjectReaderFieldType type)
		{
			var field = new ObjectReaderField(name, type, fields.Count);
			fields.Add(field);
			return field;
		}

		public ObjectReaderField Add(ObjectReaderField field)
		{
			fields.Add(field);
			return field;
		}

		/// <summary>
		/// Changes the type of every field (nested ones too) typed <paramref name="from"/> to <paramref name="to"/>.
		/// </summary>
		public void RemapFields(ObjectReaderFieldType from, ObjectReaderFieldType to)
		{
			foreach (var field in fields)
			{
				if (field.Type == from)
					field.Type = to;
				field.Nested?.RemapFields(from, to);
			}
		}

		public ObjectReaderSchema Copy()
		{
			var copy = new ObjectReaderSchema();
			foreach (var field in fields)
				copy.fields.Add(field.Copy());
			return copy;
		}
	}
}
