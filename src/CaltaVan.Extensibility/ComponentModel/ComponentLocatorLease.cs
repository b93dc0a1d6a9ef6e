/*
 * Supplies shared component instances: the outer lease yields the component locator, built by a
 * factory whose type name comes from the componentModel configuration section, while the nested
 * Default<TType> lease asks an injected locator to create a TType and then gives that instance the
 * lease's configuration and locator. Both cache one instance per HTTP request in
 * HttpContext.Current.Items when a request context exists, and otherwise one process-wide instance
 * created under double-checked locking.
 */
#region Using Directives

using System.Web;
using CaltaVan.Extensibility.ComponentModel.Configuration;
using CaltaVan.Extensibility.ComponentModel.Contracts;

#endregion

namespace CaltaVan.Extensibility.ComponentModel
{
    public sealed class ComponentLocatorLease : IComponentLease<IComponentLocator>,
                                                IComponentConfigurationConsumer,
                                                IComponentLocatorConsumer,
                                                IComponentLocatorReliant
    {
        #region Sub-Types

        public class Default<TType> : IComponentLease<TType>, IComponentConfigurationConsumer, IComponentLocatorConsumer, IComponentLocatorReliant
            where TType : class
        {
            #region Static Fields

            #region Fields

            /// <summary>
            /// Serves as both the request Items key and the lock; being static in a generic class,
            /// each closed Default&lt;TType&gt; has its own key and Singleton, so leases for
            /// different contracts never share an instance.
            /// </summary>
            private static readonly object ContextKey = new object();

            #endregion

            private static TType Singleton;

            #endregion

            #region Fields

            private IComponentLocator _locator;
            private IComponentConfiguration _configuration;

            #endregion

            /// <summary>
            /// Both branches call _locator.Create, so SetLocator must have run first; without
            /// SetConfiguration, consumers are handed a null configuration.
            /// </summary>
            TType IComponentLease<TType>.Get()
            {
                if (HttpContext.Current != null)
                {
                    var service = (TType) HttpContext.Current.Items[ContextKey];

                    if (service == null)
                    {
                        service = _locator.Create<TType>();
                        // Stored before wiring, so a Get in the same request made from within
                        // SetConfiguration or SetLocator returns this instance rather than
                        // creating a second one.
                        HttpContext.Current.Items[ContextKey] = service;

                        var configurationConsumer = service as IComponentConfigurationConsumer;

                        if (configurationConsumer != null)
                        {
                            configurationConsumer.SetConfiguration(_configuration);
                        }

                        var locatorConsumer = service as IComponentLocatorConsumer;

                        if (locatorConsumer != null)
                        {
                            locatorConsumer.SetLocator(_locator);
                        }
                    }

                    return service;
                }

                // The unlocked check skips the lock once Singleton is set; the re-check inside
                // stops two threads that both saw null from each creating one.
                if (Singleton == null)
                {
                    lock (ContextKey)
                    {
                        if (Singleton == null)
                        {
                            var service = _locator.Create<TType>();

                            var configurationConsumer = service as IComponentConfigurationConsumer;

                            if (configurationConsumer != null)
                            {
                                configurationConsumer.SetConfiguration(_configuration);
                            }

                            var locatorConsumer = service as IComponentLocatorConsumer;

                            if (locatorConsumer != null)
                            {
                                locatorConsumer.SetLocator(_locator);
                            }

                            // Singleton is published only after configuration and locator are
                            // set, so a thread that passes the unlocked check gets a wired service.
                            Singleton = service;
                        }
                    }
                }

                return Singleton;
            }

            protected virtual void SetConfiguration(IComponentConfiguration configuration)
            {
            }

            /// <summary>
            /// Keeps the configuration that Get passes to created services, then calls the
            /// protected virtual hook; SetLocator below follows the same pattern.
            /// </summary>
            void IComponentConfigurationConsumer.SetConfiguration(IComponentConfiguration configuration)
            {
                _configuration = configuration;
                SetConfiguration(configuration);
            }

            protected virtual void SetLocator(IComponentLocator locator)
            {
            }

            void IComponentLocatorConsumer.SetLocator(IComponentLocator locator)
            {
                _locator = locator;
                SetLocator(locator);
            }

            protected virtual void Ready()
            {
            }

            void IComponentLocatorReliant.Ready()
            {
                Ready();
            }
        }

        #endregion

        #region Fields

        private const string SectionName = "caltaVan.extensibility/componentModel";
        private static readonly object ContextKey = new object();

        private static IComponentLocator Singleton;

        #endregion

        void IComponentLocatorReliant.Ready()
        {
        }

        /// <summary>
        /// The section is read and the factory activated on every call, even when a cached locator
        /// is returned; TypeActivator throws TypeActivatorException if the factory type cannot be
        /// found or does not implement IComponentFactory&lt;IComponentLocator&gt;.
        /// </summary>
        IComponentLocator IComponentLease<IComponentLocator>.Get()
        {
            var section = ComponentConfiguration.Create().GetSection<ComponentModelSection>(SectionName, true);
            var factory = TypeActivator.Create<IComponentFactory<IComponentLocator>>(section.Factory, true);

            if (HttpContext.Current != null)
            {
                var service = (IComponentLocator) HttpContext.Current.Items[ContextKey];

                if (service == null)
                {
                    // Unlike Default<TType>, this lease hands the new locator no configuration or
                    // locator.
                    service = factory.Create();
                    HttpContext.Current.Items[ContextKey] = service;
                }

                return service;
            }

            if (Singleton == null)
            {
                lock (ContextKey)
                {
                    if (Singleton == null)
                    {
                        Singleton = factory.Create();
                    }
                }
            }

            return Singleton;
        }

        /// <summary>
        /// Empty, as are SetLocator and Ready: this lease reads its own configuration section
        /// instead.
        /// </summary>
        void IComponentConfigurationConsumer.SetConfiguration(IComponentConfiguration configuration)
        {
        }

        void IComponentLocatorConsumer.SetLocator(IComponentLocator locator)
        {
        }
    }
}
