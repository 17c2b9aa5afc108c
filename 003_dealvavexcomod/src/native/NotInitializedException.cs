/*
 * Plain Exception carrying error text, optionally wrapping an inner exception; not derived from
 * ComodException.
 */
namespace de.alvavex.comod.native {
 using System;

 public class NotInitializedException : Exception {
  public NotInitializedException(string ErrorText, Exception InnerException) : base (ErrorText, InnerException) {
  }

  public NotInitializedException(string ErrorText) : base(ErrorText) {
  }
 }
}
