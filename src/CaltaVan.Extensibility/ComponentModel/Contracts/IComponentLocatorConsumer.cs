namespace CaltaVan.Extensibility.ComponentModel.Contracts
{
    /// <summary>
    /// Defines the contract implemented by service locator consumers.
    /// </summary>
    public interface IComponentLocatorConsumer
    {
        /// <summary>
        /// Sets the dependency injector.
        /// </summary>
        /// <param name="locator">Specifies the component locator.</param>
        void SetLocator(IComponentLocator locator);
    }
}
