/*
 * Exception raised when a C++ module fails to load. It has a message-only form, a form that wraps
 * an inner exception, and a protected constructor that rebuilds it from serialized data.
 */
using System;
using System.Runtime.Serialization;

namespace CrtImplementationDetails
{
    [Serializable]
    internal class ModuleLoadException : Exception
    {
        /// <summary>
        /// Text prefix for reporting an exception raised after the one that first stopped the
        /// module from loading.
        /// </summary>
        public const string Nested = "A nested exception occurred after "
                                     + "the primary exception that caused "
                                     + "the C++ module to fail to load.\n";

        protected ModuleLoadException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        public ModuleLoadException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        public ModuleLoadException(string message)
            : base(message)
        {
        }
    }
}
