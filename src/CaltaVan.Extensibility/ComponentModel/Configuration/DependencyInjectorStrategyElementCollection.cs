namespace CaltaVan.Extensibility.ComponentModel.Configuration
{
    using System.Configuration;

    /// <summary>
    /// Represents a <see cref="DependencyInjectorStrategyElement"/> collection.
    /// </summary>
    [ConfigurationCollection(typeof(DependencyInjectorStrategyElement), CollectionType = ConfigurationElementCollectionType.AddRemoveClearMap)]
    public class DependencyInjectorStrategyElementCollection : ConfigurationElementCollection
    {
        /// <summary>
        /// Creates a new dependency injector strategy configuration element.
        /// </summary>
        /// <returns>A newly create dependency injector strategy configuration element.</returns>
        protected override ConfigurationElement CreateNewElement()
        {
            // This is called once for each element read from the settings file.
            return new DependencyInjectorStrategyElement();
        }

        /// <summary>
        /// Returns the dependency injector strategy configuration element key.
        /// </summary>
        /// <param name="element">The configuration element.</param>
        /// <returns>The dependency injector strategy configuration element key.</returns>
        protected override object GetElementKey(ConfigurationElement element)
        {
            // The strategy name is the key, so each strategy can appear only once; adding the same
            // name again replaces the entry, and a remove entry takes it out by name.
            return ((DependencyInjectorStrategyElement)element).Strategy;
        }
    }
}
