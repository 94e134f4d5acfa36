namespace Devart.Connectivity
{
    /// <summary>
    /// Represents an argument in metadata.
    /// </summary>
    public interface IMetadataArgument : IMetadataColumn, IMetadataSerializable
    {
        /// <summary>
        /// Return the name of the argument in metadata.
        /// </summary>
        string Name { get; }
        /// <summary>
        /// Indicates whether the argument contain the default value.
        /// </summary>
        bool HasDefault { get; }
        /// <summary>
        /// Return the default value of an argument.
        /// </summary>
        string DefaultValue { get; }
        /// <summary>
        /// Indicates name of a parent argument.
        /// </summary>
        string ParentName { get; }
    }
}
