#region Using Directives

using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

#endregion

namespace CaltaVan.Extensibility.ComponentModel
{
    /// <summary>
    /// An interface expressing a method call against an instance.
    /// </summary>
    public abstract class Concern
    {
        #region Properties

        /// <summary>
        /// Gets the method in a service contract being called.
        /// </summary>
        /// <returns>The contract method.</returns>
        public abstract MethodInfo ContractMethod { get; }
        /// <summary>
        /// Gets the method implementation in a service type being called.
        /// </summary>
        /// <returns>The component method.</returns>
        public abstract MethodInfo ComponentMethod { get; }

        /// <summary>
        /// The contract type whose method is being called, which can differ from the implementing
        /// class.
        /// </summary>
        public abstract Type ComponentType { get; }
        #endregion

        #region Methods

        public abstract IEnumerable<ConcernArgument> Arguments();
        /// <summary>
        /// Retrieves the first attribute of type specified decorating the service contract method being called.
        /// </summary>
        /// <typeparam name="TAttribute">The type of attribute to retrieve.</typeparam>
        /// <returns>The first attribute, or null if no attribute of type was found.</returns>
        public TAttribute ContractMethodAttribute<TAttribute>()
            where TAttribute : Attribute
        {
            return ContractMethodAttributes<TAttribute>().FirstOrDefault();
        }
        /// <summary>
        /// Retrieves the first attribute of type specified decorating the imlpementation method being called.
        /// </summary>
        /// <typeparam name="TAttribute">The type of attribute to retrieve.</typeparam>
        /// <returns>The first attribute, or null if no attribute of type was found.</returns>
        public TAttribute MethodAttribute<TAttribute>()
            where TAttribute : Attribute
        {
            return MethodAttributes<TAttribute>().FirstOrDefault();
        }
        /// <summary>
        /// Retrieves a collection of attributes of type specified decorating the service method being called, including
        /// attributes present at the service contract itself.
        /// </summary>
        /// <typeparam name="TAttribute">The type of attribute to retrieve.</typeparam>
        /// <returns>The collection of attributes.</returns>
        public IEnumerable<TAttribute> MethodAttributes<TAttribute>()
            where TAttribute : Attribute
        {
            // Union drops duplicates by equality. Attributes found on both the implementation and
            // the contract that compare equal appear only once, with the implementation's coming
            // first.
            return ComponentMethodAttributes<TAttribute>().Union(ContractMethodAttributes<TAttribute>());
        }
        /// <summary>
        /// Retrieves a collection of attributes of type specified decorating the service contract method being called.
        /// </summary>
        /// <typeparam name="TAttribute">The type of attribute to retrieve.</typeparam>
        /// <returns>The collection of attributes.</returns>
        public IEnumerable<TAttribute> ContractMethodAttributes<TAttribute>()
            where TAttribute : Attribute
        {
            // This reflects over the resolved ContractMethod, which may be the implementation's
            // method rather than the interface declaration.
            return Attribute.GetCustomAttributes(ContractMethod, typeof(TAttribute)).Cast<TAttribute>();
        }
        /// <summary>
        /// Retrieves the first attribute of type specified decorating the service implementation method being called.
        /// </summary>
        /// <typeparam name="TAttribute">The type of attribute to retrieve.</typeparam>
        /// <returns>The first attribute, or null if no attribute of type was found.</returns>
        public TAttribute ComponentMethodAttribute<TAttribute>()
            where TAttribute : Attribute
        {
            return ComponentMethodAttributes<TAttribute>().FirstOrDefault();
        }
        /// <summary>
        /// Retrieves a collection of attributes of type specified decorating the service implementation method being called.
        /// </summary>
        /// <typeparam name="TAttribute">The type of attribute to retrieve.</typeparam>
        /// <returns>The collection of attributes.</returns>
        public IEnumerable<TAttribute> ComponentMethodAttributes<TAttribute>()
            where TAttribute : Attribute
        {
            return Attribute.GetCustomAttributes(ComponentMethod, typeof(TAttribute)).Cast<TAttribute>();
        }
        /// <summary>
        /// Retrieves a collection of attributes of type specified decorating the service implementation class being consumed.
        /// </summary>
        /// <typeparam name="TAttribute">The type of attribute to retrieve.</typeparam>
        /// <returns>The collection of attributes.</returns>
        public IEnumerable<TAttribute> ComponentAttributes<TAttribute>()
            where TAttribute : Attribute
        {
            // This reads attributes from ComponentType, the contract type the weaver supplies, not
            // the implementation class.
            return Attribute.GetCustomAttributes(ComponentType, typeof(TAttribute)).Cast<TAttribute>();
        }

        #endregion
    }
}
