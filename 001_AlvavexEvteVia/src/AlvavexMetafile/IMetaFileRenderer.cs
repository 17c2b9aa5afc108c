/*
 * Declares the callbacks a metafile renderer exposes. It has whole-content and single-page entry
 * points, plus one member each for drawing, path, text, font, bitmap, form-field, hyperlink and
 * page records, which carry raw integer coordinates and colours. GetParser ties a MetaFileParser
 * to the renderer, and CreateRenderer produces a renderer bound to a WinForms Control. Several
 * members come as begin/end pairs (BeginFont/EndFont, BeginPath/EndSubPath/EndPath,
 * BeginRichEditText/EndRichEditText). Their calling order is left to implementations and callers,
 * because an interface cannot enforce it.
 */
using System;
using PointF = System.Drawing.PointF;
using System.Windows.Forms;
using Alvavex.EvteVia.AlvavexMetafile.Io;
using Alvavex.EvteVia.Annotation;
using Alvavex.EvteVia.Comed;

namespace Alvavex.EvteVia.AlvavexMetafile{
	public interface IMetaFileRenderer{
		bool Render();
		bool Render(Object o);
		/// <summary>
		/// The page is delimited by a start and end position in the metafile, typed long like the
		/// a_Offset arguments of WriteText and BeginRichEditText.
		/// </summary>
		void RenderPage(int a_PageNumber, int a_PaperWidth, int a_PaperHeight, long a_MetaFileStartPosition, long a_MetaFileEndPosition);
		/// <summary>
		/// Returns a new renderer bound to the given container control, so an existing renderer
		/// acts as a factory for further ones.
		/// </summary>
		IMetaFileRenderer CreateRenderer(Control a_Container);
		int GetSourceResolution();                 // Dots per inch on Writing Board.
		int GetDestinationResolution();            // Dots per inch on Rendering-Device.
		MetaFileParser GetParser();
		// OK - Parser needs this
		void Flush();
		/// <summary>
		/// Each byte buffer comes with its own length argument, so the count of valid bytes is
		/// passed separately from the array.
		/// </summary>
		void BeginFont(String a_Name, String a_Type, byte[] a_DataStream, int a_DataStreamLength, byte[] a_DataStream2, int a_DataStream2Length);
		void EndFont();

		///////////////////////////////////////////////////////////////////////
		// Testing
		void ResetClippingPath();

		// OK
		void MetaInformation(String a_Type, String a_Group, String a_Message);

		// OK
		void BeginRichEditText(long a_Offset, int a_FormFieldNr, int a_X, int a_Y, int a_PaperWidth, 
			int a_PaperHeight, int a_PaperLeft, int a_PaperTop, int a_PaperRight, int a_PaperBottom);

		void Action(ActionType a_Type, ActionTriggerType a_Trigger);
		void BitmapBinaer(int a_SizeImage, byte[] a_BitMap);
		void BitmapPfad(String a_pfad, int a_XPos, int a_YPos, int a_spicwgoalPlusscaleX, int a_spicwgoalPlusscaleY);
		/// <summary>
		/// The parameters follow the fields of the Windows BITMAPINFOHEADER, from planes and bit
		/// count through resolution and colour counts.
		/// </summary>
		void BitmapWin(short a_Planes, short a_BitCount, int a_Size, int a_Width, int a_Height, 
			int a_Compression, int a_SizeImage, int a_XPelsPerMeter, 
			int a_YPelsPerMeter, int a_ClrUsed, int a_ClrImportant);
		/// <summary>
		/// The colour table arrives as four parallel char arrays, one per RGBQUAD channel, with
		/// a_colorCount given separately.
		/// </summary>
		void BitmapWinColor(int a_colorCount, char[] a_rgbquadrgbRed, 
			char[] a_rgbquadrgbGreen, char[] a_rgbquadrgbBlue, char[] a_rgbquadrgbReserved);
		void JpegBinaer(int a_SizeImage, byte[] a_JpegData, int a_X, int a_Y, int a_spicwgoalPlusscaleX, 
			int a_spicwgoalPlusscaleY);
		void DrawLineTo(int a_X, int a_Y, int a_Color, int a_Type, int a_Width);
		void Ellipse(int a_X1, int a_Y1, int a_X2, int a_Y2, int a_ForegroundColor, int a_StrokeType, 
			int a_StrokeWidth, int a_BackgroundColor, int a_FillPatttern);
		void EndRichEditText(int a_FormFieldNr, int a_X1, int a_Y1, int a_X2, int a_Y2, int a_NormalY, 
			String a_InfoStatusBarText);
		void FilenameO(String a_Filename);
		void FillRect(int a_X1, int a_Y1, int a_X2, int a_Y2, int a_Grey, int a_ForegroundColor, 
			int a_BackgroundColor, int a_EllipseWidth, int a_EllipseHeight, int a_FillPattern);
		void FormCheckBox(short a_FormField, long a_CbFilePos, int a_X, int a_Y, int a_Nascent, int a_NDescLead, 
			int a_FormFieldNr, short a_FfreshN);
		void FormDropDownList(int a_X, int a_Y, int a_NWidth, int a_NHeight, 
			int a_FfreshN, int a_ListCountN, int a_DdFileposN, int a_ListSize, int a_CharSize, 
			int a_FormFieldNr, int a_BUserUpdate);
		void FormDropDownText(String a_Text, int a_X, int a_Y);
		void FormText(String a_Text, int a_X, int a_Y);
		void FrameRect(int a_X1, int a_Y1, int a_X2, int a_Y2, int a_ForegroundColor, int a_StrokeType, 
			int a_StrokeWidth, int a_EllipseWidth, int a_EllipseHeight);

		void HyperlinkObj(int a_X, int a_Y, int a_Width, int a_Height, int a_Size, char a_Char);
		/// <summary>
		/// The parameters follow the Windows LOGFONT fields, except that escapement is split into X
		/// and Y and a half-point size is added.
		/// </summary>
		void LogFont(int a_HalfPointSize, int a_Height, int a_Width, int a_EscapementX, int a_EscapementY, 
			int a_Orientation, int a_Weight, Boolean a_Italic, Boolean a_Underline, 
			Boolean a_StrikeOut, int a_CharSet, int a_OutPrecision, 
			int a_ClipPrecision, int a_Quality, 
			int a_PitchAndFamily, String a_FaceName);
		/// <summary>
		/// Options are passed as two parallel arrays of names and values, the same shape used by
		/// LogicalFormField and PhysicalFormField.
		/// </summary>
		void Map(String[] a_OptionNames, String[] a_OptionValues);
		void MoveTo(int a_X, int a_Y);
		void MetaFilePfad(int a_X1, int a_Y1, int a_X2, int a_Y2, String a_FileName);
		void NextDocu(int a_FirstPos, int a_ActPos, int a_NextPos, int a_PrevPos, int a_LastPos, 
			int a_Docu, int a_Sum, int a_Page, int a_NodeIndexLevel2);
		void PatbltObject(int a_Left, int a_Top, int a_Width, int a_Height, int a_dwROP, int a_Color);
		void Pie(int a_LeftRect, int a_TopRect, int a_RightRect, int a_BottomRect, 
			int a_xStartLen, int a_yStartLen, int a_xEndLen, int a_yEndLen, 
			int a_RGBLineColor, int a_RGBBackColor, int a_FillPat, 
			int a_LineType, int a_LineWidth);
		/// <summary>
		/// Points arrive as a flat int array with a separate count, and each call carries its own
		/// colours, stroke and fill pattern.
		/// </summary>
		void Polygon(int[] a_Points, int a_Count, int a_ForegroundColor, int a_BackgroundColor, int a_StrokeType, 
			int a_StrokeWidth, int a_FillPattern);
		void PolyLine(int[] a_Points, int a_Count, int a_ForegroudColor, int a_BackgroundColor, 
			int a_StrokeType, int a_StrokeWidth, int a_FillPattern);
		void PolyBezier(int[] a_Points, int a_Count, int a_ForegroundColor, int a_BackgroudColor, 
			int a_StrokeType, int a_StrokeWidth, int a_FillPattern);

		void RtfHeader(String a_Text);

		void RtfPassage(String a_Text);

		void Showbitmap(int a_BitMapPelWidth, int a_LinesInBitMap, int a_StartXPos, int a_StartYPos, 
			int a_ImageWidth, int a_ImageHeight, 
			int a_Orientation, int a_Invert, int a_ComprType, int a_PICwx, int a_PIChy);
		void Startdoc2(byte a_InternId, String a_IdStr);
		/// <summary>
		/// The arguments mirror STARTPAGEOBJECT in order up to the three edit-field flags; the
		/// struct's m_Flags, Rotation and Hidden have no counterpart here.
		/// </summary>
		void Startpage(int a_currentPos, int a_PaperWidth, int a_PaperHeight, 
			    int a_PageCount, int a_previousPos, int a_nextPos, int a_startPos, short a_colstuning,
				int a_StateMultiDocu, Boolean a_bHasEditFields, Boolean a_bEditFieldBreaksToNextPage, Boolean a_bEditFieldBreaksFromPreviousPage);
		void TextColor(int a_Color);
		void UseFont(String a_FaceName, int a_PointSize, int a_Weight, int a_Italic, int a_Underline, 
			int a_StrikeOut, int a_Match, short a_IdRegistry, short a_HalfPointSize, 
			short a_PlfOrientation);
		// OK
		void WriteText(long a_Offset, byte[] a_Text, int a_X, int a_Y);
		//new version with baseline
		void WriteTextBaseline(long a_Offset, byte[] a_Text, System.Drawing.Rectangle a_pos, int a_X, int a_Y,
			int a_Encoding,
			double a_CharSpacing, double a_WordSpacing, double[] a_Kernings);
		void WriteTextRect(int a_X1, int a_Y1, int a_X2, int a_Y2);
		void XyOffset(int a_X1, int a_Y1, int a_X2, int a_Y2);
		void MetaFileObject(int a_X ,int a_Y, int a_Width, int a_Height, byte[] m_Data);
		void BeginPath();
		void EndSubPath();
		/// <summary>
		/// Only EndPath takes a fill pattern for the path as a whole, while the PolyBezierTo and
		/// PolyLineTo segments carry their own.
		/// </summary>
		void EndPath(int a_FillPattern);
		void PolyBezierTo(int[] a_Points, int a_Count, int a_ForegroundColor, int a_BackgroundColor, 
			int a_StrokeType, int a_StrokeWidth, int a_FillPattern);
		void PolyLineTo(int[] a_Points, int a_Count, int a_ForegroundColor, int a_BackgroundColor, 
			int a_StrokeType, int a_StrokeWidth, int a_FillPattern);

		// OK
		void LogicalFormField(String a_Name, LogicalFormfieldType a_Type, String[] a_OptionNames, 
			String[] a_OptionValues);

		// OK
		void PhysicalFormField(String a_Name, int a_X1, int a_Y1, int a_X2, int a_Y2, 
			String[] a_OptionNames, String[] a_OptionValues);

		// OK
		void GraphicsBlock(String a_Name);

		// OK
		void ElectronicSignature(String a_Pfad, int a_X, int a_Y, int a_SpicwgoalPlusscaleX, int a_SpicwgoalPlusscaleY,
			int a_Index, Boolean a_RequiredElecSign);

		// OK
		void FontChar(int a_Code);

		// OK
		void UseCurrentColor();		
	}
}
