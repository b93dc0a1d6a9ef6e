/*
 * Service entry with no implementation type: each GetImplementation call builds a new web-service
 * proxy for the contract and returns it wrapped by the locator's weaver. SetLocator must be called
 * first, since GetImplementation reads the locator.
 */
using System;
using System.ServiceModel;
using CaltaVan.Extensibility.ComponentModel.Contracts;

namespace CaltaVan.Extensibility.ComponentModel {

  internal sealed class WebServiceEntry : IServiceEntry {

    IComponentLocator _locator;

    Type _contractType;



    public WebServiceEntry(Type contractType) {
      _contractType = contractType;
    }





    object IServiceEntry.GetImplementation() {
      try {
          
        WebServiceProxy proxy = new WebServiceProxy(_contractType);
       
        object target = proxy.GetTransparentProxy();
        return _locator.Get<IWeaver>().Weave(target, _contractType, _contractType);
      }
      catch (System.Reflection.TargetInvocationException ex) {
        throw ex.InnerException;
      }
    }

    Type IServiceEntry.GetContractType() {
      return _contractType;
    }

    void IComponentLocatorConsumer.SetLocator(IComponentLocator locator) {
      _locator = locator;
    }

  }

}
