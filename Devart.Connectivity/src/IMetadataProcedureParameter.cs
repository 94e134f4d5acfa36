using System;

namespace Devart.Connectivity
{
    /// <summary>
    /// Represents a parameter of a procedure in metadata.
    /// </summary>
    public interface IMetadataProcedureParameter : IMetadataArgument
    {
        /// <summary>
        /// Return the parameter flags.
        /// </summary>
        ParameterFlags Flags { get; }
        /// <summary>
        /// Indicates whether the parameter is optional.
        /// </summary>
        bool Optional { get; }
        /// <summary>
        /// Return the <see cref="IMetadataProcedure"/> object.
        /// </summary>
        IMetadataProcedure Parent { get; }
    }
}
