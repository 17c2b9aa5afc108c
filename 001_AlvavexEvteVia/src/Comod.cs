/*
 * Gathers compile-time constants: string keys naming settable properties, string values naming
 * output formats, and one integer code. Some keys are built from others at compile time, such as
 * the UTF8 variants that join a shared prefix to an existing field key. Keys ending in a dot are
 * meant to take a number after them.
 */
namespace Alvavex.EvteVia
{
	/// <summary>
	/// Being public const, every value is copied into each caller's compiled code, so a changed
	/// string here only takes effect in other assemblies after they are rebuilt.
	/// </summary>
	public class Comod
	{
		#region string constants

		/// <summary>
		/// Callback keys come in pairs: one names the callback, and its _POINTER partner is a
		/// separate property with its own key string.
		/// </summary>
		public 	const string CIBPR_PROP_CIBVIEW_CALLBACK   ="ViewCallback";
		public 	const string CIBPR_PROP_CIBVIEW_CALLBACK_POINTER="CallbackPointer";

		public 	const string CIBPR_PROP_CIBSIGN_CALLBACK   ="SignCallback";
		public 	const string CIBPR_PROP_CIBSIGN_CALLBACK_POINTER="SignCallbackPointer";

		public 	const string CIBPR_PROP_CIBSIGNINFO_CALLBACK   ="SignInfoCallback";
		public 	const string CIBPR_PROP_CIBSIGNINFO_CALLBACK_POINTER="SignInfoCallbackPointer";

		public 	const string CIBPR_PROP_FORMULAR_CALLBACK   ="FormularCallback";
		public 	const string CIBPR_PROP_FORMULAR_CALLBACKPOINTER="FormularCallbackPointer";

		public 	const string CIBPR_PROP_Y_RESOLUTION="YResolution";
		public 	const string CIBPR_PROP_X_RESOLUTION="XResolution";

		// Scaling factors
		public 	const string CIBPR_PROP_Y_HEIGHT="YHeight";
		public 	const string CIBPR_PROP_X_HEIGHT="XHeight";

		public 	const string CIBPR_PROP_PRINTER_INFO="PrinterInfo";
		public 	const string CIBPR_PROP_PARENT_HWND="ParentHwnd";
		public 	const string CIBPR_PROP_PRINTER_NAME="PrinterName";
		public 	const string COMOD_PROP_OUTPUT_FORMAT="OutputFormat";
		public 	const string COMOD_PROP_INPUT_FORMAT="InputFormat";

		/// <summary>
		/// The stored key is Codepage, not OutputCodepage, so it is the value and not the
		/// constant's name that has to match; the input counterpart below does carry its direction
		/// in the string.
		/// </summary>
		public	const string COMOD_PROP_OUTPUT_CODEPAGE  = "Codepage";
		public	const string COMOD_PROP_INPUT_CODEPAGE   = "InputCodepage";
		public	const string COMOD_PROP_LIBRARYFILENAME_CHART = "LibraryFilenameChart";
		public	const string COMOD_PROP_OVERLAY			 = "Overlay";

		public 	const string COMOD_PROP_INPUT_FILENAME="InputFilename";
		public 	const string COMOD_PROP_OUTPUT_FILENAME="OutputFilename";
		public 	const string COMOD_PROP_METAFILENAME="MetaFilename";
		public 	const string COMOD_PROP_BACKGROUND_FILENAME="BackgroundFilename";
		public 	const string COMOD_PROP_PPD_FILENAME="PpdFilename";
		public 	const string COMOD_PROP_TRACEFILENAME="TraceFilename";
		public 	const string COMOD_PROP_RUL_FILENAME="RulFilename";
		public 	const string COMOD_PROP_BARCODE_FILENAME="BarcodeFilename";
		public 	const string COMOD_PROP_LOGO_FILENAME="LogoFilename";
		public 	const string COMOD_PROP_CONFIG_FILENAME="ConfigFilename";

		public 	const string COMOD_FILE_SAVE_ALL_VALUE="All";

		public 	const string COMOD_PROP_LICENSE_COMPANY="LicenseCompany";
		public 	const string COMOD_PROP_LICENSE_KEY="LicenseKey";

		/// <summary>
		/// Prefix joined in front of the field keys below to form their UTF8 variants; editing it
		/// changes all seven at once.
		/// </summary>
		public 	const string UTF8PROPERTYPREFIX   		    = "ï»¿";

		public 	const string CIBPDF_PROP_GETFIELDINFO     	="GetFieldInfo";
		public	const string CIBPDF_PROP_FIELDNAMES			="FieldNames";
		/// <summary>
		/// The trailing dot separates the appended index, so field 3 gives FieldType.3.
		/// </summary>
		public	const string CIBPDF_PROP_FIELDTYPE			="FieldType."; //+Num
		public	const string CIBPDF_PROP_FIELDVALUE			="FieldValue."; //+Num

		//with these fields you can control the radio-button states: each field of a radiobox contains a yes or no
		public	const string CIBPDF_PROP_FIELDSTATES			="FieldStates."; //+Num

		//this are the options of a combobox or listbox
		public	const string CIBPDF_PROP_FIELDOPTIONS			="FieldOptions."; //+Num

		public	const string CIBPDF_PROP_FIELDFLAGS			="FieldFlags."; //+Num

		public	const string CIBPDF_PROP_PAGE_ROTATION  	="PageRotation";
		public	const string CIBPDF_PROP_SPLIT_PAGES    	="SplitPages";
		/// <summary>
		/// The trailing 2 keeps this key apart from ParentHwnd above, so the two can hold different
		/// values.
		/// </summary>
		public  const string CIBPDF_PROP_PARENT_HWND2		="ParentHwnd2";

		/// <summary>
		/// Concatenating two constants is itself constant, so this yields one fixed string: the
		/// prefix followed by FieldNames.
		/// </summary>
		public	const string CIBPDF_PROP_UTF8_FIELDNAMES		=UTF8PROPERTYPREFIX+CIBPDF_PROP_FIELDNAMES;
		public	const string CIBPDF_PROP_UTF8_FIELDTYPE			=UTF8PROPERTYPREFIX+CIBPDF_PROP_FIELDTYPE;
		public	const string CIBPDF_PROP_UTF8_FIELDVALUE		=UTF8PROPERTYPREFIX+CIBPDF_PROP_FIELDVALUE;
		/// <summary>
		/// Built from a literal because the class holds no plain FieldDefaultValue key; it keeps
		/// the trailing dot for an appended index like the others.
		/// </summary>
		public	const string CIBPDF_PROP_UTF8_FIELDDEFAULTVALUE	=UTF8PROPERTYPREFIX+"FieldDefaultValue.";
		public	const string CIBPDF_PROP_UTF8_FIELDSTATES		=UTF8PROPERTYPREFIX+CIBPDF_PROP_FIELDSTATES;
		public	const string CIBPDF_PROP_UTF8_FIELDOPTIONS		=UTF8PROPERTYPREFIX+CIBPDF_PROP_FIELDOPTIONS;
		public	const string CIBPDF_PROP_UTF8_FIELDFLAGS		=UTF8PROPERTYPREFIX+CIBPDF_PROP_FIELDFLAGS;
		
		public  const string CIBPDF_PROP_PDFVERSION			="PdfVersion";
		public	const string CIBPDF_PROP_ENCRYPT_OWNERPASSWORD	="EncryptOwnerPassword";
		public	const string CIBPDF_PROP_ENCRYPT_USERPASSWORD	="EncryptUserPassword";
		public	const string CIBPDF_PROP_ENCRYPT_ENABLEPRINTING	="EncryptEnablePrinting";
		public	const string CIBPDF_PROP_ENCRYPT_ENABLEMODIFYING="EncryptEnableModifying";
		public	const string CIBPDF_PROP_ENCRYPT_ENABLENOTES	="EncryptEnableNotes";
		public	const string CIBPDF_PROP_ENCRYPT_ENABLECLIPBOARD="EncryptEnableClipboard";

		public	const string CIBPDF_PROP_ISEPDF					="IsEnhancedPdf";
		public	const string CIBPDF_PROP_EPDFINFO				="EnhancedPdfInfo";

		public	const string COMOD_OPT_FORMAT_TEXT	="FormatText";
		public	const string COMOD_OPT_FORMAT_HTML	="FormatHtml";
		public	const string COMOD_OPT_FORMAT_PCL	="FormatPcl";
		public  const string COMOD_OPT_FORMAT_PRINTERPCL    ="FormatPrinterPcl";
		public	const string COMOD_OPT_FORMAT_PDF	="FormatPdf";
		public	const string COMOD_OPT_FORMAT_EPDF	="FormatEnhancedPdf";
		public	const string COMOD_OPT_FORMAT_PS	="FormatPs";
		public  const string COMOD_OPT_FORMAT_PRINTERPS     ="FormatPrinterPs";
		public  const string COMOD_OPT_FORMAT_PRINTER       ="FormatPrinter";
		public  const string COMOD_OPT_FORMAT_RTF	        ="FormatRtf";
		public  const string COMOD_OPT_FORMAT_TIFF	        ="FormatTiff";
		public  const string COMOD_OPT_FORMAT_XMLFO	        ="XmlFo";

		/// <summary>
		/// The only numeric constant; it is an int rather than a property name or option string.
		/// </summary>
		public 	const int	 ALVAVEX_ID_OK=1;

		public	const string CIBPR_PROP_ABORT_DLG	           ="AbortDlg";
		public	const string CIBPR_PROP_FONTS_EMBEDDED	       ="FontsEmbedded";
		public	const string CIBPR_PROP_GRAPHIC_RESOLUTION	   ="GraphicResolution";

		/// <summary>
		/// Document information keys share the DocInfo. prefix followed by the entry name, e.g.
		/// DocInfo.Title.
		/// </summary>
		public	const string COMOD_PROP_DOCINFO_AUTHOR	       ="DocInfo.Author";
		public	const string COMOD_PROP_DOCINFO_TITLE	       ="DocInfo.Title";
		public	const string COMOD_PROP_DOCINFO_SUBJECT	       ="DocInfo.Subject";
		public	const string COMOD_PROP_DOCINFO_KEYWORDS	   ="DocInfo.Keywords";
		public	const string COMOD_PROP_DOCINFO_CREATIONDATE   ="DocInfo.CreationDate";
		public	const string COMOD_PROP_DOCINFO_MODDATE	       ="DocInfo.ModDate";

		public	const string COMOD_PROP_CALLER_APPLICATIONNAME ="CallerApplicationname";

		/// <summary>
		/// The key string is ModuleName; the INTERNAL part of the constant's name does not appear
		/// in the value.
		/// </summary>
		public	const string CIBPR_PROP_INTERNAL_MODULENAME    ="ModuleName";
		#endregion

	}
}
