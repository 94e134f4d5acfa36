using System;
using System.Diagnostics;
using System.Reflection;
using System.IO;

using Devart.Connectivity.RestClient;

using Newtonsoft.Json;

#pragma warning disable 649 // Unused fields.
#pragma warning disable 168 // Unused variables.
#pragma warning disable 169 // Unused private members.
#pragma warning disable 108 // Hides inherited member.
#pragma warning disable 105 // has conflict with the using directive.
#pragma warning disable 109 // Redefining a specified member.

namespace Devart.Connectivity
{
	/// <summary>
	/// Represents metadata relation.
	/// </summary>
	[DebuggerDisplay("{Name}: {Object.Name}.{Field.Name} - {RelatedObject}.{RelatedField}")]
	public class MetadataRelation : IMetadataRelation, IMetadataSerializable
	{
		/// <summary>
		/// Represents metadata relation name.
		/// </summary>
		public string Name { get; set; }
		/// <summary>
		/// Represents parent object instance.
		/// </summary>
		public IMetadataObject Object { get; set; }
		/// <summary>
		/// Represents parent object field instance.
		/// </summary>
		public IMetadataObjectField Field { get; set; }
		/// <summary>
		/// Represents related object name.
		/// </summary>
		public string RelatedObject { get; set; }
		/// <summary>
		/// Represents related object field name.
		/// </summary>
		public string RelatedField { get; set; }
		/// <summary>
		/// Represents relation cascade behavior.
		/// </summary>
		public bool CascadeDelete { get; set; }
		/// <summary>
		/// Represents relation polymorphic behavior.
		/// </summary>
		public bool Polymorphic { get; set; }
		/// <summary>
		/// Represents relation reference to list.
		/// </summary>
		public string[] ReferenceTo { get; set; }
		/// <summary>
		/// Foreign key constraint name.
		/// </summary>
		public string ForeignKeyName
		{
			get
			{
				string name = "FK_" + Object.Name + "_" + Field.Name + "_" + RelatedObject + "_" + RelatedField;
				if (!string.IsNullOrEmpty(Name))
					name += "_" + Name;
				return name;
			}
		}

		/// <summary>
		/// Read relation from buffer.
		/// </summary>
		/// <param name="reader">Binary reader.</param>
		public virtual void Read(BinaryReader reader)
		{
			Name = reader.ReadString();
			Field = Object.GetField(reader.ReadString());
			RelatedObject = reader.ReadString();
			RelatedField = reader.ReadString();
			CascadeDelete = reader.ReadBoolean();
			Polymorphic = reader.ReadBoolean();

			var length = reader.ReadInt32();
			if (length > 0)
			{
				ReferenceTo = new string[length];

				for (var i = 0; i < ReferenceTo.Length; i++)
				{
					var value = reader.ReadString();
					ReferenceTo[i] = value;
				}
			}
		}
		/// <summary>
		/// Write relation to buffer.
		/// </summary>
		/// <param name="writer">Binary writer.</param>
		public virtual void Write(BinaryWriter writer)
		{
			writer.Write(Name);
			writer.Write(Field.Name);
			writer.Write(RelatedObject);
			writer.Write(RelatedField);
			writer.Write(CascadeDelete);
			writer.Write(Polymorphic);
			if (ReferenceTo != null && ReferenceTo.Length > 0)
			{
				writer.Write(ReferenceTo.Length);
				foreach (var item in ReferenceTo)
					writer.Write(item);
			}
			else
				writer.Write(0);
		}
	}
}
