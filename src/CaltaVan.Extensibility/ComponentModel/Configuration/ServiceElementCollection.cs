/*
 * Defines a configuration collection of service elements that accepts add, remove and clear
 * entries, creating a ServiceElement for each entry and keying it by its Contract value, so
 * entries are matched by contract.
 */
#region Using Directives

using System.Configuration;

#endregion

namespace CaltaVan.Extensibility.ComponentModel.Configuration
{
    [ConfigurationCollection(typeof(ServiceElement), CollectionType = ConfigurationElementCollectionType.AddRemoveClearMap)]
    public sealed class ServiceElementCollection : ConfigurationElementCollection
    {
        protected override ConfigurationElement CreateNewElement()
        {
            return new ServiceElement();
        }

        protected override object GetElementKey(ConfigurationElement element)
        {
            var service = (ServiceElement) element;

            return service.Contract;
        }
    }
}
