/*
 * Describes one registration: the contract type it answers and a factory for implementations.
 */
using System;

namespace CaltaVan.Soa.Contracts
{
    public interface IServiceEntry
    {
        object GetImplementation();
        Type GetContractType();
    }
}
