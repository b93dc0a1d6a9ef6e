namespace CaltaVan.Extensibility.ComponentModel.Contracts
{
    /// <summary>
    /// Defines where a weaver strategy's aspects are placed.
    /// </summary>
    public enum WeaverStrategyOrder
    {
        /// <summary>
        /// In configuration order.
        /// </summary>
        Default
    }
}
