/*
 * Declares two exception types with the same shape, each passing its error text, and optionally an
 * integer error code, unchanged to the ComodException base constructor.
 */
using System;

namespace de.alvavex.comod {
  public class AlvavexOcrException : ComodException {

    public AlvavexOcrException (int errorCode, string errorText) : base(errorCode, errorText) {
    }

    public AlvavexOcrException(String errorText) : base(errorText) {
    }
  }

  /// <summary>
  /// Separate from AlvavexOcrException so callers can catch either type on its own.
  /// </summary>
  public class AlvavexEpdfException : ComodException {

    public AlvavexEpdfException (int errorCode, string errorText) : base(errorCode, errorText) {
    }

    public AlvavexEpdfException(String errorText) : base(errorText) {
    }
  }
}
