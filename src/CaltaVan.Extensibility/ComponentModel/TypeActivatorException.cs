/*
 * Sealed exception type that carries only a message, with no inner exception.
 */
using System;

namespace CaltaVan.Extensibility.ComponentModel
{
    public sealed class TypeActivatorException : Exception
    {
        public TypeActivatorException(String message)
            : base(message)
        {
        }
    }
}
