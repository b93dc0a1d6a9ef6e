/*
 * Exception type for storage failures, with an optional inner exception for the underlying cause.
 */
using System;

namespace CaltaVan.Extensibility.Data {

  public sealed class StorageException : Exception {

    public StorageException(string message) : base(message) { }

    public StorageException(string message, Exception innerException)
      : base(message, innerException) { }

  }

}
