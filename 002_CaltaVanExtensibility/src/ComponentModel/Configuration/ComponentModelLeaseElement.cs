using System.Configuration;

namespace CaltaVan.Extensibility.ComponentModel.Configuration
{
    /// <summary>
    /// Configuration entry that assigns a lease to one component; the component name is the key.
    /// </summary>
    public class ComponentModelLeaseElement : ConfigurationElement
    {
        [ConfigurationProperty("component", IsRequired = true, IsKey = true)]
        public string Component { get { return (string)this["component"]; } }

        [ConfigurationProperty("lease", IsRequired = true)]
        public string Lease { get { return (string)this["lease"]; } }
    }
}
