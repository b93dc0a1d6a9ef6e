namespace CaltaVan.Extensibility.ComponentModel.Contracts
{
    /// <summary>
    /// Defines the scope a leased component lives in.
    /// </summary>
    public enum ComponentLocatorScope
    {
        /// <summary>
        /// One component per web request, or one per process outside a request.
        /// </summary>
        Global
    }
}
