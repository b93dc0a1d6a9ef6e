using System.Configuration;
using CaltaVan.Extensibility.ComponentModel.Contracts;

namespace CaltaVan.Extensibility.ComponentModel.Configuration
{
    /// <summary>
    /// Configuration entry that assigns a lease to one component; the component name is the key.
    /// The factory is optional.
    /// </summary>
    public class ComponentModelLeaseElement : ConfigurationElement
    {
        [ConfigurationProperty("component", IsRequired = true, IsKey = true)]
        public string Component { get { return (string)this["component"]; } }

        [ConfigurationProperty("lease", IsRequired = true)]
        public string Lease { get { return (string)this["lease"]; } }

        [ConfigurationProperty("factory", IsRequired = false)]
        public string Factory { get { return (string)this["factory"]; } }

        /// <summary>
        /// When no scope is given, Global is assumed.
        /// </summary>
        [ConfigurationProperty("scope", DefaultValue = ComponentLocatorScope.Global, IsRequired = false)]
        public ComponentLocatorScope Scope { get { return (ComponentLocatorScope)this["scope"]; } }
    }
}
