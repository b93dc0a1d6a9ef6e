/*
 * Sealed exception type carrying a message and, optionally, the inner exception that caused it.
 */
using System;

namespace CaltaVan.Extensibility.ComponentModel
{
    public sealed class DependencyInjectorException : Exception
    {
        public DependencyInjectorException(string message) : base(message) { }
        public DependencyInjectorException(string message, Exception innerException) : base(message, innerException) { }
    }
}
