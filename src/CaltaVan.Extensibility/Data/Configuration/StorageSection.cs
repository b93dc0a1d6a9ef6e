/*
 * Configuration section exposing an activators collection and a storage type name;
 * StorageContextTypeName reads the storageTypeName attribute.
 */
#region Using Directives

using System.Configuration;

#endregion

namespace CaltaVan.Extensibility.Data.Configuration
{
    public class StorageSection : ConfigurationSection
    {
        #region Properties

        [ConfigurationProperty("activators")]
        public StorageActivatorElementCollection Activators
        {
            get { return (StorageActivatorElementCollection) this["activators"]; }
        }

        [ConfigurationProperty("storageTypeName")]
        public string StorageContextTypeName
        {
            get { return (string) this["storageTypeName"]; }
        }

        #endregion
    }
}
