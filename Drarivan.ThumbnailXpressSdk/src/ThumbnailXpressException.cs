using System;
using System.Runtime.Serialization;

namespace Drarivan.ThumbnailXpressSdk
{
    /// <summary>
    /// Provides an interface to the ThumbnailXpress exception handling.
    /// </summary>
    [Serializable()]
    public class ThumbnailXpressException : Exception
    {
        /// <summary>
        /// Stays 0 for the parameterless, inner-exception and serialization constructors. Only the
        /// message-only constructor sets -1.
        /// </summary>
        private int errorNumber;

        /// <summary>
        /// Initializes a new instance of the ThumbnailXpressException class.
        /// </summary>
        public ThumbnailXpressException() : base()
        {
        }
        /// <summary>
        /// Message and number come straight from the native error info.
        /// </summary>
        internal ThumbnailXpressException(ErrorInfo errorInfo) : base(errorInfo.Message)
        {
            errorNumber=errorInfo.Number;
        }

        /// <summary>
        /// Initializes a new instance of the ThumbnailXpressException class with a specified error message.
        /// </summary>
        /// <param name="message">A string containing the error message.</param>
        public ThumbnailXpressException(string message)
            : base(message)
        {
            // Don't know what the error number is, so assume -1.
            errorNumber = -1;
        }

        /// <summary>
        /// Initializes a new instance of the ThumbnailXpressException class with a specified number and a specified error message.
        /// </summary>
        /// <param name="message">A string containing the error message.</param>
        /// <param name="number">The error number associated with the error.</param>
        public ThumbnailXpressException(string message, int number)
            : base(message)
        {
            // Stored unchecked; any int is accepted.
            errorNumber=number;
        }

        /// <summary>
        /// Initializes a new instance of the ThumbnailXpressException class with a specified number and a specified error message and
        /// a reference to the inner exception that is the cause of this exception.
        /// </summary>
        /// <param name="message">A string containing the error message.</param>
        /// <param name="innerException">The exception that is the cause of the current exception.</param>
        public ThumbnailXpressException(string message, Exception innerException) : base(message, innerException)
        {
        }

        /// <summary>
        /// Initializes a new instance of the ThumbnailXpressException class with a specified number and a specified error message and
        /// a SerializationInfo object.
        /// </summary>
        /// <param name="info">The information necessary to serialize or deserialize an exception during remoting.</param>
        /// <param name="context">The streaming context for the exception (Serializable).</param>
        protected ThumbnailXpressException(SerializationInfo info, StreamingContext context) : base (info, context)
        {
        }

        /// <summary>
        /// The ThumbnailXpress exception number.
        /// </summary>
        public int Number
        {
            // Not included in serialization. After a round trip through the protected constructor,
            // it reads 0.
            get
            {
                return errorNumber;
            }
        }
    }
}
