using System.Collections.Generic;

namespace Devart.Connectivity
{
    /// <summary>
    /// Represents a procedure in metadata.
    /// </summary>
    public interface IMetadataProcedure : IMetadataSerializable
    {
        /// <summary>
        /// Return the name of the procedure.
        /// </summary>
        string Name { get; }
        /// <summary>
        /// Return the procedure flags.
        /// </summary>
        ProcedureFlags Flags { get; }
        /// <summary>
        /// Indicates whether the procedure is custom.
        /// </summary>
        bool Custom { get; }
        /// <summary>
        /// Indicates whether the procedure is hidden in metadata.
        /// </summary>
        bool Hidden { get; }
        /// <summary>
        /// Return the <see cref="IServiceMetadata"/> object.
        /// </summary>
        IServiceMetadata Metadata { get; }
        /// <summary>
        /// Return the <see cref="IMetadataProcedureParameter"/> collection.
        /// </summary>
		ICollection<IMetadataProcedureParameter> Parameters { get; }
        /// <summary>
        /// Indicates whether the procedure has specified parameter by name.
        /// </summary>
        /// <param name="name">Name of a parameter.</param>
        /// <returns><b>True</b> if the procedure has specified parameter, otherwise <b>false</b>.</returns>
		bool ParameterExists(string name);
        /// <summary>
        /// Return the procedure parameter object by name.
        /// </summary>
        /// <param name="name">Name of the procedure parameter.</param>
        /// <returns>The <see cref="IMetadataProcedureParameter"/> object.</returns>
        IMetadataProcedureParameter GetParameter(string name);
        /// <summary>
        /// Return the collection of the fields in the result of a procedure.
        /// </summary>
		ICollection<IMetadataProcedureResultField> ResultFields { get; }
    }
}
