using System;

namespace de.alvavex.comod
{
	/// <summary>
	/// Thrown to indicate that an error occured within the JobOperator.
	/// </summary>
	public class AlvavexPadJobException: ComodException
	{
		/// <summary>
		/// The code is passed unchanged to ComodException along with the text, so callers can tell
		/// failures apart.
		/// </summary>
		public AlvavexPadJobException(int errorCode, String errorText): base(errorCode, errorText)
		{
		}
		public AlvavexPadJobException(String errorText): base(errorText)
		{
		}
	}
}
