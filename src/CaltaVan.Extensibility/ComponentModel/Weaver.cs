/*
 * Decides whether a component needs cross-cutting behavior and wraps it if so. SetConfiguration
 * reads the weaver section and activates each listed strategy; SetLocator then gives every
 * strategy the locator and gathers their aspects into the shared list, and it must come second
 * because it walks the list SetConfiguration creates. Weave describes each instance method of the
 * contract as a concern and returns a transparent proxy when any aspect's pointcut matches one,
 * else the original object.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using CaltaVan.Extensibility.Data.Contracts;
using CaltaVan.Extensibility.ComponentModel.Configuration;
using CaltaVan.Extensibility.ComponentModel.Contracts;

#endregion

namespace CaltaVan.Extensibility.ComponentModel
{
    internal sealed class Weaver : IWeaver,
                                   IComponentConfigurationConsumer,
                                   IComponentLocatorConsumer
    {
        #region Sub-Types

        /// <summary>
        /// Concerns here describe methods, not calls, so only parameter metadata exists; reading
        /// Value throws NotSupportedException.
        /// </summary>
        private sealed class WeaverConcernArgument : ConcernArgument
        {
            private ParameterInfo _parameter;

            public WeaverConcernArgument( ParameterInfo parameter )
            {
                _parameter = parameter;
            }

            public override ParameterInfo Parameter
            {
                get { return _parameter; }
            }

            public override object Value
            {
                get { throw new NotSupportedException(); }
            }
        }
        private sealed class WeaverConcern : Concern
        {
            private Type _implementationType;
            private Type _contractType;
            private MethodInfo _method;

            public WeaverConcern( Type implementationType, Type contractType, MethodInfo method )
            {
                _implementationType = implementationType;
                _contractType = contractType;
                _method = method;
            }

            /// <summary>
            /// Looks up the implementing type's method for the contract method, first by the
            /// qualified name an explicit interface implementation carries, such as
            /// Namespace.IFoo.Bar, then by the plain name, with the same parameter types both
            /// times; a generic method is matched via its definition, and if nothing matches the
            /// contract method itself is returned.
            /// </summary>
            public override MethodInfo ContractMethod
            {
                get
                {
                    MethodInfo method = _method;

                    if ( method.IsGenericMethod ) { method = method.GetGenericMethodDefinition(); }

                    var member =
                        _implementationType.GetMethod( method.DeclaringType + "." + method.Name,
                                                       BindingFlags.FlattenHierarchy
                                                       | BindingFlags.Public
                                                       | BindingFlags.NonPublic
                                                       | BindingFlags.Instance,
                                                       null,
                                                       (from p in method.GetParameters() select p.ParameterType).ToArray
                                                           (), null );

                    if (member == null)
                    {
                        member =
                            _implementationType.GetMethod( method.Name,
                                                           BindingFlags.FlattenHierarchy 
                                                           | BindingFlags.Public 
                                                           | BindingFlags.NonPublic
                                                           | BindingFlags.Instance, 
                                                           null, 
                                                           (from p in method.GetParameters() select p.ParameterType).ToArray(),
                                                           null);
                    }

                    if (member != null) { method = member; }
                    return method;
                }
            }
            public override MethodInfo ComponentMethod
            {
                get { return _method; }
            }
            /// <summary>
            /// Yields the contract type, so ComponentAttributes reads attributes on the contract,
            /// not on the implementation.
            /// </summary>
            public override Type ComponentType
            {
                get { return _contractType; }
            }

            public override IEnumerable<ConcernArgument> Arguments()
            {
                return from parameter in _method.GetParameters()
                       select new WeaverConcernArgument( parameter );
            }
        }

        #endregion

        #region Fields

        private const string SectionName = "caltaVan.extensibility/weaver";

        /// <summary>
        /// Aspects in insertion order; duplicates are allowed and Remove drops only the first equal
        /// entry.
        /// </summary>
        private List<Aspect> _aspects = new List<Aspect>();
        private IComponentLocator _locator;

        private IEnumerable<IWeaverStrategy> _strategies;

        private IComponentConfiguration _configuration;

        #endregion

        #region Methods

        void IWeaver.AddAspect( Aspect aspect)
        {
            _aspects.Add(aspect);
        }
        void IWeaver.RemoveAspect( Aspect aspect )
        {
            _aspects.Remove( aspect );
        }

        /// <summary>
        /// Lazily yields the advice of each aspect whose pointcut matches the concern, in list
        /// order, using the aspect list as it stands when the result is enumerated.
        /// </summary>
        internal IEnumerable<Advice> Crosscut( Concern concern )
        {
            return from aspect in _aspects where aspect.Pointcut(concern) select aspect.Advice;
        }

        object IWeaver.Weave( object source, Type implementationType, Type contractType)
        {
            // A lazy query: it is re-run, building fresh concerns, for every aspect that Any
            // tests.
            var concerns = 
                from m in contractType.GetMethods( BindingFlags.Public | BindingFlags.NonPublic 
                | BindingFlags.FlattenHierarchy | BindingFlags.Instance )
                select new WeaverConcern(implementationType, contractType, m);

            foreach (var aspect in _aspects)
            {
                // The first aspect matching any method triggers proxying; with no aspects or no
                // match the source object is returned unchanged.
                if (concerns.Any(concern => aspect.Pointcut(concern)))
                {
                    // Failures from proxy construction surfacing as TargetInvocationException are
                    // rethrown as their inner exception.
                    try
                    {
                        var proxy = new WeaverProxy(this, source, implementationType, contractType);
                        return proxy.GetTransparentProxy();
                    }
                    catch (System.Reflection.TargetInvocationException e) { throw e.InnerException; }
                }
            }

            return source;
        }

        void IComponentConfigurationConsumer.SetConfiguration( IComponentConfiguration configuration )
        {
            _configuration = configuration;

            // Strategy type names come from this section; TypeActivator throws
            // TypeActivatorException if a name cannot be found or the type does not implement
            // IWeaverStrategy.
            var section = configuration.GetSection<WeaverSection>(SectionName, true);
            var strategies = new List<IWeaverStrategy>();
            // Assigned before filling, so if an activation throws midway _strategies holds those
            // created so far.
            _strategies = strategies;

            foreach ( WeaverStrategyElement register in section.Strategies)
            {
                var strategy = TypeActivator.Create<IWeaverStrategy>(register.Strategy, true);
                strategy.SetConfiguration(configuration);
                strategies.Add(strategy);
            }
        }

        void IComponentLocatorConsumer.SetLocator( IComponentLocator locator )
        {
            _locator = locator;

            // Two passes: every strategy receives the locator before any is asked for its aspects.
            // Each call appends the aspects again, so calling SetLocator twice leaves duplicates.
            foreach ( IWeaverStrategy strategy in _strategies)
            {
                strategy.SetLocator(_locator);
            }
            foreach (IWeaverStrategy strategy in _strategies)
            {
                foreach (Aspect aspect in strategy.GetAspects())
                {
                    ((IWeaver)this).AddAspect(aspect);
                }
            }
        }

        #endregion
    }
}
