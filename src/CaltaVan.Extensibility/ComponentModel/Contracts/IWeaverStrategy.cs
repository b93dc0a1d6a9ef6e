namespace CaltaVan.Extensibility.ComponentModel.Contracts
{
    using System.Collections.Generic;

    /// <summary>
    /// Defines the contract implemented by weaver strategies.
    /// </summary>
    public interface IWeaverStrategy : IComponentConfigurationConsumer, IComponentLocatorConsumer
    {
        /// <summary>
        /// Gets the collection of aspects to weave.
        /// </summary>
        /// <returns>The collection of aspects to weave.</returns>
        IEnumerable<Aspect> GetAspects();
    }
}
