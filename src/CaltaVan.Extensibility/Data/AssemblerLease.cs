/*
 * Lease of IAssembler that keeps the default lease's behaviour unchanged.
 */
using CaltaVan.Extensibility.ComponentModel;
using CaltaVan.Extensibility.Data.Contracts;

namespace CaltaVan.Extensibility.Data {
  public class AssemblerLease : ComponentLocatorLease.Default<IAssembler> {

  }

}
