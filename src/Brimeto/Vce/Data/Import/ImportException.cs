using System;

namespace Brimeto.Vce.Data.Import
{
    /// <summary>
    /// The exception thrown when an import fails.
    /// </summary>
    [Serializable]
    public class ImportException : ApplicationException
    {
        /// <summary>
        /// Creates the exception with a message.
        /// </summary>
        /// <param name="message">The error message</param>
        public ImportException(string message) : base(message)
        {
        }

        /// <summary>
        /// Creates the exception with a message and the exception that caused it.
        /// </summary>
        /// <param name="message">The error message</param>
        /// <param name="innerException">The causing exception</param>
        public ImportException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }

    /// <summary>
    /// The exception thrown when no suitable importer can be selected.
    /// </summary>
    [Serializable]
    public class ImporterSelectionException : ImportException
    {
        /// <summary>
        /// Creates the exception with a message.
        /// </summary>
        /// <param name="message">The error message</param>
        public ImporterSelectionException(string message) : base(message)
        {
        }

        /// <summary>
        /// Creates the exception with a message and the exception that caused it.
        /// </summary>
        /// <param name="message">The error message</param>
        /// <param name="innerException">The causing exception</param>
        public ImporterSelectionException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
