using System;
using System.Diagnostics;
using System.Data;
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
	/// Represents metadata field.
	/// </summary>
	[DebuggerDisplay("{Name} ({DbType})")]
	public class MetadataField : IMetadataObjectField, IMetadataArgument, IMetadataColumn, IMetadataSerializable
	{
		private static readonly IMetadataEnumValue[] EmptyEnumValues = new IMetadataEnumValue[0];

		private string uniqueKeyName;

		/// <summary>
		/// Initializes field instance.
		/// </summary>
		public MetadataField()
		{
			EnumValues = EmptyEnumValues;

			Sortable = true;
			Filterable = true;
			Createable = true;
			Updateable = true;
			Groupable = true;
			Hidden = false;
			Array = false;
		}

		/// <summary>
		/// Represents metadata field name.
		/// </summary>
		public string Name { get; set; }
		/// <summary>
		/// Represents metadata field flags.
		/// </summary>
		public FieldFlags Flags { get; set; }

		/// <summary>
		/// Represents metadata field required flag.
		/// </summary>
		public bool Required { get { return GetFlag(FieldFlags.Required); } set { SetFlag(FieldFlags.Required, value); } }
		/// <summary>
		/// Represents metadata field custom flag.
		/// </summary>
		public bool Custom { get { return GetFlag(FieldFlags.Custom); } set { SetFlag(FieldFlags.Custom, value); } }
		/// <summary>
		/// Represents metadata field external id flag.
		/// </summary>
		public bool ExternalId { get { return GetFlag(FieldFlags.ExternalId); } set { SetFlag(FieldFlags.ExternalId, value); } }
		/// <summary>
		/// Represents metadata field computed flag.
		/// </summary>
		public bool Computed { get { return GetFlag(FieldFlags.Computed); } set { SetFlag(FieldFlags.Computed, value); } }
		/// <summary>
		/// Represents metadata field nullable flag.
		/// </summary>
		public bool Nullable { get { return GetFlag(FieldFlags.Nullable); } set { SetFlag(FieldFlags.Nullable, value); } }
		/// <summary>
		/// Represents metadata field primary flag.
		/// </summary>
		public bool Primary { get { return GetFlag(FieldFlags.Primary); } set { SetFlag(FieldFlags.Primary, value); } }
		/// <summary>
		/// Represents metadata field unique flag.
		/// </summary>
		public bool Unique { get { return GetFlag(FieldFlags.Unique); } set { SetFlag(FieldFlags.Unique, value); } }
		/// <summary>
		/// Represents metadata field defaulted flag.
		/// </summary>
		public bool HasDefault { get { return GetFlag(FieldFlags.Defaulted); } set { SetFlag(FieldFlags.Defaulted, value); } }
		/// <summary>
		/// Represents metadata field sortable flag.
		/// </summary>
		public bool Sortable { get { return GetFlag(FieldFlags.Sortable); } set { SetFlag(FieldFlags.Sortable, value); } }
		/// <summary>
		/// Represents metadata field filterable flag.
		/// </summary>
		public bool Filterable { get { return GetFlag(FieldFlags.Filterable); } set { SetFlag(FieldFlags.Filterable, value); } }
		/// <summary>
		/// Represents metadata field groupable flag.
		/// </summary>
		public bool Groupable { get { return GetFlag(FieldFlags.Groupable); } set { SetFlag(FieldFlags.Groupable, value); } }
		/// <summary>
		/// Represents metadata field createable flag.
		/// </summary>
		public bool Createable { get { return GetFlag(FieldFlags.Createable); } set { SetFlag(FieldFlags.Createable, value); } }
		/// <summary>
		/// Represents metadata field updateable flag.
		/// </summary>
		public bool Updateable { get { return GetFlag(FieldFlags.Updateable); } set { SetFlag(FieldFlags.Updateable, value); } }
		/// <summary>
		/// Represents metadata field required dml key flag.
		/// </summary>
		public bool RequiredDMLKey { get { return GetFlag(FieldFlags.RequiredDMLKey); } set { SetFlag(FieldFlags.RequiredDMLKey, value); } }
		/// <summary>
		/// Represents metadata field dml key flag.
		/// </summary>
		public bool DMLKey { get { return GetFlag(FieldFlags.DMLKey); } set { SetFlag(FieldFlags.DMLKey, value); } }
		/// <summary>
		/// Represents metadata field required select key flag.
		/// </summary>
		public bool RequiredSelectKey { get { return GetFlag(FieldFlags.RequiredSelectKey); } set { SetFlag(FieldFlags.RequiredSelectKey, value); } }
		/// <summary>
		/// Represents metadata field unsigned flag.
		/// </summary>
		public bool Unsigned { get { return GetFlag(FieldFlags.Unsigned); } set { SetFlag(FieldFlags.Unsigned, value); } }
		/// <summary>
		/// Represents metadata field enum flag.
		/// </summary>
		public bool Enum { get { return GetFlag(FieldFlags.Enum); } set { SetFlag(FieldFlags.Enum, value); } }
		/// <summary>
		/// Represents metadata field multi enum flag.
		/// </summary>
		public bool MultiEnum { get { return GetFlag(FieldFlags.MultiEnum); } set { SetFlag(FieldFlags.MultiEnum, value); } }
		/// <summary>
		/// Represents metadata field hidden flag.
		/// </summary>
		public bool Hidden { get { return GetFlag(FieldFlags.Hidden); } set { SetFlag(FieldFlags.Hidden, value); } }
		/// <summary>
		/// Represents metadata field array flag.
		/// </summary>
		public bool Array { get { return GetFlag(FieldFlags.Array); } set { SetFlag(FieldFlags.Array, value); } }
		/// <summary>
		/// Represents metadata field virtual flag.
		/// </summary>
		public bool Virtual { get { return GetFlag(FieldFlags.Virtual); } set { SetFlag(FieldFlags.Virtual, value); } }

		/// <summary>
		/// Represents metadata field length.
		/// </summary>
		public int Length { get; set; }
		/// <summary>
		/// Represents metadata field precision.
		/// </summary>
		public int Precision { get; set; }
		/// <summary>
		/// Represents metadata field scale.
		/// </summary>
		public int Scale { get; set; }
		/// <summary>
		/// Represents metadata field type.
		/// </summary>
		public DbType DbType { get; set; }
		/// <summary>
		/// Represents metadata field native type.
		/// </summary>
		public int NativeType { get; set; }
		/// <summary>
		/// Represents metadata field related object name.
		/// </summary>
		public string ObjectName { get; set; }
		/// <summary>
		/// Represents metadata field default value.
		/// </summary>
		public string DefaultValue { get; set; }
		/// <summary>
		/// Represents metadata field provider flags.
		/// </summary>
		public int ProviderFlags { get; set; }
		/// <summary>
		/// Represents metadata parent object instance.
		/// </summary>
		public IMetadataObject Parent { get; set; }
		/// <summary>
		/// Represents metadata field enum values.
		/// </summary>
		public IMetadataEnumValue[] EnumValues { get; set; }
		/// <summary>
		/// Represents metadata field unique key name.
		/// </summary>
		public string UniqueKeyName
		{
			get
			{
				if (string.IsNullOrEmpty(uniqueKeyName) && Parent != null)
				{
					var parentName = Parent.Name
						.Replace(" ", "_")
						.Replace(".", "_")
						.Replace(":", "_")
						.Replace(";", "_")
						.Replace("'", "")
						.Replace("\"", "")
						.Replace("`", "");

					if (Primary)
						return "PK_" + parentName;

					if (Unique)
						return "UK_" + parentName + "_" + Name
							.Replace(" ", "_")
							.Replace(".", "_")
							.Replace(":", "_")
							.Replace(";", "_")
							.Replace("'", "")
							.Replace("\"", "")
							.Replace("`", "");
				}

				return uniqueKeyName;
			}
			set
			{
				uniqueKeyName = value;
			}
		}
		/// <summary>
		/// Represents metadata field parent name.
		/// </summary>
		public string ParentName => Parent?.Name;

		private bool GetFlag(FieldFlags flag)
		{
			return (Flags & flag) == flag;
		}
		private void SetFlag(FieldFlags flag, bool value)
		{
			if (value)
				Flags |= flag;
			else
				Flags = Flags & ~flag;
		}

		/// <summary>
		/// Read field from buffer.
		/// </summary>
		/// <param name="reader">Binary reader.</param>
		public virtual void Read(BinaryReader reader)
		{
			Name = reader.ReadString();
			Flags = (FieldFlags)reader.ReadInt32();
			Length = reader.ReadInt32();
			Precision = reader.ReadInt32();
			Scale = reader.ReadInt32();
			DbType = (DbType)reader.ReadInt32();
			NativeType = reader.ReadInt32();

			string value = reader.ReadString();
			if (value != string.Empty)
				DefaultValue = value;

			ProviderFlags = reader.ReadInt32();

			value = reader.ReadString();
			if (value != string.Empty)
				ObjectName = value;

			var length = reader.ReadInt32();
			if (length > 0)
			{
				EnumValues = new IMetadataEnumValue[length];

				for (var i = 0; i < length; i++)
				{
					var item = new MetadataEnumValue();
					item.Read(reader);

					EnumValues[i] = item;
				}
			}
		}
		/// <summary>
		/// Write field to buffer.
		/// </summary>
		/// <param name="writer">Binary writer.</param>
		public virtual void Write(BinaryWriter writer)
		{
			writer.Write(Name);
			writer.Write((int)Flags);
			writer.Write(Length);
			writer.Write(Precision);
			writer.Write(Scale);
			writer.Write((int)DbType);
			writer.Write(NativeType);
			writer.Write(DefaultValue ?? string.Empty);
			writer.Write(ProviderFlags);
			writer.Write(ObjectName ?? string.Empty);
			writer.Write(EnumValues != null ? EnumValues.Length : 0);
			if (EnumValues != null && EnumValues.Length > 0)
				foreach (var item in EnumValues)
					item.Write(writer);
		}
	}
}
