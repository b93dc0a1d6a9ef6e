/*
 * Lets a type supply service entries from code instead of configuration.
 */
namespace CaltaVan.Soa.Contracts
{
    public interface IServiceEntryStrategy
    {
        IServiceEntry[] GetEntries();
    }
}
