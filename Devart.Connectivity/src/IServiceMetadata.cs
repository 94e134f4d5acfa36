using System.Collections.Generic;
using Devart.Connectivity;

namespace Devart.Connectivity
{
    #region IServiceMetadata

    /// <summary>
    /// Represents metadata of the service component.
    /// </summary>
    public interface IServiceMetadata
    {
        #region objects

        /// <summary>
        /// Return the ocllection of the <see cref="IMetadataObject"/> objects.
        /// </summary>
        ICollection<IMetadataObject> GetObjects();
        /// <summary>
        /// Return the object by name.
        /// </summary>
        /// <param name="name">Name of the object.</param>
        /// <returns>The <see cref="IMetadataObject"/> object.</returns>
        IMetadataObject GetObject(string name);
        /// <summary>
        /// Indicates whether the object exists by name.
        /// </summary>
        /// <param name="name">Name of the object.</param>
        /// <returns><b>True</b> if the object exists, otherwise <b>false</b>.</returns>
        bool ObjectExists(string name);

        /// <summary>
        /// Removes the object with the specified name.
        /// </summary>
        /// <param name="name">Name of the object.</param>
        /// <returns><b>True</b> if the object exists and removing is succesful, otherwise <b>false</b>.</returns>
        bool RemoveObject(string name);
        #endregion

        #region complex types
        /// <summary>
        /// Return the collection of the <see cref="IMetadataObject"/> objects that represents complex types.
        /// </summary>
        ICollection<IMetadataObject> GetComplexTypes();
        /// <summary>
        /// Return the complex type by name.
        /// </summary>
        /// <param name="name">Name of the complex type.</param>
        /// <returns>The <see cref="IMetadataObject"/> object.</returns>
        IMetadataObject GetComplexType(string name);
        /// <summary>
        /// Indicates whether the complex type exists by name.
        /// </summary>
        /// <param name="name">Name of the complex type.</param>
        /// <returns><b>True</b> if the complex type exists, otherwise <b>false</b>.</returns>
        bool ComplexTypeExists(string name);
        #endregion

        #region procedures
        /// <summary>
        /// Return the collection of the <see cref="IMetadataProcedure"/> objects.
        /// </summary>
        ICollection<IMetadataProcedure> GetProcedures();
        /// <summary>
        /// Return the procedure by name.
        /// </summary>
        /// <param name="name">Name of the procedure.</param>
        /// <returns>The <see cref="IMetadataProcedure"/> object.</returns>
        IMetadataProcedure GetProcedure(string name);
        /// <summary>
        /// Indicates whether the procedure exists by name.
        /// </summary>
        /// <param name="name">Name of the procedure.</param>
        /// <returns><b>True</b> if the procedure exists, otherwise <b>false</b>.</returns>
        bool ProcedureExists(string name);
        #endregion

        #region store

        /// <summary>
        /// Returns a value indicating whether the metadata store is supported.
        /// </summary>
        bool IsMetadataStoreSupported { get; }
        /// <summary>
        /// Sets the <see cref="IMetadataStore"/> object.
        /// </summary>
        void SetMetadataStore(IMetadataStore metadataStore);
        /// <summary>
        /// Refreshes all service metadata objects.
        /// </summary>
        void RefreshAll();
        #endregion

    }
    #endregion
}
