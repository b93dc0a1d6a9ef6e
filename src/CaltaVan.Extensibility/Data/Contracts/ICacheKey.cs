namespace CaltaVan.Extensibility.Data.Contracts
{
    /// <summary>
    /// Defines the contract implemented by a cache key generators used by the framework.
    /// </summary>
    public interface ICacheKey
    {
        /// <summary>
        /// Gets a string identifying the value of a component in a multi-tenant environment.
        /// </summary>
        /// <param name="value">Specifies the component instance.</param>
        /// <returns>The component identifier.</returns>
        string GetKey(object value);
    }
}
