// Stand-in for the Microsoft Office primary interop assemblies (Word, PowerPoint, Office core),
// which no registry serves. Office itself is a host program that cannot run here: creating an
// application object fails as it does where Office is not installed, and the viewer's export
// paths (Document.StartWord / StartPowerPoint) take their error branch.
using System;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Core
{
	public enum MsoTriState { msoFalse = 0, msoTrue = -1 }
}

namespace Microsoft.Office.Interop.Word
{
	public enum WdAlertLevel { wdAlertsNone = 0 }
	public enum WdExportFormat { wdExportFormatPDF = 17 }
	public enum WdExportOptimizeFor { wdExportOptimizeForPrint = 0 }
	public enum WdExportRange { wdExportAllDocument = 0 }
	public enum WdExportItem { wdExportDocumentContent = 0 }
	public enum WdExportCreateBookmarks { wdExportCreateHeadingBookmarks = 1 }

	public class ApplicationClass
	{
		public ApplicationClass()
		{
			throw new COMException("Microsoft Word is not installed on this machine.");
		}
		public bool ScreenUpdating { get; set; }
		public WdAlertLevel DisplayAlerts { get; set; }
		public bool Visible { get; set; }
		/// <summary>
		/// Documents is never assigned here and so is always null, unlike Word, where it returns
		/// the collection of open documents.
		/// </summary>
		public Documents Documents { get; }
		/// <summary>
		/// Quit does nothing in this stub, unlike Word, where it shuts down the Word application.
		/// </summary>
		public void Quit(ref object saveChanges, ref object originalFormat, ref object routeDocument) { }
	}

	public class Documents
	{
		public Document Open(ref object fileName, ref object confirmConversions, ref object readOnly, ref object addToRecentFiles,
			ref object passwordDocument, ref object passwordTemplate, ref object revert, ref object writePasswordDocument,
			ref object writePasswordTemplate, ref object format, ref object encoding, ref object visible, ref object openAndRepair,
			ref object documentDirection, ref object noEncodingDialog, ref object xmlTransform)
		{
			throw new COMException("Microsoft Word is not installed on this machine.");
		}
	}

	public class Document
	{
		public void ExportAsFixedFormat(string outputFileName, WdExportFormat exportFormat, bool openAfterExport,
			WdExportOptimizeFor optimizeFor, WdExportRange range, int from, int to, WdExportItem item, bool includeDocProps,
			bool keepIRM, WdExportCreateBookmarks createBookmarks, bool docStructureTags, bool bitmapMissingFonts,
			bool useISO19005_1, ref object fixedFormatExtClassPtr)
		{
			throw new COMException("Microsoft Word is not installed on this machine.");
		}
	}
}

namespace Microsoft.Office.Interop.PowerPoint
{
	using Microsoft.Office.Core;

	public enum PpAlertLevel { ppAlertsNone = 1 }
	public enum PpFixedFormatType { ppFixedFormatTypePDF = 2 }
	public enum PpFixedFormatIntent { ppFixedFormatIntentPrint = 2 }
	public enum PpPrintHandoutOrder { ppPrintHandoutVerticalFirst = 1 }
	public enum PpPrintOutputType { ppPrintOutputSlides = 1 }
	public enum PpPrintRangeType { ppPrintAll = 1 }

	public class PrintRange { }

	public class ApplicationClass
	{
		public ApplicationClass()
		{
			throw new COMException("Microsoft PowerPoint is not installed on this machine.");
		}
		public PpAlertLevel DisplayAlerts { get; set; }
		public MsoTriState Visible { get; set; }
		public Presentations Presentations { get; }
		public void Quit() { }
	}

	public class Presentations
	{
		public Presentation Open(string fileName, MsoTriState readOnly, MsoTriState untitled, MsoTriState withWindow)
		{
			throw new COMException("Microsoft PowerPoint is not installed on this machine.");
		}
	}

	public class Presentation
	{
		public void ExportAsFixedFormat(string path, PpFixedFormatType fixedFormatType, PpFixedFormatIntent intent,
			MsoTriState frameSlides, PpPrintHandoutOrder handoutOrder, PpPrintOutputType outputType,
			MsoTriState printHiddenSlides, PrintRange printRange, PpPrintRangeType rangeType, string slideShowName,
			bool includeDocProperties, bool keepIRMSettings, bool docStructureTags, bool bitmapMissingFonts,
			bool useISO19005_1, object externalExporter)
		{
			throw new COMException("Microsoft PowerPoint is not installed on this machine.");
		}
		/// <summary>
		/// Close does nothing in this stub, unlike PowerPoint, where it closes the presentation.
		/// </summary>
		public void Close() { }
	}
}
