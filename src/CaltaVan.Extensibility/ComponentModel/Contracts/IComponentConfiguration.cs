namespace CaltaVan.Extensibility.ComponentModel.Contracts
{
    using System.Collections.Specialized;

    /// <summary>
    /// Defines the contract implemented by component configuration.
    /// </summary>
    public interface IComponentConfiguration
    {
        /// <summary>
        /// Gets a NameValueCollection of simple configuration settings to be accessible at runtime.
        /// </summary>
        NameValueCollection Settings { get; }

        /// <summary>
        /// Gets a specific configuration section.
        /// </summary>
        /// <typeparam name="TType">Specifies the section to get.</typeparam>
        /// <param name="sectionName">Specifies the section name.</param>
        /// <param name="throwErrorIfNotFound">
        /// True to throw an exception if the specified section name doesn't exist; 
        /// false avoid an exception and returns null if the section doesn't exist.
        /// </param>
        /// <returns>The specified configuration section.</returns>
        TType GetSection<TType>(string sectionName, bool throwErrorIfNotFound) where TType : class;
    }
}
