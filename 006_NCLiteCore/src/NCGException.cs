/*
 * Exception raised while loading a program or its settings. It carries an ExceptionReason so the
 * loaders can tell a format error (the program is released) from a fault (a serialization error
 * is reported) and keeps the message text for the error list.
 */
using System;
using Utilities;

namespace NCLiteCore
{
    /// <summary>
    /// Load/serialization failure with its reason.
    /// </summary>
    public class NCGException : Exception
    {
        private ExceptionReason m_reason;

        /// <summary>
        /// The message is also the exception's Message.
        /// </summary>
        public NCGException(ExceptionReason reason, string message)
            : base(message)
        {
            m_reason = reason;
        }

        /// <summary>
        /// Why the load failed.
        /// </summary>
        public ExceptionReason Reason
        {
            get { return m_reason; }
        }

        /// <summary>
        /// The message given when the exception was raised.
        /// </summary>
        public string ErrorMessage
        {
            get { return Message; }
        }
    }
}
