namespace Devart.Connectivity
{
    /// <summary>
    /// Represents an enum value in metadata.
    /// </summary>
    public interface IMetadataEnumValue : IMetadataSerializable
    {
        /// <summary>
        /// Return the name of the enum value.
        /// </summary>
        string Name { get; }
        /// <summary>
        /// Return the enum value itself.
        /// </summary>
        string Value { get; }
        /// <summary>
        /// Indicates whether the enum value is default.
        /// </summary>
        bool IsDefault { get; }
    }
}
