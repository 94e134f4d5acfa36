using System;

namespace Devart.Connectivity
{
    /// <summary>
    /// Represents a field of a procedure result in metadata.
    /// </summary>
    public interface IMetadataProcedureResultField : IMetadataColumn
    {
        /// <summary>
        /// Return the result field flags.
        /// </summary>
        ResultFieldFlags Flags { get; }
        /// <summary>
        /// Return the <see cref="IMetadataProcedure"/> object.
        /// </summary>
        IMetadataProcedure Parent { get; }
    }
}
