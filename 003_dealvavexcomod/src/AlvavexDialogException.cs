/*
 * Dialog error carrying a code and text, or text alone, forwarded to ComodException.
 */
using System;

namespace de.alvavex.comod {
 public class AlvavexDialogException : ComodException {
  public AlvavexDialogException(Int32 errorCode, string errorText) : base (errorCode, errorText) {
  }

  public AlvavexDialogException(string errorText) : base(errorText) {
  }
 }
}
