namespace CaltaVan.Extensibility.ComponentModel.Configuration
{
    using System.Configuration;

    /// <summary>
    /// Represents a <see cref="WebServiceElement"/> collection.
    /// </summary>
    [ConfigurationCollection(typeof(WebServiceElement), CollectionType = ConfigurationElementCollectionType.AddRemoveClearMap)]
    public class WebServiceElementCollection : ConfigurationElementCollection
    {
        /// <summary>
        /// Creates a new web service configuration element.
        /// </summary>
        /// <returns>A newly create web service configuration element.</returns>
        protected override ConfigurationElement CreateNewElement()
        {
            // The configuration system calls this for each element it reads, before the element is
            // keyed and stored.
            return new WebServiceElement();
        }

        /// <summary>
        /// Returns the web service configuration element key.
        /// </summary>
        /// <param name="element">The configuration element.</param>
        /// <returns>The web service configuration element key.</returns>
        protected override object GetElementKey(ConfigurationElement element)
        {
            // The contract value is the key, so each contract maps to at most one web service
            // entry and a repeated add replaces the earlier one.
            return ((WebServiceElement)element).Contract;
        }
    }
}
