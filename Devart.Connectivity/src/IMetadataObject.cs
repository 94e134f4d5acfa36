using System.Collections.Generic;

namespace Devart.Connectivity
{
    /// <summary>
    /// Represents an object in metadata.
    /// </summary>
    public interface IMetadataObject : IMetadataSerializable
    {
        /// <summary>
        /// Return the name of the object.
        /// </summary>
        string Name { get; }
        /// <summary>
        /// Return the object flags.
        /// </summary>
        ObjectFlags Flags { get; }
        /// <summary>
        /// Indicates whether the object queryable.
        /// </summary>
        bool Queryable { get; }
        /// <summary>
        /// Indicates whether the object createable.
        /// </summary>
        bool Createable { get; }
        /// <summary>
        /// Indicates whether the object updateable.
        /// </summary>
        bool Updateable { get; }
        /// <summary>
        /// Indicates whether the object deletable.
        /// </summary>
        bool Deletable { get; }
        /// <summary>
        /// Indicates whether the object support filtering.
        /// </summary>
        bool Filtrable { get; }
        /// <summary>
        /// Indicates whether the object is custom.
        /// </summary>
        bool Custom { get; }
        /// <summary>
        /// Indicates whether the object is hidden in metadata.
        /// </summary>
        bool Hidden { get; }
        /// <summary>
        /// Indicates whether the object supports complex types.
        /// </summary>
        bool ComplexType { get; }
        /// <summary>
        /// Return the <see cref="IServiceMetadata"/> object.
        /// </summary>
        IServiceMetadata Metadata { get; }
        /// <summary>
        /// Return the <see cref="IMetadataObjectField"/> collection.
        /// </summary>
        ICollection<IMetadataObjectField> Fields { get; }

        /// <summary>
        /// Return the <see cref="IMetadataRelation"/> collection.
        /// </summary>
        ICollection<IMetadataRelation> ParentRelations { get; }
        /// <summary>
        /// Return the <see cref="IMetadataRelation"/> collection.
        /// </summary>
        ICollection<IMetadataRelation> ChildRelations { get; }
        /// <summary>
        /// Indicates whether the object has specified field by name.
        /// </summary>
        /// <param name="name">Name of a field.</param>
        /// <returns><b>True</b> if the object has specified field, otherwise <b>false</b>.</returns>
        bool FieldExists(string name);
        /// <summary>
        /// Return the field object by name.
        /// </summary>
        /// <param name="name">Name of the field.</param>
        /// <returns>The <see cref="IMetadataObjectField"/> object.</returns>
        IMetadataObjectField GetField(string name);
    }
}
