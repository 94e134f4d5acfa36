/*
 * Describes one field of a procedure result: its name, size and type details, an optional list of
 * enum values, and a bit set of flags. The Nullable, Enum, MultiEnum and Array properties each
 * read or write one of those flags. Read and Write stream all values in one fixed order through
 * BinaryReader and BinaryWriter. The two methods must change together, or stored metadata will no
 * longer round-trip.
 */
namespace Devart.Connectivity
{
    public class MetadataResultField : IMetadataProcedureResultField, IMetadataColumn, IMetadataSerializable
    {
        public MetadataResultField()
        {
            // Starts with a shared zero-length array, so callers can enumerate EnumValues without
            // a null check. Read keeps this array when the stream holds no enum values.
            EnumValues = EmptyEnumValues;
        }

        public string Name { get; set; }
        public ResultFieldFlags Flags { get; set; }

        public bool Nullable
        {
            get { return GetFlag(ResultFieldFlags.Nullable); }
            set { SetFlag(ResultFieldFlags.Nullable, value); }
        }

        public bool Enum
        {
            get { return GetFlag(ResultFieldFlags.Enum); }
            set { SetFlag(ResultFieldFlags.Enum, value); }
        }

        public bool MultiEnum
        {
            get { return GetFlag(ResultFieldFlags.MultiEnum); }
            set { SetFlag(ResultFieldFlags.MultiEnum, value); }
        }

        public bool Array
        {
            get { return GetFlag(ResultFieldFlags.Array); }
            set { SetFlag(ResultFieldFlags.Array, value); }
        }

        public int Length { get; set; }
        public int Precision { get; set; }
        public int Scale { get; set; }
        public System.Data.DbType DbType { get; set; }
        public int ProviderFlags { get; set; }
        public int NativeType { get; set; }
        public string ObjectName { get; set; }
        public IMetadataProcedure Parent { get; set; }

        public IMetadataEnumValue[] EnumValues { get; set; }

        static readonly IMetadataEnumValue[] EmptyEnumValues = new IMetadataEnumValue[0];

        /// <summary>
        /// Returns true only when every bit of the flag is set, which matters if a flag value
        /// combines several bits.
        /// </summary>
        private bool GetFlag(ResultFieldFlags flag)
        {
            return (Flags & flag) == flag;
        }

        /// <summary>
        /// Clears only the given bits. For example, with Nullable and Array both set, setting
        /// Nullable to false leaves Array set.
        /// </summary>
        private void SetFlag(ResultFieldFlags flag, bool value)
        {
            if (value)
                Flags |= flag;
            else
                Flags = Flags & ~flag;
        }

        public virtual void Read(System.IO.BinaryReader reader)
        {
            // Write stores a null Name or ObjectName as an empty string, so Read gives back an
            // empty string rather than null.
            this.Name = reader.ReadString();
            this.Flags = (ResultFieldFlags)reader.ReadInt32();
            this.Length = reader.ReadInt32();
            this.Precision = reader.ReadInt32();
            this.Scale = reader.ReadInt32();
            this.DbType = (System.Data.DbType)reader.ReadInt32();
            this.ProviderFlags = reader.ReadInt32();
            this.NativeType = reader.ReadInt32();
            this.ObjectName = reader.ReadString();

            // A count of zero or less leaves EnumValues as it was. Each value is rebuilt as a
            // MetadataEnumValue, whatever concrete type was written.
            int enumCount = reader.ReadInt32();
            if (enumCount > 0)
            {
                this.EnumValues = new IMetadataEnumValue[enumCount];
                for (int i = 0; i < enumCount; i++)
                {
                    var enumValue = new MetadataEnumValue();
                    enumValue.Read(reader);
                    this.EnumValues[i] = enumValue;
                }
            }
        }

        public virtual void Write(System.IO.BinaryWriter writer)
        {
            writer.Write(this.Name ?? "");
            writer.Write((int)this.Flags);
            writer.Write(this.Length);
            writer.Write(this.Precision);
            writer.Write(this.Scale);
            writer.Write((int)this.DbType);
            writer.Write(this.ProviderFlags);
            writer.Write(this.NativeType);
            writer.Write(this.ObjectName ?? "");
            // The count is written even when it is zero, so Read always finds it. Parent is not
            // serialized and keeps its current value across Read.
            writer.Write(this.EnumValues != null ? this.EnumValues.Length : 0);
            if (this.EnumValues != null && this.EnumValues.Length > 0)
            {
                foreach (var enumValue in this.EnumValues)
                    enumValue.Write(writer);
            }
        }
    }
}
