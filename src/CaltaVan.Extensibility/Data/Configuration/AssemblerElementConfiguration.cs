/*
 * Configuration collection of AssemblerElement entries that supports add, remove and clear, keyed
 * by each element's Assembler value, which is what remove entries match against.
 */
using System.Configuration;

namespace CaltaVan.Extensibility.Data.Configuration
{
    [ConfigurationCollection(typeof(AssemblerElement), CollectionType = ConfigurationElementCollectionType.AddRemoveClearMap)]
    public class AssemblerElementConfiguration : ConfigurationElementCollection
    {
        protected override ConfigurationElement CreateNewElement()
        {
            return new AssemblerElement();
        }

        protected override object GetElementKey(ConfigurationElement element)
        {
            AssemblerElement e = (AssemblerElement)element;
            return e.Assembler;
        }
    }
}
