/*
 * A serializable exception with no members of its own; every constructor hands its arguments
 * unchanged to the matching base Exception constructor.
 */
using System;

namespace ADFastReporterLib
{
    [Serializable]
    public class ProOnlyException : Exception
    {
        public ProOnlyException() : base() { }
        public ProOnlyException(string message) : base(message) { }
        public ProOnlyException(string message, Exception innerException) : base(message, innerException) { }
        /// <summary>
        /// Used when deserializing, to rebuild the exception from stored SerializationInfo.
        /// </summary>
        protected ProOnlyException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context) { }        
    }

}
