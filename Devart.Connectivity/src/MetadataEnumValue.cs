using System;
using System.Diagnostics;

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
	/// Represents metadata enum value.
	/// </summary>
	[DebuggerDisplay("{Name} = {Value}")]
	public class MetadataEnumValue : IMetadataEnumValue, IMetadataSerializable
	{
		/// <summary>
		/// Represents metadata enum value name.
		/// </summary>
		public string Name { get; set; }
		/// <summary>
		/// Represents metadata enum value value.
		/// </summary>
		public string Value { get; set; }
		/// <summary>
		/// Represents metadata enum value default state.
		/// </summary>
		public bool IsDefault { get; set; }

		/// <summary>
		/// Determines whether the specified System.Object is equal to the current System.Object.
		/// </summary>
		public override bool Equals(object obj)
		{
			if (!(obj is MetadataEnumValue)) return false;

			var other = (MetadataEnumValue)obj;

			return string.Equals(Name, other.Name) &&
				   string.Equals(Value, other.Value) &&
				   object.Equals(IsDefault, other.IsDefault);
		}
		/// <summary>
		/// Serves as a hash function for a particular type.
		/// </summary>
		public override int GetHashCode()
		{
			unchecked
			{
				int hash = Name != null ? Name.GetHashCode() : 0;
				hash = (hash * 397) ^ (Value != null ? Value.GetHashCode() : 0);
				return (hash * 397) ^ IsDefault.GetHashCode();
			}
		}

		/// <summary>
		/// Read metadata enum value from buffer.
		/// </summary>
		/// <param name="reader">Binary reader instance.</param>
		public virtual void Read(System.IO.BinaryReader reader)
		{
			Name = reader.ReadString();
			Value = reader.ReadString();
			IsDefault = reader.ReadBoolean();
		}
		/// <summary>
		/// Write metadata enum value to buffer.
		/// </summary>
		/// <param name="writer">Binary writer instance.</param>
		public virtual void Write(System.IO.BinaryWriter writer)
		{
			writer.Write(Name ?? string.Empty);
			writer.Write(Value ?? string.Empty);
			writer.Write(IsDefault);
		}
	}
}
