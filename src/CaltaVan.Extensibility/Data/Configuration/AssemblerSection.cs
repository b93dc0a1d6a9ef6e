/*
 * Configuration section whose only content is the assemblers collection, read by casting the value
 * stored under that name.
 */
using System.Configuration;

namespace CaltaVan.Extensibility.Data.Configuration
{
    public class AssemblerSection : ConfigurationSection
    {
        [ConfigurationProperty("assemblers")]
        public AssemblerElementConfiguration Assemblers
        {
            get { return (AssemblerElementConfiguration)base["assemblers"]; }
        }
    }
}
