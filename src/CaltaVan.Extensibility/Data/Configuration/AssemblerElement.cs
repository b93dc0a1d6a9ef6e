/*
 * Configuration entry naming one assembler type. The name is required and is the entry's key.
 */
using System.Configuration;

namespace CaltaVan.Extensibility.Data.Configuration {
    public class AssemblerElement : ConfigurationElement {

        [ConfigurationProperty("assembler", IsRequired = true, IsKey = true)]
        public string Assembler { get { return (string) this["assembler"]; } }
    }
}
