/*
 * Maps configured weaver strategy entries to WeaverStrategyElement objects, each keyed by its
 * Strategy value.
 */
using System.Configuration;

namespace CaltaVan.Extensibility.ComponentModel.Configuration {
   [ConfigurationCollection(typeof(WeaverStrategyElement),
    CollectionType=ConfigurationElementCollectionType.AddRemoveClearMap)]
  public class WeaverStrategyElementCollection : ConfigurationElementCollection {

    protected override ConfigurationElement CreateNewElement() {
      return new WeaverStrategyElement();
    }

    /// <summary>
    /// Keying by Strategy lets a remove or a repeated add in configuration refer to an entry by
    /// that value.
    /// </summary>
    protected override object GetElementKey(ConfigurationElement element) {
      WeaverStrategyElement weaverStrategyElement = (WeaverStrategyElement)element;
      return weaverStrategyElement.Strategy;
    }

  }

}
