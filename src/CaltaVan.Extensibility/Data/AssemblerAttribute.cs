using System;

namespace CaltaVan.Extensibility.Data
{
    /// <summary>
    /// Defines a method on a service as an assembler method.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class AssemblerAttribute : Attribute
    {
    }
}
