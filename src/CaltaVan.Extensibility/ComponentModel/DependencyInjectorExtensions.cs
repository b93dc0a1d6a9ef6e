/*
 * Typed shortcuts over IDependencyInjector.
 */
using System;

namespace CaltaVan.Extensibility.ComponentModel
{
    public static class DependencyInjectorExtensions
    {
        /// <summary>
        /// Casts the result of Create(Type) to TType.
        /// </summary>
        public static TType Create<TType>(this Contracts.IDependencyInjector source)
        {
            return (TType)source.Create(typeof(TType));
        }

        /// <summary>
        /// Passes the one type for both type arguments of the three-argument Decorate.
        /// </summary>
        public static object Decorate(this Contracts.IDependencyInjector source, object component, Type type)
        {
            return source.Decorate(component, type, type);
        }
    }
}
