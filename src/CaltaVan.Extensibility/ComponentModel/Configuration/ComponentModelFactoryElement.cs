/*
 * Maps one configuration entry that pairs a required component string, used as the element's key,
 * with a required factory string, both read from the element's attributes.
 */
using System;
using System.Configuration;

namespace CaltaVan.Extensibility.ComponentModel.Configuration
{
    public class ComponentModelFactoryElement : ConfigurationElement
    {
        [ConfigurationProperty("component", IsRequired = true, IsKey = true)]
        public String Component
        {
            get { return (String)base["component"]; }
        }

        [ConfigurationProperty("factory", IsRequired = true)]
        public String Factory
        {
            get { return (String)base["factory"]; }
        }
    }
}
