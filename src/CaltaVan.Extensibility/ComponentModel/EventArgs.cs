/*
 * Event arguments that carry one TType value in Data. Data can also be set after construction.
 */
using System;

namespace CaltaVan.Extensibility.ComponentModel {
    public class EventArgs<TType> : EventArgs {
        private TType _data;

        public EventArgs() {}
        public EventArgs(TType data) { this.Data = data; }
        
        public TType Data { get { return _data; } set { _data = value; } }
    }
}
