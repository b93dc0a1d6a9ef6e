/*
 * Factory that builds a new EventBroker on every Create call; configuration passed to it is
 * accepted and discarded, so brokers receive none.
 */
#region Using Directives

using CaltaVan.Extensibility.ComponentModel.Contracts;

#endregion

namespace CaltaVan.Extensibility.ComponentModel
{
    public sealed class EventBrokerFactory : IComponentFactory<IEventBroker>, IComponentConfigurationConsumer
    {
        void IComponentConfigurationConsumer.SetConfiguration(IComponentConfiguration configuration)
        {
        }

        IEventBroker IComponentFactory<IEventBroker>.Create()
        {
            return new EventBroker();
        }
    }
}
