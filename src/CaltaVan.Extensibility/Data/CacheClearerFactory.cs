namespace CaltaVan.Extensibility.Data
{
   /// <summary>
    /// Creates new instances of the <see cref="Contracts.ICacheClearer"/> contract.
    /// </summary>
    public sealed class CacheClearerFactory : ComponentModel.Contracts.IComponentFactory<Contracts.ICacheClearer>
    {
        private ComponentModel.Contracts.IComponentConfiguration _configuration = null;

        /// <summary>
        /// Creates a new instance of the implementation of the <see cref="Contracts.ICacheClearer"/> contract.
        /// </summary>
        /// <returns>A new instance of a cache clearer.</returns>
        public Contracts.ICacheClearer Create()
        {
            // Each call builds a new clearer, so clearers never share state through this factory.
            Contracts.ICacheClearer cacheClearer = new CacheClearer();
            // Every clearer gets the configuration last passed to SetConfiguration, which is null
            // until that call is made.
            cacheClearer.SetConfiguration(_configuration);

            return cacheClearer;
        }

        public void SetConfiguration(ComponentModel.Contracts.IComponentConfiguration configuration)
        {
            this._configuration = configuration;
        }
    }
}
