/*
 * Abstract pairing of one method parameter of a concern with its argument value.
 */
#region Using Directives

using System.Reflection;

#endregion

namespace CaltaVan.Extensibility.ComponentModel
{
    public abstract class ConcernArgument
    {
        public abstract ParameterInfo Parameter { get; }
        public abstract object Value { get; }
    }
}
