using System;

namespace Alvavex.EvteVia.Converter
{
	/// <summary>
	/// Arguments for a PageComplete Event from a FileConverter.
	/// Passed by reference: Cancel - put to TRUE if you want to cancel the coversion
	/// </summary>
	public class FileConverterEventArgs : System.EventArgs
	{
		private int		m_CurrentPageNr;
		private int		m_PageCount;
		private bool	m_IsConvertStoppedByError;
		private MimeType	m_MimeType;
		private int		m_Width;
		private int		m_Height;
		/// <summary>
		/// A value of -1 means no insert position has been set.
		/// </summary>
		private int	    m_InsertAtPageNr = -1;
		private string	m_Filename = "";
		private string	m_FilenameOrig = "";
		/// <summary>
		/// Starts as an empty string rather than null, so a check for an empty value works before
		/// any set.
		/// </summary>
		private string  m_FileNameToDelete = string.Empty;
		private bool	_hidden;
		/// <summary>
		/// A value of -1 means no flags have been assigned.
		/// </summary>
		private int		_flags = -1;
		private string	m_Text;
		private string	m_UserPassword;
		private string	m_OwnerPassword;
		private object	_data;
		private int		_requestedPage;

		/// <summary>
		/// A value of -1 means the generated page count has not been filled in yet.
		/// </summary>
		internal int NumGeneratedPages = -1;

		public FileConverterEventArgs()
		{
		}

		public int InsertAtPageNr
		{
			get
			{
				return m_InsertAtPageNr;
			}
			set
			{
				m_InsertAtPageNr = value;
			}
		}

		public string FileNameToDelete
		{
			get
			{
				return m_FileNameToDelete;
			}
			set
			{
				m_FileNameToDelete = value;
			}
		}

        /// <summary>
        /// Gets or sets the currently active page of a multi-page document.
        /// </summary>
        /// <value>The current page nr.</value>
        public int CurrentPageNr
		{
			get
			{
				return m_CurrentPageNr;
			}
			set
			{
				m_CurrentPageNr = value;
			}
		}
  
        /// <summary>
        /// Gets or sets any useful data for the event handler.
        /// </summary>
        /// <value>The data.</value>
        public object Data
		{
			get
			{
				return _data;
			}
			set
			{
				_data = value;
			}
		}

        /// <summary>
        /// Gets or sets the number of pages of a multi-page document.
        /// </summary>
        /// <value>The page count.</value>
        public int PageCount
		{
			get
			{
				return m_PageCount;
			}
			set
			{
				m_PageCount = value;
			}
		}
 
        /// <summary>
        /// Gets or sets a value indicating whether the conversion is stopped by an error.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if [is convert stopped by error]; otherwise, <c>false</c>.
        /// </value>
        public bool IsConvertStoppedByError
		{
			get
			{
				return m_IsConvertStoppedByError;
			}
			set
			{
				m_IsConvertStoppedByError = value;
			}
		}
 
        /// <summary>
        /// Gets or sets the mime type of the generated image.
        /// </summary>
        /// <value>The type of the MIME.</value>
        public MimeType MimeType
		{
			get
			{
				return m_MimeType;
			}
			set
			{
				m_MimeType = value;
			}
		}
 
        /// <summary>
        /// Returns page that wants to be sent to the ImageFactory
        /// </summary>
        /// <value>The requested page.</value>
        public int RequestedPage
		{
			get
			{
				return _requestedPage;
			}
			set
			{
				_requestedPage = value;
			}
		}
 
        /// <summary>
        /// Gets or sets the processed Filename.
        /// </summary>
        /// <value>The filename.</value>
        public string Filename
		{
			get
			{
				return m_Filename;
			}
			set
			{
				m_Filename = value;
			}
		}
 
        /// <summary>
        /// Gets or sets conversion flags.
        /// </summary>
        /// <value>The flags.</value>
        internal int Flags
		{
			get
			{
				return _flags;
			}
			set
			{
				_flags = value;
			}
		}
 
        /// <summary>
        /// Filename of the original document
        /// </summary>
        /// <value>The orig filename.</value>
        public string OrigFilename
		{
			get
			{
				return m_FilenameOrig;
			}
			set
			{
				m_FilenameOrig = value;
			}
		}
  
        /// <summary>
        /// Gets or sets the width of the generated image.
        /// </summary>
        /// <value>Width of the image.</value>
        public int ImageWidth
		{
			get
			{
				return m_Width;
			}
			set
			{
				m_Width = value;
			}
		}
 
        /// <summary>
        /// Gets or sets the height of the generated image.
        /// </summary>
        /// <value>Height of the image.</value>
        public int ImageHeight
		{
			get
			{
				return m_Height;
			}
			set
			{
				m_Height = value;
			}
		}
 
        /// <summary>
        /// FrameworkElement|FrameworkContentElement only: content of element.
        /// </summary>
        /// <value>The text.</value>
        public string Text
		{
			get
			{
				return m_Text;
			}
			set
			{
				m_Text = value;
			}
		}
 
        /// <summary>
        /// Used for crypted files aso. : User password
        /// </summary>
        /// <value>The user password.</value>
        public string UserPassword
		{
			get
			{
				return m_UserPassword;
			}
			set
			{
				m_UserPassword = value;
			}
		}
 
        /// <summary>
        /// Used for crypted files aso. : Owner password
        /// </summary>
        /// <value>The owner password.</value>
        public string OwnerPassword
		{
			get
			{
				return m_OwnerPassword;
			}
			set
			{
				m_OwnerPassword = value;
			}
		}
  
        /// <summary>
        /// Internal use only: to query if the document is hidden
        /// </summary>
        /// <value><c>true</c> if hidden; otherwise, <c>false</c>.</value>
        internal bool Hidden
		{
			get
			{
				return _hidden;
			}
			set
			{
				_hidden = value;
			}
		}
	}
}
