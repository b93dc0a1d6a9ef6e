namespace CaltaVan.Extensibility.ComponentModel.Contracts
{
    /// <summary>
    /// Defines the contract implemented by components which are reliant of component locators.
    /// </summary>
    public interface IComponentLocatorReliant
    {
        /// <summary>
        /// Asks a component to do the and warranty all of its dependencies are ready.
        /// </summary>
        void Ready();
    }
}
