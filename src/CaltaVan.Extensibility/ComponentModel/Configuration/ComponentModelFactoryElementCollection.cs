/*
 * Configuration collection that parses factory elements and keys each one by its Component name,
 * so add, remove and clear entries in the section act per component type name.
 */
using System.Configuration;

namespace CaltaVan.Extensibility.ComponentModel.Configuration
{
    /// <summary>
    /// Collection of component model factory elements
    /// </summary>
    [ConfigurationCollection(typeof(ComponentModelFactoryElement), CollectionType = ConfigurationElementCollectionType.AddRemoveClearMap)]
    public class ComponentModelFactoryElementCollection : ConfigurationElementCollection
    {
        protected override ConfigurationElement CreateNewElement()
        {
            return new ComponentModelFactoryElement();
        }

        protected override object GetElementKey(ConfigurationElement element)
        {
            ComponentModelFactoryElement e = (ComponentModelFactoryElement)element;
            // The key is the Component string as written, not the resolved type.
            return e.Component;
        }
    }
}
