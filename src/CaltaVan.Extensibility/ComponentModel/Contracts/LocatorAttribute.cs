/*
 * Marker attribute, with no members, that may be placed on properties or fields.
 */
#region Using Directives

using System;

#endregion

namespace CaltaVan.Extensibility.ComponentModel.Contracts
{
    [AttributeUsage( AttributeTargets.Property | AttributeTargets.Field )]
    public sealed class LocatorAttribute : Attribute
    {
    }
}
