/*
 * Forget<TType> returns a woven TType whose method calls run advice that sets the cache entry
 * keyed by CacheKey.GetKey for the called concern to null in the given scope, then returns null.
 * The aspect matches only concerns whose ComponentType is TType.
 */
#region Using Directives

using CaltaVan.Extensibility.ComponentModel;
using CaltaVan.Extensibility.ComponentModel.Contracts;
using CaltaVan.Extensibility.Data.Contracts;

#endregion

namespace CaltaVan.Extensibility.Data
{
    internal sealed class CacheClearer : ICacheClearer,
                                         IComponentConfigurationConsumer,
                                         IComponentLocatorConsumer
    {
        #region Fields

        private IComponentConfiguration _configuration;
        private IComponentLocator _locator;

        #endregion

        #region ICacheClearer Members

        TType ICacheClearer
            .Forget<TType>(CacheScope scope)
        {
            // A new weaver is created and wired per call, so the aspect added here reaches no
            // other weaver; configuration is set before the locator, the order a weaver's
            // strategies need.
            var weaver = _locator.Create<IWeaver>();
            weaver.SetConfiguration(_configuration);
            weaver.SetLocator(_locator);
            weaver.AddAspect(
                new Aspect(
                    concern => concern.ComponentType == typeof(TType),
                    ( concern, previous ) =>
                        {
                            CacheExtensions.Set<object>(_locator.Create<ICache>(), scope, CacheKey.GetKey(concern), null);
                            return null;
                        } ) );

            // The woven source is default(TType), so the returned object serves only to trigger
            // the advice.
            return weaver.Weave<TType>(default(TType));
        }

        #endregion

        #region IComponentConfigurationConsumer Members

        void IComponentConfigurationConsumer.SetConfiguration(IComponentConfiguration configuration)
        {
            _configuration = configuration;
        }

        #endregion

        #region IComponentLocatorConsumer Members

        void IComponentLocatorConsumer.SetLocator(IComponentLocator locator)
        {
            _locator = locator;
        }

        #endregion
    }
}
