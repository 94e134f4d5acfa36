using System;

namespace Devart.Connectivity
{
    /// <summary>
    /// Represents metadata field utilities.
    /// </summary>
    [Flags]
    public enum FieldFlags
    {
        /// <summary>
        /// Represents no flags.
        /// </summary>
        None = 0,
        /// <summary>
        /// Indicates whether the field is created by a user.
        /// </summary>
        Custom = 1,
        /// <summary>
        /// Indicates whether the field is required.
        /// </summary>
        Required = 2,
        /// <summary>
        /// Indicates whether the field is computed.
        /// </summary>
        Computed = 4,
        /// <summary>
        /// Indicates whether the field is primary key.
        /// </summary>
        Primary = 8,
        /// <summary>
        /// Indicates whether the field requires unique values.
        /// </summary>
        Unique = 16,
        /// <summary>
        /// Indicates whether the field allow null values.
        /// </summary>
        Nullable = 32,
        /// <summary>
        /// Indicates whether the field can be set explicitly.
        /// </summary>
        Createable = 64,
        /// <summary>
        /// Indicates whether the field can be updated.
        /// </summary>
        Updateable = 128,
        /// <summary>
        /// Indicates whether the field can be sorted.
        /// </summary>
        Sortable = 256,
        /// <summary>
        /// Indicates that the field can be filtered.
        /// </summary>
        Filterable = 512,
        /// <summary>
        /// Indicates whether the field has a default value.
        /// </summary>
        Defaulted = 1024,
        /// <summary>
        /// Indicates whether the field has only positive values.
        /// </summary>
        Unsigned = 2048,
        /// <summary>
        /// Indicates whether the field is enum type.
        /// </summary>
        Enum = 4096,
        /// <summary>
        /// Indicates whether the field can be grouped.
        /// </summary>
        Groupable = 8192,
        /// <summary>
        /// Indicates that multiple enum values for the field are supported.
        /// </summary>
        MultiEnum = 16384,
        /// <summary>
        /// Indicates whether the field is DML key.
        /// </summary>
        RequiredDMLKey = 32768,
        /// <summary>
        /// Indicates whether the field is select key.
        /// </summary>
        RequiredSelectKey = 65536,
        /// <summary>
        /// Indicates whether the field is hidden.
        /// </summary>
        Hidden = 131072,
        /// <summary>
        /// Indicates whether the field is DML key.
        /// </summary>
        DMLKey = 262144,
        /// <summary>
        /// Indicates whether the field value is array.
        /// </summary>
        Array = 524288,
        /// <summary>
        /// Indicates whether the field has a unique identifier.
        /// </summary>
        ExternalId = 1048576,
        /// <summary>
        /// Indicates whether the field is virtual.
        /// </summary>
        Virtual = 2097152
    }
}
