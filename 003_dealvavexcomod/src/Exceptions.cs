/*
 * Defines exceptions under ComodException; each class adds no state and only forwards an error
 * code and text, or text alone, to its base constructor. A catch for ComodConnectionException also
 * receives ComodNetAiringErrorException, and one for Compose2Exception also receives
 * LayoutException.
 */
using System;

#pragma warning disable 1591
namespace de.alvavex.comod
{
	#region Comod
	public class ComodConnectionException : ComodException
	{
		public ComodConnectionException(int errorCode, string errorText) : base(errorCode, errorText)
		{
			{ ; }
		}

		public ComodConnectionException(string errorText) : base(errorText)
		{
			{ ; }
		}
	}

	/// <summary>
	/// Put a catch for this type before one for ComodConnectionException, or the broader handler
	/// takes it first.
	/// </summary>
	public class ComodNetAiringErrorException : ComodConnectionException
	{
		public ComodNetAiringErrorException(int errorCode, string errorText) : base(errorCode, errorText)
		{
			{ ; }
		}

		public ComodNetAiringErrorException(string errorText) : base(errorText)
		{
			{ ; }
		}
	}

	public class AlvavexPdfToolboxJobException : ComodException
	{
		public AlvavexPdfToolboxJobException(int errorCode, string errorText) : base(errorCode, errorText)
		{
			{ ; }
		}

		public AlvavexPdfToolboxJobException(string errorText) : base(errorText)
		{
			{ ; }
		}
	}

	public class Compose2Exception : ComodException
	{
		public Compose2Exception(int errorCode, string errorText) : base(errorCode, errorText)
		{
			{ ; }
		}

		public Compose2Exception(string errorText) : base(errorText)
		{
			{ ; }
		}
	}

	/// <summary>
	/// Any Compose2Exception handler also catches this.
	/// </summary>
	public class LayoutException : Compose2Exception
	{
		public LayoutException(int errorCode, string errorText) : base(errorCode, errorText)
		{
			{ ; }
		}

		public LayoutException(string errorText) : base(errorText)
		{
			{ ; }
		}
	}

	#endregion
}
#pragma warning restore 1591
