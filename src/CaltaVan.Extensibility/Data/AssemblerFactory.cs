/*
 * Factory that returns a new Assembler on each Create. Configuration is accepted and ignored.
 */
using CaltaVan.Extensibility.ComponentModel.Contracts;
using CaltaVan.Extensibility.Data.Contracts;

namespace CaltaVan.Extensibility.Data {
    public sealed class AssemblerFactory : IComponentFactory<IAssembler>, IComponentConfigurationConsumer { 

        void IComponentConfigurationConsumer.SetConfiguration(IComponentConfiguration configuration) {}

        IAssembler IComponentFactory<IAssembler>.Create() { return new Assembler(); }
    }
}
