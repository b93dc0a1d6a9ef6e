/*
 * Marks a property or field for CreatorInjector to fill; it carries no data.
 */
using System;

namespace CaltaVan.Extensibility.ComponentModel
{
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public sealed class CreatorAttribute : Attribute
    {

    }
}
