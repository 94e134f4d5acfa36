using System;

namespace Devart.Connectivity
{
    /// <summary>
    /// Represents procedure utilities.
    /// </summary>
    [Flags]
    public enum ProcedureFlags
    {
        /// <summary>
        /// Represents no flags.
        /// </summary>
        None = 0,
        /// <summary>
        /// Indicates whether the procedure is custom.
        /// </summary>
        Custom = 1,
        /// <summary>
        /// Indicates whether the procedure is hidden.
        /// </summary>
        Hidden = 2
    }
}
