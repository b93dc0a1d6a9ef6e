using System;

namespace CaltaVan.Extensibility.ComponentModel
{
    /// <summary>
    /// Attribute used to hook up an event handler to a given event source
    /// </summary>
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Event)]
    public sealed class EventAttribute : Attribute
    {
        private object _eventReference;

        /// <summary>
        /// Creates an event attribute for the given event reference
        /// </summary>
        public EventAttribute(object eventReference)
        {
            // Attribute arguments are read from metadata, so a null reference fails when the
            // attribute is retrieved through reflection, not at compile time.
            if (eventReference == null)
            {
                throw new ArgumentNullException("eventReference");
            }

            _eventReference = eventReference;
        }

        public object EventReference
        {
            get { return _eventReference; }
        }
    }
}
