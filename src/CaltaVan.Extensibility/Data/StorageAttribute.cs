/*
 * Attribute whose EventDependency reads as an empty string, never null, when left unset.
 */
using System;

namespace CaltaVan.Extensibility.Data {
    public sealed class StorageAttribute : Attribute {
        private string _eventDependency;

        public string EventDependency { get { return _eventDependency ?? string.Empty; } set { _eventDependency = value; } }
    }
}
