/*
 * An exception that carries a message plus one of: a numeric error code, a dictionary of named
 * errors, or an inner exception. It also has a fatal flag that callers set after construction.
 */
using System;
using System.Collections.Generic;

namespace Devart.Obreza
{
    public class ProviderException : Exception
    {
        /// <summary>
        /// Starts as an empty dictionary, so Errors is non-null unless the dictionary constructor
        /// receives null.
        /// </summary>
        private Dictionary<string, string> _errors = new Dictionary<string, string>();
        /// <summary>
        /// Stays 0, the value of ProviderErrorCodes.None, unless the code constructor or the setter
        /// assigns it.
        /// </summary>
        private long _errorCode;
        private bool _isFatal;

        public ProviderException(string message)
            : base(message)
        {
        }

        public ProviderException(string message, long errorCode)
            : base(message)
        {
            this.ErrorCode = errorCode;
        }

        public ProviderException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        public ProviderException(string message, Dictionary<string, string> errors)
            : base(message)
        {
            // Keeps the caller's dictionary instance itself, so later changes to it show through
            // Errors.
            this._errors = errors;
        }

        public Dictionary<string, string> Errors
        {
            get
            {
                return this._errors;
            }
        }

        /// <summary>
        /// Provider error code.
        /// </summary>
        public long ErrorCode
        {
            get { return this._errorCode; }
            set { this._errorCode = value; }
        }

        /// <summary>
        /// Determines if this exception brakes the whole Obreza engine or it's just one connection.
        /// </summary>
        public bool IsFatal
        {
            get { return _isFatal; }
            set { this._isFatal = value; }
        }
    }
}
