namespace CaltaVan.Extensibility.Data.Contracts
{
    /// <summary>
    /// Defines the contract implemented by assemblers like Adonet.
    /// </summary>
    public interface IAssembler : ComponentModel.Contracts.IComponentConfigurationConsumer, ComponentModel.Contracts.IComponentLocatorConsumer
    {
        /// <summary>
        /// Assembles a component for a storage unit.
        /// </summary>
        /// <typeparam name="T">Specifies the component type.</typeparam>
        /// <param name="args"></param>
        /// <returns>A component for a storage unit.</returns>
        T Assemble<T>(params object[] args);
    }
}
