/*
 * Attribute with a Verbose flag that stays false unless set; having no AttributeUsage, it takes
 * the default targets.
 */
using System;

namespace CaltaVan.Extensibility.Diagnostics {

  public sealed class TraceAttribute : Attribute {

    bool _verbose;



    public bool Verbose {
      get { return _verbose; }
      set { _verbose = value; }
    }

  }

}
