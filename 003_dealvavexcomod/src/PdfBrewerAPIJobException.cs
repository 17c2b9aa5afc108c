using System;

namespace de.alvavex.comod
{
	/// <summary>
	/// Thrown to indicate that an error occured within the JobOperator.
	/// </summary>
	public class PdfBrewerAPIJobException: ComodException
	{
		/// <summary>
		/// The code and text go straight to ComodException; this class adds no state of its own.
		/// </summary>
		public PdfBrewerAPIJobException(int errorCode, String errorText): base(errorCode, errorText)
		{
		}
		public PdfBrewerAPIJobException(String errorText): base(errorText)
		{
		}
	}
}
