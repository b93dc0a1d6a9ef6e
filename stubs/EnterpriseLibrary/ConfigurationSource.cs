// Stand-in: only the configuration source members that CaltaVan.Soa calls. Not the real library.
namespace Microsoft.Practices.EnterpriseLibrary.Common.Configuration
{
    /// <summary>
    /// A source of policy configuration.
    /// </summary>
    public interface IConfigurationSource
    {
    }

    public static class ConfigurationSourceFactory
    {
        /// <summary>
        /// The application's own configuration file; the stand-in reads no policies from it.
        /// </summary>
        public static IConfigurationSource Create()
        {
            return new SystemConfigurationSource();
        }

        private sealed class SystemConfigurationSource : IConfigurationSource
        {
        }
    }
}
