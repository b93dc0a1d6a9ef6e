/*
 * Maps contract types to service entries built from the serviceLocator configuration section and
 * hands out implementations through those entries. SetConfiguration must run before SetLocator,
 * because SetLocator walks the dictionary that SetConfiguration creates; Get, Has and GetEntry
 * read the same dictionary. Plain services pair a contract with an implementation type, while web
 * services carry only a contract.
 */
using System;
using System.Collections.Generic;
using CaltaVan.Extensibility.ComponentModel.Configuration;
using CaltaVan.Extensibility.ComponentModel.Contracts;

namespace CaltaVan.Extensibility.ComponentModel {

  public sealed class ServiceLocator : IServiceLocator, IComponentConfigurationConsumer, IComponentLocatorConsumer {

    private const string SectionName = "caltaVan.extensibility/serviceLocator";

    /// <summary>
    /// Keyed by contract type; each SetConfiguration call fills a new dictionary that replaces the
    /// earlier one.
    /// </summary>
    IDictionary<Type, IServiceEntry> _entries;

    IComponentLocator _locator;



    /// <summary>
    /// Static shortcut that resolves the IServiceLocator component and then asks it for TType.
    /// </summary>
    public static TType Get<TType>() {
      return ComponentLocator.Get<IServiceLocator>().Get<TType>();
    }



    public ServiceLocator() {

    }



    TType IServiceLocator.Get<TType>() {
      IServiceEntry entry = ((IServiceLocator)this).GetEntry<TType>();
      return (TType)entry.GetImplementation();
    }

    bool IServiceLocator.Has<TType>() {
      IServiceEntry entry = null;
      return _entries.TryGetValue(typeof(TType), out entry);
    }

    /// <summary>
    /// A missing contract raises ServiceLocatorException naming the type, whereas Has reports the
    /// same case as false.
    /// </summary>
    IServiceEntry IServiceLocator.GetEntry<TType>() {
      IServiceEntry entry = null;
      if (!_entries.TryGetValue(typeof(TType), out entry)) {
        throw new ServiceLocatorException(string.Format("Could not find service of type '{0}'.", typeof(TType)));
      }
      return entry;
    }

    void IComponentConfigurationConsumer.SetConfiguration(IComponentConfiguration configuration) {
      ServiceLocatorSection section = configuration.GetSection<ServiceLocatorSection>(SectionName, true);
      _entries = new Dictionary<Type, IServiceEntry>();
      if (section.Services != null) {
        foreach (ServiceElement service in section.Services) {
          Type contractType = TypeActivator.FindType(service.Contract, true);
          Type implementationType = TypeActivator.FindType(service.Implementation, true);
          IServiceEntry entry = new ServiceEntry(contractType, implementationType);
          // Dictionary.Add throws ArgumentException when a contract appears twice, including when
          // one entry is a service and the other a web service, since both lists share this
          // dictionary.
          _entries.Add(contractType, entry);
        }
      }
      if (section.WebServices != null) {
        foreach (WebServiceElement webService in section.WebServices) {
          Type contractType = TypeActivator.FindType(webService.Contract, true);
          IServiceEntry entry = new WebServiceEntry(contractType);
          _entries.Add(contractType, entry);
        }
      }
    }

    void IComponentLocatorConsumer.SetLocator(IComponentLocator locator) {
      _locator = locator;

      // Every entry gets the same locator; entries built by a later SetConfiguration call do not
      // get one until SetLocator runs again.
      foreach (IServiceEntry entry in _entries.Values) {
        entry.SetLocator(_locator);
      }
    }

  }

}
