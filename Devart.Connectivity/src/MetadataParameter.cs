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
	/// Represents metadata parameter.
	/// </summary>
	[DebuggerDisplay("{Name} ({DbType})")]
	public class MetadataParameter : IMetadataProcedureParameter, IMetadataArgument, IMetadataColumn, IMetadataSerializable
	{
		private static readonly IMetadataEnumValue[] EmptyEnumValues = new IMetadataEnumValue[0];

		/// <summary>
		/// Initializes parameter instance.
		/// </summary>
		public MetadataParameter()
		{
			EnumValues = EmptyEnumValues;
		}

		/// <summary>
		/// Represents metadata parameter name.
		/// </summary>
		public string Name { get; set; }
		/// <summary>
		/// Represents metadata parameter flags.
		/// </summary>
		public ParameterFlags Flags { get; set; }

		/// <summary>
		/// Represents metadata parameter optional flag.
		/// </summary>
		public bool Optional { get { return GetFlag(ParameterFlags.Optional); } set { SetFlag(ParameterFlags.Optional, value); } }
		/// <summary>
		/// Represents metadata parameter nullable flag.
		/// </summary>
		public bool Nullable { get { return GetFlag(ParameterFlags.Nullable); } set { SetFlag(ParameterFlags.Nullable, value); } }
		/// <summary>
		/// Represents metadata parameter defaulted flag.
		/// </summary>
		public bool HasDefault { get { return GetFlag(ParameterFlags.Defaulted); } set { SetFlag(ParameterFlags.Defaulted, value); } }
		/// <summary>
		/// Represents metadata parameter enum flag.
		/// </summary>
		public bool Enum { get { return GetFlag(ParameterFlags.Enum); } set { SetFlag(ParameterFlags.Enum, value); } }
		/// <summary>
		/// Represents metadata parameter multi enum flag.
		/// </summary>
		public bool MultiEnum { get { return GetFlag(ParameterFlags.MultiEnum); } set { SetFlag(ParameterFlags.MultiEnum, value); } }
		/// <summary>
		/// Represents metadata parameter array flag.
		/// </summary>
		public bool Array { get { return GetFlag(ParameterFlags.Array); } set { SetFlag(ParameterFlags.Array, value); } }

		/// <summary>
		/// Represents metadata parameter length.
		/// </summary>
		public int Length { get; set; }
		/// <summary>
		/// Represents metadata parameter precision.
		/// </summary>
		public int Precision { get; set; }
		/// <summary>
		/// Represents metadata parameter scale.
		/// </summary>
		public int Scale { get; set; }
		/// <summary>
		/// Represents metadata parameter db type.
		/// </summary>
		public DbType DbType { get; set; }
		/// <summary>
		/// Represents metadata parameter default value.
		/// </summary>
		public string DefaultValue { get; set; }
		/// <summary>
		/// Represents metadata parameter provider flags.
		/// </summary>
		public int ProviderFlags { get; set; }
		/// <summary>
		/// Represents metadata parameter native type.
		/// </summary>
		public int NativeType { get; set; }
		/// <summary>
		/// Represents metadata parameter related object name.
		/// </summary>
		public string ObjectName { get; set; }
		/// <summary>
		/// Represents metadata parameter parent procedure instance.
		/// </summary>
		public IMetadataProcedure Parent { get; set; }
		/// <summary>
		/// Represents metadata parameter enum values.
		/// </summary>
		public IMetadataEnumValue[] EnumValues { get; set; }
		/// <summary>
		/// Represents metadata parameter parent name.
		/// </summary>
		public string ParentName => Parent?.Name;

		private bool GetFlag(ParameterFlags flag)
		{
			return (Flags & flag) == flag;
		}
		private void SetFlag(ParameterFlags flag, bool value)
		{
			if (value)
				Flags |= flag;
			else
				Flags = Flags & ~flag;
		}

		/// <summary>
		/// Read parameter from buffer.
		/// </summary>
		/// <param name="reader">Binary reader.</param>
		public virtual void Read(BinaryReader reader)
		{
			Name = reader.ReadString();
			Flags = (ParameterFlags)reader.ReadInt32();
			Length = reader.ReadInt32();
			Precision = reader.ReadInt32();
			Scale = reader.ReadInt32();
			DefaultValue = reader.ReadString();
			DbType = (DbType)reader.ReadInt32();
			NativeType = reader.ReadInt32();
			ProviderFlags = reader.ReadInt32();
			ObjectName = reader.ReadString();

			var length = reader.ReadInt32();
			if (length > 0)
			{
				EnumValues = new IMetadataEnumValue[length];

				for (var i = 0; i < length; i++)
				{
					var enumValue = new MetadataEnumValue();
					enumValue.Read(reader);

					EnumValues[i] = enumValue;
				}
			}
		}
		/// <summary>
		/// Write parameter to buffer.
		/// </summary>
		/// <param name="writer">Binary writer.</param>
		public virtual void Write(BinaryWriter writer)
		{
			writer.Write(Name);
			writer.Write((int)Flags);
			writer.Write(Length);
			writer.Write(Precision);
			writer.Write(Scale);
			writer.Write(DefaultValue ?? string.Empty);
			writer.Write((int)DbType);
			writer.Write(NativeType);
			writer.Write(ProviderFlags);
			writer.Write(ObjectName ?? string.Empty);
			writer.Write(EnumValues != null ? EnumValues.Length : 0);
			if (EnumValues != null && EnumValues.Length > 0)
				foreach (var item in EnumValues)
					item.Write(writer);
		}
	}
}
