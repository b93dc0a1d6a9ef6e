/*
 * Registers a contract against an implementation type and builds a new instance of that type on
 * each request.
 */
using System;

using CaltaVan.Soa.Contracts;

namespace CaltaVan.Soa
{
    internal class ServiceEntry : IServiceEntry
    {
        public ServiceEntry(Type contractType, Type implementationType)
        {
            _contractType = contractType;
            _implementationType = implementationType;            
        }

        public object GetImplementation()
        {
            // Needs a public parameterless constructor; otherwise Activator throws.
            return Activator.CreateInstance(_implementationType);
        }

        public Type GetContractType()
        {
            return _contractType;
        }

        private Type _contractType;
        private Type _implementationType;
    }
}
