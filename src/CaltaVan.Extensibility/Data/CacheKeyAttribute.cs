#region Using Directives

using System;

#endregion

namespace CaltaVan.Extensibility.Data
{
    /// <summary>
    /// An attribute allowing a specific proxy implentation to
    /// override the output cache key created for a method.
    /// </summary>
    [AttributeUsage( AttributeTargets.Class )]
    public sealed class CacheKeyAttribute : Attribute
    {
        #region Fields

        private Type _cacheKeyType;

        #endregion

        #region Constructors

        public CacheKeyAttribute( Type cacheKeyType )
        {
            // Null is rejected here so that every CacheKeyType read later has a value.
            if ( cacheKeyType == null ) { throw new ArgumentNullException(); }

            _cacheKeyType = cacheKeyType;
        }

        #endregion

        #region Properties

        public Type CacheKeyType
        {
            get { return _cacheKeyType; }
        }

        #endregion
    }
}
