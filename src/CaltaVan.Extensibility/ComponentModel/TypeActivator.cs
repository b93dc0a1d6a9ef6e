#region Using Directives

using System;
using System.Linq;

#endregion

namespace CaltaVan.Extensibility.ComponentModel
{
    /// <summary>
    /// This class provides utility functions that simplify the
    /// task of activating an object from its type name string.
    /// </summary>
    public static class TypeActivator
    {
        #region Methods

        /// <summary>
        /// Tries Type.GetType first, which needs an assembly-qualified name for types outside this
        /// assembly and mscorlib. It then drops everything after the first comma and searches every
        /// loaded assembly. For example, "A.B, Asm" is searched as "A.B", and the first assembly
        /// that has it wins.
        /// </summary>
        public static Type FindType( string typeName, bool throwErrorIfNotFound )
        {
            //
            // Type
            //

            var type = Type.GetType( typeName );

            //
            // Short Type
            //

            if ( type == null )
            {
                string shortTypeName = typeName;
                int commaIndex = typeName.IndexOf( ',' );

                // A comma at index 0 leaves the name unchanged.
                if ( commaIndex > 0 ) { shortTypeName = typeName.Substring( 0, commaIndex ); }

                type = (from assembly in AppDomain.CurrentDomain.GetAssemblies()
                        let selected = assembly.GetType( shortTypeName, false )
                        where selected != null
                        select selected).FirstOrDefault();
            }

            //
            // Exception
            //

            if ( type == null && throwErrorIfNotFound ) { throw new TypeActivatorException( string.Format("Type '{0}' not found.", typeName) ); }

            // Returns null only when throwErrorIfNotFound is false.
            return type;

        }

        /// <summary>
        /// Activates an object from its type.
        /// </summary>
        /// <param name="type">Type to activate.</param>
        /// <returns>Activated object.</returns>
        public static object Create( Type type )
        {
            // The type needs a public parameterless constructor.
            return Activator.CreateInstance( type );
        }
        /// <summary>
        /// Activates an object of the type given.
        /// </summary>
        /// <typeparam name="TType">Application type of
        /// required object.</typeparam>
        /// <returns>Activated object.</returns>
        public static TType Create<TType>()
        {
            return (TType) Create( typeof (TType) );
        }
        /// <summary>
        /// Activates an object from its type.
        /// </summary>
        /// <typeparam name="TType">Application type of
        /// the object to activate.</typeparam>
        /// <param name="type">Type.</param>
        /// <returns>Activated object.</returns>
        public static TType Create<TType> ( Type type )
            where TType : class
        {
            // If the created object is not a TType, this throws instead of returning null.
            var service = Create( type ) as TType;

            if ( service == null )
            {
                throw new TypeActivatorException( string.Format("Type name '{0}' is not of required type '{1}'.", type, typeof(TType)) );
            }

            return service;
        }
        /// <summary>
        /// Activates an object from its type name string.
        /// </summary>
        /// <typeparam name="TType">Application type of
        /// the object to activate.</typeparam>
        /// <param name="typeName">Type name.</param>
        /// <param name="throwErrorIfNotFound">Throw an error
        /// if type name not found.</param>
        /// <returns>Activated object.</returns>
        public static TType Create<TType>( string typeName, bool throwErrorIfNotFound )
            where TType : class
        {
            var service = Create( typeName, throwErrorIfNotFound ) as TType;

            if ( service == null )
            {
                throw new TypeActivatorException( string.Format("Type name '{0}' is not of required type '{1}'.", typeName, typeof(TType)) );
            }

            return service;
        }
        /// <summary>
        /// Activates an object from its type name string.
        /// </summary>
        /// <param name="typeName">Type name.</param>
        /// <param name="throwErrorIfNotFound">Throw an error
        /// if type name not found.</param>
        /// <returns>Activated object.</returns>
        public static object Create( string typeName, bool throwErrorIfNotFound )
        {
            // When throwErrorIfNotFound is false and the type is missing, Activator.CreateInstance
            // receives null and throws ArgumentNullException.
            return Activator.CreateInstance( FindType( typeName, throwErrorIfNotFound ) );
        }

        #endregion
    }
}
