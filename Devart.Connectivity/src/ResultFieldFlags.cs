using System;

namespace Devart.Connectivity
{
    /// <summary>
    /// Represents a result field utilities.
    /// </summary>
    [Flags]
    public enum ResultFieldFlags
    {
        /// <summary>
        /// Represents no flags.
        /// </summary>
        None = 0,
        /// <summary>
        /// Indicates the field can contain null values.
        /// </summary>
        Nullable = 1,
        /// <summary>
        /// Indicates the field contains enum values.
        /// </summary>
        Enum = 2,
        /// <summary>
        /// Indicates the field has multiple enum values.
        /// </summary>
        MultiEnum = 4,
        /// <summary>
        /// Indicates the field contains multiple values.
        /// </summary>
        Array = 8
    }
}
