using System.Data;

namespace Devart.Connectivity
{
    #region Metadata serializable

    /// <summary>
    /// Represents metadata serializable. 
    /// </summary>
    public interface IMetadataSerializable
    {
        /// <summary>
        /// Reads data from a binary stream using a specified <see cref="System.IO.BinaryReader"/>.
        /// </summary>
        /// <param name="reader">A <see cref="System.IO.BinaryReader"/> object that represents the binary reader.</param>
        void Read(System.IO.BinaryReader reader);
        /// <summary>
        /// Writes data to a binary stream using a specified <see cref="System.IO.BinaryWriter"/>.
        /// </summary>
        /// <param name="writer">A <see cref="System.IO.BinaryWriter"/> object that represents the binary reader.</param>
        void Write(System.IO.BinaryWriter writer);
    }
    #endregion

    /// <summary>
    /// Represents a column in metadata.
    /// </summary>
    public interface IMetadataColumn : IMetadataSerializable
    {
        /// <summary>
        /// Return a name of column.
        /// </summary>
        string Name { get; }
        /// <summary>
        /// Indicates whether the column allow null values.
        /// </summary>
        bool Nullable { get; }
        /// <summary>
        /// Indicates whether the column contain enum values.
        /// </summary>
        bool Enum { get; }
        /// <summary>
        /// Indicates whether the column has multiple enum values.
        /// </summary>
        bool MultiEnum { get; }
        /// <summary>
        /// Return the maximum length of the column.
        /// </summary>
        int Length { get; }
        /// <summary>
        /// Return the column precision.
        /// </summary>
        int Precision { get; }
        /// <summary>
        /// Return the column scale.
        /// </summary>
        int Scale { get; }
        /// <summary>
        /// Return the data type of the column.
        /// </summary>
        DbType DbType { get; }
        /// <summary>
        /// Gets and sets a provider specific column type.
        /// </summary>
        int ProviderFlags { get; set; }
        /// <summary>
        /// Return the native data type of the column.
        /// </summary>
        int NativeType { get; }
        /// <summary>
        /// Return the <see cref="IMetadataEnumValue"/> array.
        /// </summary>
        IMetadataEnumValue[] EnumValues { get; }
        /// <summary>
        /// Indicates whether the column contain an array values.
        /// </summary>
        bool Array { get; }
        /// <summary>
        /// Return a name of an object.
        /// </summary>
        string ObjectName { get; }
    }
}
