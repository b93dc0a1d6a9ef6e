namespace CaltaVan.Extensibility.ComponentModel
{
    using System;

    /// <summary>
    /// This class defines the exception throwned by the <see cref="ServiceLocator"/> class.
    /// </summary>
    public sealed class ServiceLocatorException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ServiceLocatorException"/> class.
        /// </summary>
        /// <param name="message">Specifies the message of the exception.</param>
        public ServiceLocatorException(string message)
            : base(message)
        {
        }
    }
}
