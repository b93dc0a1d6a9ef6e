/*
 * Builds objects of a requested type from a set of input objects by calling transform methods.
 * Those methods are marked with AssemblerAttribute on types listed in the assembler configuration
 * section. SetConfiguration creates the transform table, and SetLocator fills it, so they must be
 * called in that order before Assemble. A transform is keyed by its return type and the unordered
 * set of its parameter types. Assemble looks up the key from T and the runtime types of its
 * arguments, then invokes the method with the arguments matched to parameters by type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using CaltaVan.Extensibility.ComponentModel;
using CaltaVan.Extensibility.ComponentModel.Contracts;
using CaltaVan.Extensibility.Data.Contracts;
using CaltaVan.Extensibility.Data.Configuration;

namespace CaltaVan.Extensibility.Data {
    internal sealed class Assembler : IAssembler, IComponentConfigurationConsumer, IComponentLocatorConsumer {
        /// <summary>
        /// Configuration section that SetLocator reads to find the assembler types.
        /// </summary>
        private const string SectionName = "caltaVan.extensibility/assembler";

        private IDictionary<AssemblerKey, AssemblerTransform> _transforms;
        private IComponentConfiguration _configuration;
        private IComponentLocator _locator;
        
        T IAssembler.Assemble<T>(params object[] args) {

            // Each argument's runtime type forms the lookup key. A null argument therefore fails
            // with a NullReferenceException when this query is enumerated.
            var types = args.Select( arg => arg.GetType() );
            AssemblerTransform transform;

            // Example: a registered OrderView Build(Order o, Customer c) is found by
            // Assemble<OrderView>(customer, order), because keys ignore parameter order. Matching
            // uses exact runtime types, so an argument whose type derives from Order would not
            // find it.
            if( _transforms.TryGetValue( new AssemblerKey( typeof(T), types ), out transform ) ) {
               object component = null;

                // Static transforms run without an instance. For an instance method, a new object
                // of the assembler type is created on each call and passed to Decorate before the
                // method is invoked on it.
                if ( !transform.Method.IsStatic ) {
                    component = TypeActivator.Create( transform.Type );
                    _locator.Get<IDependencyInjector>().Decorate( component, transform.Type );
                }

                var methodArgs = new object[args.Length];

                var parameters = transform.Method.GetParameters();

                // Each parameter takes the first argument whose runtime type equals its type
                // exactly, so callers may pass arguments in any order. Two parameters of the same
                // type both receive the first such argument.
                for( int i = 0; i < parameters.Length; i++ ) {
                    var param = parameters[i];

                    foreach( var arg in args ) {
                        if( arg.GetType().Equals( param.ParameterType ) ) {
                            methodArgs[i] = arg;
                            break;
                        }
                    }
                }

                // Exceptions thrown inside the transform arrive wrapped in
                // TargetInvocationException.
                return (T) transform.Method.Invoke( component, methodArgs );
            }
            else
            throw new Exception( string.Format( "Could not find assembler transform method for parameters: '{0}'", string.Join( ", ", types.Select(parameter => parameter.FullName).ToArray() ) ) );
        }

        /// <summary>
        /// The table is created here because SetLocator fills it and also reads _configuration.
        /// </summary>
        void IComponentConfigurationConsumer.SetConfiguration( IComponentConfiguration configuration ) {
            _transforms = new Dictionary<AssemblerKey, AssemblerTransform>( new AssemblerKeyComparer() );
            _configuration = configuration;
        }

        void IComponentLocatorConsumer.SetLocator( IComponentLocator locator )
        {
            _locator = locator;

            var section = _configuration.GetSection<AssemblerSection>( SectionName, true );

            // Each entry names a type. FindType is called with true for each one before its
            // methods are scanned.
            foreach ( AssemblerElement element in section.Assemblers )
            {
                var type = TypeActivator.FindType(element.Assembler, true);

                // Static and instance methods, public or not, are all candidates.
                var methods = type.GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);

                foreach( var method in methods )
                {
                    if( Attribute.IsDefined( method, typeof( AssemblerAttribute ) ) )
                    {
                        var parameters = method.GetParameters();
                        // A transform with no parameters is rejected when configuration loads, not
                        // when it is called.
                        if( parameters.Length < 1 )
                        {
                            throw new Exception( string.Format( "Assembler method '{0}' in type '{1}' must have at least one parameter.", method.Name, type.FullName ) );
                        }

                        var transform = new AssemblerTransform { Type = type, Method = method };

                        // A later method with an equal key replaces the earlier one without an
                        // error.
                        _transforms[new AssemblerKey(method.ReturnType, parameters.Select(parameter => parameter.ParameterType))] = transform;
                    }
                }
            }
        }

        private class AssemblerTransform {
            public Type Type { get; set; }
            public MethodInfo Method { get; set; }
        }

        /// <summary>
        /// Parameter types are sorted by assembly-qualified name once, at construction, so key
        /// identity ignores parameter order.
        /// </summary>
        private class AssemblerKey : IComparable<AssemblerKey>
        {
            List<Type> _parameterTypes;
            Type[] _orderedParameterTypes;
            Type _returnType;

            public AssemblerKey( Type returnType, IEnumerable<Type> parameterTypes )
            {
                _returnType = returnType;
                _parameterTypes = parameterTypes.ToList();
                _orderedParameterTypes = Order( _parameterTypes );
            }

            private static Type[] Order( IEnumerable<Type> types )
            {
                return types.OrderBy( type => type.AssemblyQualifiedName ).ToArray();
            }

            /// <summary>
            /// Compares return type names first, then parameter counts, then each pair of sorted
            /// parameter names. The loop stops at the first difference.
            /// </summary>
            int IComparable<AssemblerKey>.CompareTo( AssemblerKey other )
            {
                int r = string.Compare(_returnType.AssemblyQualifiedName, other._returnType.AssemblyQualifiedName);

                if ( r == 0 )
                {
                    r = _orderedParameterTypes.Length.CompareTo(other._orderedParameterTypes.Length);

                    for ( int j = 0; r == 0 && j < _orderedParameterTypes.Length; j++ )
                    {
                        r = string.Compare(_orderedParameterTypes[j].AssemblyQualifiedName, other._orderedParameterTypes[j].AssemblyQualifiedName);
                    }
                }

                return r;
            }

            /// <summary>
            /// XORs the return type's hash with every parameter type's hash. XOR ignores order, so
            /// keys that compare equal also hash equally. Two parameters of one type cancel out, so
            /// (int, int) hashes the same as no parameters.
            /// </summary>
            public override int GetHashCode()
            {
                var hash = _returnType.GetHashCode();
                foreach( var type in _parameterTypes.OrderBy( type => type.AssemblyQualifiedName ) ) {
                    hash = hash ^ type.GetHashCode();
                }

                return hash;
            }
        }

        /// <summary>
        /// The dictionary uses the equality side, where two keys are equal exactly when CompareTo
        /// returns 0.
        /// </summary>
        private class AssemblerKeyComparer : IComparer<AssemblerKey>
            , IEqualityComparer<AssemblerKey> 
        {
            int IComparer<AssemblerKey>.Compare( AssemblerKey x, AssemblerKey y )
            {
                return ((IComparable<AssemblerKey>) x).CompareTo(y);
            }

            bool IEqualityComparer<AssemblerKey>.Equals( AssemblerKey x, AssemblerKey y )
            {
                return ((IComparable<AssemblerKey>) x).CompareTo(y) == 0;
            }

            int IEqualityComparer<AssemblerKey>.GetHashCode( AssemblerKey o )
            {
                return o.GetHashCode();
            }
        }
    }
}
