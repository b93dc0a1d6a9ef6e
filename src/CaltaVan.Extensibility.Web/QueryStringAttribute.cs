using System;

namespace CaltaVan.Extensibility.Web
{
    /// <summary>
    /// Defines a query string attribute that validates a query string parameter and optionally raises an event with its value.
    /// </summary>
    public sealed class QueryStringAttribute : Attribute
    {
        private string _name;
        private bool _required;

        /// <summary>
        /// Null or empty names throw, so Name never returns empty for a constructed attribute.
        /// </summary>
        public QueryStringAttribute(string name)
        {
            if (string.IsNullOrEmpty(name))
                throw new ArgumentNullException("name");

            this._name = name;
            // Parameters are required unless Required is set to false.
            this._required = true;
        }

        /// <summary>
        /// Gets the name of the query string parameter.
        /// </summary>
        public string Name
        {
            // The fallback is never reached after the constructor check.
            get { return _name ?? string.Empty; }
        }

        /// <summary>
        /// Gets or sets the required type of query string parameter.
        /// </summary>
        public Type DataType { get; set; }

        /// <summary>
        /// Gets or sets whether or not this query string parameter must exist.
        /// </summary>
        public bool Required
        {
            get { return _required; }
            set { _required = value; }
        }

        /// <summary>
        /// The event, if defined, that this query string parameter will raise when its encountered.
        /// </summary>
        public object EventReference { get; set; }
    }
}
