namespace CaltaVan.Extensibility.ComponentModel
{
    /// <summary>
    /// Defines the dependency injector behavior.
    /// </summary>
    public enum DependencyInjectorBehavior
    {
        /// <summary>
        /// Creates a new component.
        /// </summary>
        Create,
        /// <summary>
        /// Mutates the specified component.
        /// </summary>
        Mutate,
        /// <summary>
        /// Decorates the specified component.
        /// </summary>
        Decorate
    }
}
