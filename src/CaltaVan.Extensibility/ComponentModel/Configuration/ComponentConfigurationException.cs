/*
 * Exception type built from a message alone, with no inner-exception overload.
 */
using System;

namespace CaltaVan.Extensibility.ComponentModel.Configuration
{
    public class ComponentConfigurationException : Exception
    {
        public ComponentConfigurationException(string message) : base(message) { }
    }
}
