using System;

namespace Devart.Connectivity
{
    #region ObjectFlags

    /// <summary>
    /// Represents object metadata utilities.
    /// </summary>
    [Flags]
    public enum ObjectFlags
    {
        /// <summary>
        /// Represents no flags.
        /// </summary>
        None = 0,
        /// <summary>
        /// Indicates whether the object is custom.
        /// </summary>
        Custom = 1,
        /// <summary>
        /// Indicates whether the object is queryable.
        /// </summary>
        Queryable = 2,
        /// <summary>
        /// Indicates whether the object is createable.
        /// </summary>
        Createable = 4,
        /// <summary>
        /// Indicates whether the object is updateable.
        /// </summary>
        Updateable = 8,
        /// <summary>
        /// Indicates whether the object is deletable.
        /// </summary>
        Deletable = 16,
        /// <summary>
        /// Indicates whether the object is filtrable.
        /// </summary>
        Filtrable = 32,
        /// <summary>
        /// Indicates whether the object is hidden in metadata.
        /// </summary>
        Hidden = 64,
        /// <summary>
        /// Indicates whether the object is replicateable.
        /// </summary>
        Replicateable = 128,
        /// <summary>
        /// Indicates whether the object supports complex types.
        /// </summary>
        ComplexType = 256
    }
    #endregion
}
