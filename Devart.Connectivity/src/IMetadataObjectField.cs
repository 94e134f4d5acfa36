using System;

namespace Devart.Connectivity
{
    #region IMetadataObjectField

    /// <summary>
    /// Represents an object field in metadata.
    /// </summary>
    public interface IMetadataObjectField : IMetadataArgument
    {
        /// <summary>
        /// Return the field flags.
        /// </summary>
        FieldFlags Flags { get; }
        /// <summary>
        /// Indicates whether the field is custom.
        /// </summary>
        bool Custom { get; }
        /// <summary>
        /// Indicates whether the field is required.
        /// </summary>
        bool Required { get; }
        /// <summary>
        /// Indicates whether the field is computed.
        /// </summary>
        bool Computed { get; }
        /// <summary>
        /// Indicates whether the field is primary key.
        /// </summary>
        bool Primary { get; }
        /// <summary>
        /// Indicates whether the field is external identifier.
        /// </summary>
        bool ExternalId { get; }
        /// <summary>
        /// Indicates whether the field is unique.
        /// </summary>
        bool Unique { get; }
        /// <summary>
        /// Indicates whether the field can be sorted.
        /// </summary>
        bool Sortable { get; }
        /// <summary>
        /// Indicates whether the field can be filtered.
        /// </summary>
        bool Filterable { get; }
        /// <summary>
        /// Indicates whether the field can be grouped.
        /// </summary>
        bool Groupable { get; }
        /// <summary>
        /// Indicates whether the field can be created.
        /// </summary>
        bool Createable { get; }
        /// <summary>
        /// Indicates whether the field can be updated.
        /// </summary>
        bool Updateable { get; }
        /// <summary>
        /// Indicates whether the field is DML key.
        /// </summary>
        bool DMLKey { get; }
        /// <summary>
        /// Indicates whether the field is DMLKey is required.
        /// </summary>
        bool RequiredDMLKey { get; }
        /// <summary>
        /// Indicates whether the field is SeelctKey is required.
        /// </summary>
        bool RequiredSelectKey { get; }
        /// <summary>
        /// Indicates whether the field is signed.
        /// </summary>
        bool Unsigned { get; }
        /// <summary>
        /// Indicates whether the field is hidden in metadata.
        /// </summary>
        bool Hidden { get; }
        /// <summary>
        /// Return the name of the unique key
        /// </summary>
        string UniqueKeyName { get; }
        /// <summary>
        /// Return the <see cref="IMetadataObject"/> object.
        /// </summary>
        IMetadataObject Parent { get; }
        /// <summary>
        /// Indicates whether the field is virtual.
        /// </summary>
        bool Virtual { get; }
    }
    #endregion
}
