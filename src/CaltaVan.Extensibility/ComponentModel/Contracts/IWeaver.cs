namespace CaltaVan.Extensibility.ComponentModel.Contracts
{
    using System;

    /// <summary>
    /// Defines the contract implemented by weavers.
    /// </summary>
    public interface IWeaver : IComponentConfigurationConsumer, IComponentLocatorConsumer
    {
        /// <summary>
        /// Adds an aspect to the collection or aspects.
        /// </summary>
        /// <param name="aspect">Specifies the aspect to add.</param>
        void AddAspect(Aspect aspect);

        /// <summary>
        /// Removes an aspect from the collection or aspects.
        /// </summary>
        /// <param name="aspect">Specifies the aspect to remove.</param>
        void RemoveAspect(Aspect aspect);

        /// <summary>
        /// Weaves an aspect to the specified component.
        /// </summary>
        /// <param name="source">Specifies the source component.</param>
        /// <param name="implementationType">Specifies the type the component.</param>
        /// <param name="contractType">Specifies the contract the component.</param>
        /// <returns>The weaved source component.</returns>
        object Weave(object source, Type implementationType, Type contractType);
    }
}
