/*
 * Exception type with the four usual constructors, including the protected serialization
 * constructor that [Serializable] uses to rebuild it from SerializationInfo. It adds no members of
 * its own.
 */
using System;
using System.Runtime.Serialization;

namespace ADFastReporter.Models
{
    [Serializable]
    public class ProOnlyException : Exception
    {
        public ProOnlyException()
        {            
        }

        public ProOnlyException(string message) : base(message)
        {            
        }

        public ProOnlyException(string message, Exception innerException) : base(message, innerException)
        {            
        }

        protected ProOnlyException(SerializationInfo info, StreamingContext context) : base(info, context)
        {            
        }        
    }
}
