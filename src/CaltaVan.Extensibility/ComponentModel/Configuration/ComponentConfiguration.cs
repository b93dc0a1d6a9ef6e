/*
 * Supplies IComponentConfiguration in two forms: Create reads the running application's own
 * configuration through ConfigurationManager, and Get opens the configuration of the named
 * executable file. Both expose appSettings as a NameValueCollection and look up typed
 * configuration sections, optionally throwing when a section cannot be found.
 */
using System.Collections.Specialized;
using System.Configuration;
using System.Linq;

using CaltaVan.Extensibility.ComponentModel.Contracts;

namespace CaltaVan.Extensibility.ComponentModel.Configuration
{
    /// <summary>
    /// Factory to create component configurations
    /// </summary>
    public static class ComponentConfiguration
    {
        private const string SectionName = "caltaVan.extensibility/componentModel";

        /// <summary>
        /// Get component configuration from app module configuration
        /// </summary>
        public static IComponentConfiguration Create()
        {
            return new AppModuleConfiguration();
        }

        /// <summary>
        /// Creates a component configuration from a config file
        /// </summary>
        /// <param name="fileName">An exe file name</param>
        public static IComponentConfiguration Get(string fileName)
        {
            return new ExeModuleConfiguration(fileName);
        }

        private sealed class AppModuleConfiguration : IComponentConfiguration
        {
            NameValueCollection IComponentConfiguration.Settings
            {
                // The live AppSettings collection is returned, not a copy.
                get { return ConfigurationManager.AppSettings; }
            }

            TType IComponentConfiguration.GetSection<TType>(string sectionName, bool throwErrorIfNotFound)
            {
                // The as cast yields null both when the section is absent and when it exists with
                // another type, so both cases lead to the same error or null result.
                TType configSection = ConfigurationManager.GetSection(sectionName) as TType;

                // When throwErrorIfNotFound is false, a missing section comes back as null and the
                // caller must check for it.
                if (configSection == null && throwErrorIfNotFound)
                {
                    throw new ComponentConfigurationException(string.Format("Could not find section '{0}' of type '{1}'.", sectionName, typeof(TType)));
                }

                return configSection;
            }
        }

        private sealed class ExeModuleConfiguration : IComponentConfiguration
        {
            private System.Configuration.Configuration _configuration;

            public ExeModuleConfiguration(string fileName)
            {
                _configuration = ConfigurationManager.OpenExeConfiguration(fileName);
            }

            NameValueCollection IComponentConfiguration.Settings
            {
                get
                {
                    // A new collection is built on each access, so each read copies every setting
                    // and changes made by callers are not written back to the configuration.
                    NameValueCollection settings = new NameValueCollection();

                    foreach (KeyValueConfigurationElement element in _configuration.AppSettings.Settings)
                    {
                        settings.Add(element.Key, element.Value);
                    }

                    return settings;
                }
            }

            TType IComponentConfiguration.GetSection<TType>(string sectionName, bool throwErrorIfNotFound)
            {
                // Follows the same lookup rule as the application configuration, applied to the
                // opened exe configuration.
                TType configSection = _configuration.GetSection(sectionName) as TType;

                if (configSection == null && throwErrorIfNotFound)
                {
                    throw new ComponentConfigurationException(string.Format("Could not find section '{0}' of type '{1}'.", sectionName, typeof(TType)));
                }

                return configSection;
            }
        }
    }
}
