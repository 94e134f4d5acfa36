namespace Devart.Connectivity
{
    /// <summary>
    /// Represents a relation in metadata.
    /// </summary>
    public interface IMetadataRelation : IMetadataSerializable
    {
        /// <summary>
        /// Gets the name of the relation.
        /// </summary>
        string Name { get; }
        /// <summary>
        /// Gets the parent object.
        /// </summary>
        IMetadataObject Object { get; }
        /// <summary>
        /// Gets the parent field.
        /// </summary>
        IMetadataObjectField Field { get; }
        /// <summary>
        /// Gets the name of the route object.
        /// </summary>
        string RelatedObject { get; }
        /// <summary>
        /// Gets the name of the related field.
        /// </summary>
        string RelatedField { get; }
        /// <summary>
        /// Gets a value that indicates whether relation is polymorphic.
        /// </summary>
        bool Polymorphic { get; }
        /// <summary>
        /// Gets the array of referenced object names.
        /// </summary>
        string[] ReferenceTo { get; }
        /// <summary>
        /// Gets a value that indicates whether relation supports cascade delete.
        /// </summary>
        bool CascadeDelete { get; }
        /// <summary>
        /// Returns the name of the foreign key.
        /// </summary>
        string ForeignKeyName { get; }

    }
}
