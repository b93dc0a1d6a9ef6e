namespace CaltaVan.Extensibility.ComponentModel.Configuration
{
    using System.Configuration;

    /// <summary>
    /// Represents a <see cref="Contracts.IDependencyInjectorStrategy"/> configuration element.
    /// </summary>
    public class DependencyInjectorStrategyElement : ConfigurationElement
    {
        /// <summary>
        /// Gets the name of a the strategy.
        /// </summary>
        [ConfigurationProperty("strategy", IsRequired = true, IsKey = true)]
        public string Strategy
        {
            // The attribute is required, so loading fails when it is missing, and because it is
            // the key it must be unique within its collection.
            get { return (string)this["strategy"]; }
        }
    }
}
