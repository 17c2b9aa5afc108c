/*
 * Format-job error carrying a code and text, or text alone, forwarded to ComodException.
 */
namespace de.alvavex.comod {
	using System;

	public class AlvavexFormatJobException : ComodException {
		public AlvavexFormatJobException(Int32 errorCode, string errorText) : base (errorCode, errorText) {
		}

		public AlvavexFormatJobException(string errorText) : base(errorText) {
		}
	}
}
