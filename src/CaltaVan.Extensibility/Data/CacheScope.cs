namespace CaltaVan.Extensibility.Data
{
    /// <summary>
    /// Defines cache scope.
    /// </summary>
    public enum CacheScope : int
    {
        /// <summary>
        /// Specifies the global scope. Items stored in the global scope stay in the cache until they expire.
        /// </summary>
        Global = 0,
        /// <summary>
        /// Specifies the ephemeral scope. Items stored in the ephemeral scope stay in the cache until the current web request context disposes.
        /// </summary>
        Ephemeral = 1
    }
}
