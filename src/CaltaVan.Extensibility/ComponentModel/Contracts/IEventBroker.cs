namespace CaltaVan.Extensibility.ComponentModel.Contracts
{
    using System;
    using System.Reflection;

    /// <summary>
    /// Defines the contract implemented by event brokers.
    /// </summary>
    public interface IEventBroker
    {
        /// <summary>
        /// Subscribes to an event.
        /// </summary>
        /// <param name="eventReference">Specifies an event.</param>
        /// <param name="component">Specifies the component that subscribes to the event.</param>
        /// <param name="method">Specifies the method that handles the event raised.</param>
        void Subscribe(object eventReference, object component, MethodInfo method);

        /// <summary>
        /// Publishes an event.
        /// </summary>
        /// <param name="eventReference">Specifies an event.</param>
        /// <param name="component">Specifies the component that publishes the event.</param>
        /// <param name="evt">Specifies the published event.</param>
        void Publish(object eventReference, object component, EventInfo evt);

        /// <summary>
        /// Raises the specified event.
        /// </summary>
        /// <param name="eventReference">Specifies an event.</param>
        /// <param name="sender">Specifies the component that raises the event.</param>
        /// <param name="args">Specifies the event arguments.</param>
        void Raise(object eventReference, object sender, EventArgs args);

        /// <summary>
        /// Removes a component's subscriptions and publications.
        /// </summary>
        /// <param name="component">Specifies the component that is torn down.</param>
        void Remove(object component);
    }
}
