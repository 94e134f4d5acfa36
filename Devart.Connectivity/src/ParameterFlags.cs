using System;

namespace Devart.Connectivity
{
    /// <summary>
    /// Represents parameter metadata utilities.
    /// </summary>
    [Flags]
    public enum ParameterFlags
    {
        /// <summary>
        /// Represents no flags.
        /// </summary>
        None = 0,
        /// <summary>
        /// Indicates whether the parameter contains null values.
        /// </summary>
        Nullable = 1,
        /// <summary>
        /// Indicates whether the parameter contains enum values.
        /// </summary>
        Enum = 2,
        /// <summary>
        /// Indicates whether the parameter contains multiple enum values.
        /// </summary>
        MultiEnum = 4,
        /// <summary>
        /// Indicates whether the parameter contains multiple values.
        /// </summary>
        Array = 8,
        /// <summary>
        /// Indicates whether the parameter is optional.
        /// </summary>
        Optional = 16,
        /// <summary>
        /// Indicates whether the parameter has a default value.
        /// </summary>
        Defaulted = 32
    }
}
