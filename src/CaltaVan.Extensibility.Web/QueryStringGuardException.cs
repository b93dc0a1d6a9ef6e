using System;

namespace CaltaVan.Extensibility.Web
{
    /// <summary>
    /// Defines an exception that is thrown by the QueryStringGuard when validation fails.
    /// </summary>
    [Serializable]
    public sealed class QueryStringGuardException : Exception
    {
        /// <summary>
        /// Constructs a new instance of the QueryStringGuardException.
        /// </summary>
        /// <param name="message">The message of the exception.</param>
        public QueryStringGuardException(string message)
            : base(message)
        {
        }
    }
}
