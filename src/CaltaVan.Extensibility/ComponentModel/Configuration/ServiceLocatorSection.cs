/*
 * Configuration section exposing three child collections, strategies, services and webServices,
 * each read by casting the value stored under its attribute name.
 */
using System.Configuration;

namespace CaltaVan.Extensibility.ComponentModel.Configuration
{
    public class ServiceLocatorSection : ConfigurationSection
    {
        /// <summary>
        /// None of these properties is marked IsRequired, so the section loads when any of them is
        /// absent.
        /// </summary>
        [ConfigurationProperty("strategies")]
        public ServiceEntryStrategyElementCollection Strategies
        {
            get { return (ServiceEntryStrategyElementCollection)base["strategies"]; }
        }

        [ConfigurationProperty("services")]
        public ServiceElementCollection Services
        {
            get { return (ServiceElementCollection)base["services"]; }
        }

        [ConfigurationProperty("webServices")]
        public WebServiceElementCollection WebServices
        {
            get { return (WebServiceElementCollection)base["webServices"]; }
        }
    }
}
