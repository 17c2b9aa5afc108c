/*
 * Keeps two standalone scrollbars in step with the current document's scrolling state in both
 * directions, opens files dropped onto the control, reads stamp definitions from XML, reconciles
 * shell file associations with the user settings, and exposes the viewer's display, mode,
 * thumbnail and read-only properties. UpdateScrollbars turns the document's ScrollingState into
 * scrollbar ranges and values. independentScrollbar_Changed turns the scrollbar values back into a
 * scaled position for the same state. The _ignoreChangeEvents flag stops the first direction from
 * feeding back into the second. ProofFileAssociation first makes sure the program id exists and
 * then runs ProofFileExtension for each supported extension; both record the user's answers
 * through SetDefaultAssociationInSettings.
 */
using System.Runtime.InteropServices;
using Alvavex.EvteVia.Annotation;
using Microsoft.Win32;
using Alvavex.EvteVia.Dialogs;
using Alvavex.EvteVia.Xfdf;
using System.IO;
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;
using Alvavex.EvteVia.Archive;
using Alvavex.EvteVia.Attachments;
using Alvavex.EvteVia.Controls;
using Alvavex.EvteVia.Converter;
using Alvavex.EvteVia.Logging;

namespace Alvavex.EvteVia
{
    public partial class Viewer : UserControl, Alvavex.EvteVia.IViewer, IAnnotation, IFormDataReader, IArchive
    {
        /// <summary>
        /// Returns true when the visibility of either scrollbar changed, so the caller knows the
        /// layout moved. PageStart is 1-based, which is why every PageCanvasList index subtracts 1.
        /// A PageStart of 0 or less means no page is anchored, and the method then leaves the bars
        /// as they are and returns false.
        /// </summary>
        private bool UpdateScrollbars(ScrollingState st)
        {
            bool bRet = false;
            if (st.PageStart <= 0)
            {
                return bRet;
            }

            if (_independentScrollbarH != null)
            {
                // The position in ScrollingState is measured from the PageStart page, so that
                // page's margins and width set the horizontal layout. The last visible page sets
                // how far down the content reaches.
                Alvavex.EvteVia.PageCanvas pageCanvasFirst = currentDocument.PageCanvasList[st.PageStart - 1];
                Alvavex.EvteVia.PageCanvas pageCanvasLast = currentDocument.PageCanvasList[st.GetLastVisiblePage() - 1];
                Alvavex.EvteVia.PageCanvas pageCanvasCurrent = currentDocument.PageCanvasList[st.GetFirstVisiblePage() - 1];

                // The total scrollable width is the widest visible scaled page plus the first
                // page's left and right margins. For example, 800 + 20 + 20 gives 840.
                int sizeWidth = st.MaxVisibleScaledWidth + pageCanvasFirst.Margin.Left + pageCanvasFirst.Margin.Right;
                // The total height runs to the bottom edge of the last visible page, including its
                // bottom margin.
                int sizeHeight = pageCanvasLast.LocationY + pageCanvasLast.ScaledHeight(st.ZoomFactor) + pageCanvasLast.Margin.Bottom;
                // The panel's client size becomes LargeChange, which is one screenful. It is also
                // the threshold that decides whether each bar is shown.
                int ValueWidth = panelTableParent.Width;
                int ValueHeight = panelTableParent.Height;
                int iOffsetX = 0;
                Point pt = st.ScaledPosition;

                // In Left mode the page sits at the left margin, so the scroll value is the scaled
                // X offset plus the left margin. For example, X 50 with margin 20 gives 70, and
                // independentScrollbar_Changed subtracts the 20 again.
                if (this.CenterMode == CenterMode.Left)
                {
                    // X-Position
                    pt = st.ScaledPosition;
                    iOffsetX = pt.X + pageCanvasFirst.Margin.Left;
                }
                // In Right mode dx is the distance from the view's right edge to the page's right
                // margin. Example: page 600, margins 20, area 500, X 50 gives dx 70 and iPos 640 -
                // 500 - 70 = 70. The result is clamped at 0.
                if (this.CenterMode == CenterMode.Right)
                {
                    // X-Position     


                    int dx = pageCanvasFirst.ScaledWidth(st.ZoomFactor) + pageCanvasFirst.Margin.Right - pt.X - this.ScrollingArea.Width;
                    int iPos = sizeWidth - this.ScrollingArea.Width - dx;
                    iOffsetX = System.Math.Max(iPos, 0);
                }
                else if (CenterMode == CenterMode.Middle)
                {
                    // X-Position
                    pt = st.ScaledPosition;
                    // In Middle mode the page is centred in the widest visible width, so half the
                    // spare width is added. Example: X 10, widest 800, page 600, margin 20 gives
                    // 10 + 100 + 20 = 130.
                    iOffsetX = pt.X + (st.MaxVisibleScaledWidth - pageCanvasFirst.ScaledWidth(st.ZoomFactor)) / 2 + pageCanvasFirst.Margin.Left;
                }

                // Setting Maximum and Value raises the scrollbars' change events. While this flag
                // is set, independentScrollbar_Changed returns at once, so these programmatic
                // values are not written back into the scrolling state.
                _ignoreChangeEvents = true;

                // Maximum must be set before Value, because a WinForms scrollbar rejects a Value
                // outside Minimum..Maximum with an exception.
                _independentScrollbarV.Maximum = sizeHeight;
                _independentScrollbarH.Maximum = sizeWidth;
                _independentScrollbarH.LargeChange = ValueWidth;
                _independentScrollbarV.LargeChange = ValueHeight;
                _independentScrollbarH.Value = iOffsetX;
                // The vertical value is the anchor page's Y location plus the scaled Y offset
                // within it, clamped so it is never negative.
                _independentScrollbarV.Value = System.Math.Max(currentDocument.PageCanvasList[st.PageStart - 1].LocationY + st.ScaledPosition.Y, 0);

                _ignoreChangeEvents = false;

                // `|=` evaluates both calls, so both bars are always updated. A bar is shown only
                // when the content is larger than the panel in that direction.
                bRet |= ShowScrollbarHorizontal((ValueWidth < sizeWidth));
                bRet |= ShowScrollbarVertical((ValueHeight < sizeHeight));


            }
            return bRet;
        }

        /// <summary>
        /// Hides both bars, but only when the given document is the one on display. Because bRet
        /// starts as true, the method returns true for the current document whether or not anything
        /// changed, and false for any other document.
        /// </summary>
        internal bool HideScrollbars(Document document)
        {
            if (currentDocument != document)
                return false;

            bool bRet = true;
            bRet |= ShowScrollbarHorizontal(false);
            bRet |= ShowScrollbarVertical(false);
            return bRet;
        }

        /// <summary>
        /// Passes focus from the scrollbar back to the viewer, so keyboard input keeps going to the
        /// control.
        /// </summary>
        private void independentScrollbar_GotFocus(object sender, EventArgs e)
        {
            Focus();
        }

        /// <summary>
        /// Key presses that reach a scrollbar are routed through the viewer's shared key handling.
        /// </summary>
        private void independentScrollbar_KeyDown(object sender, KeyEventArgs e)
        {
            HandleKeyEvent(e);
        }

        /// <summary>
        /// Turns the current scrollbar values back into a scaled position within the PageStart
        /// page. Each CenterMode branch undoes the offset that UpdateScrollbars added for that
        /// mode.
        /// </summary>
        private void independentScrollbar_Changed(object sender, EventArgs e)
        {
            // Skips programmatic updates, closed documents and the unanchored state (PageStart 0).
            // Without the last check, the index below would be -1.
            if (_ignoreChangeEvents || !currentDocument.IsOpen || currentDocument.ScrollingState.PageStart == 0)
                return;

            var canvas = currentDocument.PageCanvasList[currentDocument.ScrollingState.PageStart - 1];
            ScrollingState st = currentDocument.ScrollingState;
            int iOffsetX = 0;
            int dx;
            int Factor;
            // The vertical offset within the anchor page is the scroll value minus that page's
            // top. For example, value 1300 on a page starting at 1200 gives 100.
            var top = _independentScrollbarV.Value - canvas.LocationY;
            dx = 0;
            if (this.CenterMode == CenterMode.Left)
            {
                // A value inside the left margin maps to offset 0, so scrolling through the margin
                // does not shift the page.
                if (_independentScrollbarH.Value <= canvas.Margin.Left)
                    iOffsetX = 0;
                else
                {
                    // Factor is the scroll value at which the view reaches the right margin.
                    // Beyond it the raw value is used without subtracting the left margin.
                    // Example: Maximum 840, LargeChange 500, margin 20 gives Factor 320.
                    Factor = _independentScrollbarH.Maximum - _independentScrollbarH.LargeChange - canvas.Margin.Right;
                    if (Factor > 0 && _independentScrollbarH.Value > Factor)
                    {
                        iOffsetX = _independentScrollbarH.Value;
                    }
                    else
                        iOffsetX = _independentScrollbarH.Value - canvas.Margin.Left;
                }
            }
            else if (this.CenterMode == CenterMode.Right)
            {

                // dx is the space remaining to the right of the visible area. The offset is
                // rebuilt from it. Example: Maximum 640, value 70, LargeChange 500 gives dx 70;
                // then -(500 - 600 - 20 + 70) = 50, matching the forward example.
                dx = _independentScrollbarH.Maximum - _independentScrollbarH.Value - _independentScrollbarH.LargeChange;
                iOffsetX = -(this.ScrollingArea.Width - canvas.ScaledWidth(st.ZoomFactor) - canvas.Margin.Right + dx);
                // Negative offsets that fall within the left margin are snapped to 0.
                if (iOffsetX >= -canvas.Margin.Left && iOffsetX < 0)
                    iOffsetX = 0;

            }
            else if (this.CenterMode == CenterMode.Middle)
            {

                Factor = _independentScrollbarH.Maximum - _independentScrollbarH.LargeChange - canvas.Margin.Right;

                // This is the reverse of the Middle formula in UpdateScrollbars. Example: widest
                // 800, page 600, value 130, margin 20 gives -(100 - 130) - 20 = 10, the original
                // X.
                iOffsetX = -((st.MaxVisibleScaledWidth - canvas.ScaledWidth(st.ZoomFactor)) / 2 - _independentScrollbarH.Value) - canvas.Margin.Left;

                // Offsets that land inside the left margin snap to 0.
                if (iOffsetX <= 0 && iOffsetX >= -canvas.Margin.Left)
                {
                    iOffsetX = 0;
                }
                else
                {
                    // Past the right-margin threshold the left margin is added back, in the same
                    // way as the raw value is used in Left mode.
                    if (Factor > 0 && _independentScrollbarH.Value > Factor)
                    {
                        iOffsetX += canvas.Margin.Left;
                    }
                }
            }

            // Keeps the current anchor page and replaces only the scaled position.
            currentDocument.ScrollingState.UpdateScaled(currentDocument.ScrollingState.PageStart, new Point(iOffsetX, top));
        }

        /// <summary>
        /// The vertical bar lives in column 1 of tableLayoutPanel and is shown or hidden by setting
        /// that column's width. The method returns true only when the width actually changed.
        /// </summary>
        private bool ShowScrollbarVertical(bool show)
        {
            if (show)
            {
                if (tableLayoutPanel.ColumnStyles[1].Width != _independentScrollbarVWidth)
                {
                    tableLayoutPanel.ColumnStyles[1].Width = _independentScrollbarVWidth;
                    return true;
                }
            }
            else
            {
                if (tableLayoutPanel.ColumnStyles[1].Width != 0)
                {
                    tableLayoutPanel.ColumnStyles[1].Width = 0;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// The horizontal bar lives in row 1 of tableLayoutPanel. This works like
        /// ShowScrollbarVertical, but on the row height.
        /// </summary>
        private bool ShowScrollbarHorizontal(bool show)
        {
            if (show)
            {
                if (tableLayoutPanel.RowStyles[1].Height != _independentScrollbarHHeight)
                {
                    tableLayoutPanel.RowStyles[1].Height = _independentScrollbarHHeight;
                    return true;
                }
            }
            else
            {
                if (tableLayoutPanel.RowStyles[1].Height != 0)
                {
                    tableLayoutPanel.RowStyles[1].Height = 0;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Strips trailing 'x' characters from the name. For a name starting with 'O' followed by a
        /// digit, it also removes everything up to and including the first '+'. Example:
        /// "O1ABCDEF+Helvetica" gives "Helvetica".
        /// </summary>
        private string ReadableFontName(string filename)
        {
            string fName = filename;
            // The scan runs from the end down to index 1 and stops at the first character that is
            // not 'x'. "Arialxxx" becomes "Arial". If every character after index 0 is 'x', the
            // name is left unchanged.
            for (int i = filename.Length - 1; i > 0; i--)
            {
                if (filename[i] != 'x')
                {
                    fName = fName.Substring(0, i + 1);
                    break;
                }
            }
            int subStype = 0;
            // fName[0] and fName[1] are read directly, so the name needs at least one character,
            // and at least two when it starts with 'O'.
            if (fName[0] == 'O') //OT-Font or OT2-Font
            {
                if (Int32.TryParse(fName[1].ToString(), out subStype))
                {
                    //Remove random prefix for embedded fonts
                    int ind = fName.IndexOf("+");
                    if (ind >= 0)
                    {
                        fName = fName.Substring(ind + 1);
                    }
                }
            }
            return fName;
        }

        /// <summary>
        /// Accepts a drag only when it carries a file drop and the source allows Move. Every other
        /// drag shows the "none" effect.
        /// </summary>
        private void FileDragOver(ref DragEventArgs e)
        {
            if (e.Data.GetDataPresent(DataFormats.FileDrop) == false)
            {
                e.Effect = DragDropEffects.None;
            }
            else if ((e.AllowedEffect & DragDropEffects.Move) == DragDropEffects.Move)
            {
                e.Effect = DragDropEffects.Move;
            }
            else
            {
                e.Effect = DragDropEffects.None;
            }
        }

        /// <summary>
        /// Opens the dropped file when a non-empty name could be taken from the drop. An empty name
        /// is ignored.
        /// </summary>
        private void FileDragDrop(ref DragEventArgs e)
        {
            String fileName = Global.GetFilenameFromFileDrop(ref e);
            if (fileName.Length > 0)
            {
                Open(fileName);
            }
        }

        private void Viewer_DragOver(object sender, System.Windows.Forms.DragEventArgs e)
        {
            FileDragOver(ref e);
        }

        private void Viewer_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
        {
            FileDragDrop(ref e);
        }

        /// <summary>
        /// The page panel uses the same handlers as the control itself, so a drop on either surface
        /// behaves the same.
        /// </summary>
        private void m_ViewerSplitContainer_Panel2_DragOver(object sender, System.Windows.Forms.DragEventArgs e)
        {
            FileDragOver(ref e);
        }

        private void m_ViewerSplitContainer_Panel2_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
        {
            FileDragDrop(ref e);
        }

        /// <summary>
        /// p_PageNr is 1-based. The canvas's surface is refreshed only if the page has a canvas.
        /// </summary>
        internal void RefreshPage(int p_PageNr)
        {
            if (currentDocument.PageCanvasList[p_PageNr - 1] != null)
            {
                Alvavex.EvteVia.PageCanvas pc = currentDocument.PageCanvasList[p_PageNr - 1];
                if (pc == null)
                    return;

                pc.Surface.Refresh();
            }
        }

        /// <summary>
        /// The viewer counts as busy until conversion of the current document has finished.
        /// </summary>
        public bool IsBusy()
        {
            return !currentDocument.ConvertedEnded;
        }

        /// <summary>
        /// Reads a stamp definition by walking the XML stream node by node. Attributes of
        /// annotation_stamp, stamp_text, stamp_font and stamp_image fill one StampData, and the
        /// text inside stamp_image becomes the image bytes. Any exception is logged and null is
        /// returned, so callers get either a complete result or null.
        /// </summary>
        public static StampData LoadStampDataFromFile(string p_filename)
        {
            StampData stampData = new StampData();
            try
            {
                bool InImageNode = false;
                using (XmlTextReader reader = new XmlTextReader(p_filename))
                {
                    // With a null XmlResolver the reader does not resolve external entities or
                    // DTDs that the file references.
                    reader.XmlResolver = null;
                    while (reader.Read())
                    {
                        if (reader.NodeType == XmlNodeType.Element)
                        {
                            int AttributeCount = reader.AttributeCount;
                            if (reader.Name == "annotation_stamp")
                            {
                                int Width = 0, Height = 0;
                                for (int i = 0; i < AttributeCount; ++i)
                                {
                                    reader.MoveToAttribute(i);
                                    // Colours are parsed as signed 32-bit ARGB integers with
                                    // nothing prepended, so an empty colour value throws and leads
                                    // to a null result. Numeric sizes get "0" prepended, so
                                    // width="" reads as 0 and width="15" as 15.
                                    if (reader.Name == "display_name")
                                    { stampData.Name = reader.Value; }
                                    else if (reader.Name == "back_color")
                                    { stampData.BackColor = System.Drawing.Color.FromArgb(Convert.ToInt32(reader.Value)); }
                                    else if (reader.Name == "line_color")
                                    { stampData.LineColor = System.Drawing.Color.FromArgb(Convert.ToInt32(reader.Value)); }
                                    else if (reader.Name == "line_thickness")
                                    { stampData.LineThickness = Convert.ToInt32("0" + reader.Value); }
                                    else if (reader.Name == "width")
                                    { Width = Convert.ToInt32("0" + reader.Value); }
                                    else if (reader.Name == "height")
                                    { Height = Convert.ToInt32("0" + reader.Value); }
                                }
                                // Size is set only when both width and height are non-zero.
                                // Otherwise StampData keeps its own default size.
                                if (Width != 0 && Height != 0) // only for backwards compability
                                    stampData.Size = new System.Drawing.Size(Width, Height);
                            }
                            else if (reader.Name == "stamp_text") //backwards compatibility
                            {
                                for (int i = 0; i < AttributeCount; ++i)
                                {
                                    reader.MoveToAttribute(i);
                                    // "text" and "text1" both replace Text, while "text2" appends
                                    // a new line and its value. Attribute order therefore matters:
                                    // text1="A" text2="B" gives "A\nB".
                                    if (reader.Name == "text")
                                    {
                                        stampData.Text = reader.Value;
                                    }
                                    else if (reader.Name == "textoffsetX")
                                    {
                                        stampData.TextOffsetX = Convert.ToInt32("0" + reader.Value);
                                    }
                                    else if (reader.Name == "textoffsetY")
                                    {
                                        stampData.TextOffsetY = Convert.ToInt32("0" + reader.Value);
                                    }
                                    else if (reader.Name == "text1")
                                    {
                                        stampData.Text = reader.Value;
                                    }
                                    else if (reader.Name == "text2")
                                    {
                                        stampData.Text += "\n" + reader.Value;
                                    }
                                }
                            }
                            else if (reader.Name == "stamp_font") //backwards compatibility
                            {
                                // The font defaults to Arial at size 12 when those attributes are
                                // missing.
                                string fontName = "Arial";
                                int fontSize = 12;
                                for (int i = 0; i < AttributeCount; ++i)
                                {
                                    reader.MoveToAttribute(i);
                                    if (reader.Name == "name")
                                    {
                                        fontName = reader.Value;
                                    }
                                    else if (reader.Name == "size")
                                    {
                                        fontSize = Convert.ToInt32("0" + reader.Value);
                                    }
                                    else if (reader.Name == "color")
                                    {
                                        stampData.FontColor = System.Drawing.Color.FromArgb(Convert.ToInt32(reader.Value));
                                    }
                                }
                                // A font is created only for a non-zero size and a non-empty name.
                                // A size attribute of "" reads as 0, so no font is set.
                                if (fontSize != 0 && fontName != "")
                                    stampData.Font = new System.Drawing.Font(fontName, fontSize);
                            }
                            else if (reader.Name == "stamp_image") //backwards compatibility
                            {
                                // Marks that text nodes from here on belong to the embedded image,
                                // until the closing stamp_image tag.
                                InImageNode = true;
                                for (int i = 0; i < AttributeCount; ++i)
                                {
                                    reader.MoveToAttribute(i);
                                    if (reader.Name == "dpi")
                                    {
                                        stampData.Dpi = Convert.ToInt32("0" + reader.Value);
                                    }
                                    else if (reader.Name == "file")
                                    {
                                        stampData.ImagePath = reader.Value;
                                    }
                                }
                            }
                        }
                        else if (reader.NodeType == XmlNodeType.EndElement)
                        {
                            if (reader.Name == "annotation_stamp")
                            {
                            }
                            else if (reader.Name == "stamp_text") //backwards compatibility
                            {
                            }
                            else if (reader.Name == "stamp_image") //backwards compatibility
                            {
                                // Text after the image element is no longer treated as image data.
                                InImageNode = false;
                            }
                        }
                        else if (reader.NodeType == XmlNodeType.XmlDeclaration)
                        {
                            //Parse the XML declaration , Just skip here
                            continue;
                        }
                        else if (reader.NodeType == XmlNodeType.None)
                        {
                            // A node of type None means the reader has nothing to read, and the
                            // method returns null instead of an empty StampData.
                            reader.Close();
                            return null;
                        }
                        else if (reader.NodeType == XmlNodeType.Text)
                        {
                            if (InImageNode)
                            {
                                // The element text is Base64-decoded into raw bytes. Malformed
                                // Base64 throws, which is caught below and gives null.
                                stampData.ImageData = Convert.FromBase64String(reader.Value);
                            }
                        }
                    } //end while
                    reader.Close();
                } // end using
            }
            catch (Exception e)
            {
                // Any parse, conversion or IO failure is logged, and null is returned.
                Logger.GetGUILogger().Error("LoadStampDataFromFile: ", e);
                return null;
            }
            return stampData;
        }

        /// <summary>
        /// Makes sure the program id exists, registering it if needed with an open verb and a
        /// default icon that point to EvteVia.exe next to this assembly. It then checks each
        /// supported extension against its setting and finally notifies the shell so that Explorer
        /// picks up the changes.
        /// </summary>
        private void ProofFileAssociation()
        {

            // prove if EvteVia prog id is registered with right executing path
            ProgramAssociationInfo pai = new ProgramAssociationInfo(EVTEVIA_PROGID);
            if (!pai.Exists)
            {
                // The executable is expected in the same folder as the executing assembly. If it
                // is missing, the method logs the problem and returns before any extension is
                // checked.
                FileInfo fi = new FileInfo(System.Reflection.Assembly.GetExecutingAssembly().Location);
                string execFile = fi.DirectoryName + @"/EvteVia.exe";
                try
                {
                    FileInfo fiEvtevia = new FileInfo(execFile);
                    if (!fiEvtevia.Exists)
                    {
                        Logger.GetGUILogger().Error(string.Format("Viewer.ProofFileAssociation: " + Alvavex.EvteVia.Properties.Resources.CreateProgIdFailedFilenotExist, EVTEVIA_PROGID, execFile));
                        return;
                    }

                    // The program id is created before its verb and icon are added. The open verb
                    // passes the clicked file as a quoted "%1" argument.
                    pai.Create();
                    ProgramVerb pvOpen = new ProgramVerb("open", string.Format("\"{0}\" \"%1\"", execFile));
                    pai.AddVerb(pvOpen);
                    pai.DefaultIcon = new ProgramIcon(execFile, 0);

                }
                catch (Exception ex)
                {
                    Logger.GetGUILogger().Error(string.Format("Viewer.ProofFileAssociation: " + Alvavex.EvteVia.Properties.Resources.CreateProgIdFailed, EVTEVIA_PROGID, execFile), ex);
                    return;
                }
            }

            // Each extension is checked against its own user setting. A setting of true offers to
            // add the association and false offers to remove it, and each check may show its own
            // prompt.
            ProofFileExtension(".pdf", Alvavex.EvteVia.Properties.Settings.Default.PDFFileAssociation);
            ProofFileExtension(".rtf", Alvavex.EvteVia.Properties.Settings.Default.RTFFileAssociation);
            ProofFileExtension(".tif", Alvavex.EvteVia.Properties.Settings.Default.TIFFileAssociation);
            ProofFileExtension(".emf", Alvavex.EvteVia.Properties.Settings.Default.EMFFileAssociation);
            ProofFileExtension(".wmf", Alvavex.EvteVia.Properties.Settings.Default.WMFFileAssociation);

            // Refresh
            RegistryUtils.ChangeNotify();
        }

        /// <summary>
        /// Counts an extension as associated only when both the machine-level ProgID and the
        /// per-user choice equal the program id. A lookup failure is logged and reported as false.
        /// </summary>
        private bool IsExtensionSet(string p_ext)
        {

            try
            {

                FileAssociationInfo fai = new FileAssociationInfo(p_ext);
                return fai.ProgID == EVTEVIA_PROGID && fai.UserProgID == EVTEVIA_PROGID;

            }
            catch (Exception ex)
            {
                Logger.GetGUILogger().Error("Viewer.IsExtensionSet", ex);
            }
            return false;


        }

            ///<summary>
           /// Proove if extension is associated with EvteVia and set it by default if allowed
           /// </summary>
        private void ProofFileExtension(string p_ext, bool p_isSet)
        {
            try
            {
                string filetype;

                // This text fills the prompt only. Here .tif is shown as ".tif/.tiff", because a
                // TIFF association covers both extensions.
                filetype = p_ext == ".tif" ? p_ext + "/.tiff" : p_ext;

                // When the setting asks for the association, the user is prompted only while the
                // registry check returns 0 for the extension. For .tif that means 0 for either
                // .tif or .tiff.
                if (p_isSet)
                {

                    if (p_ext != ".tif" && RegistryUtils.IsShellFileTypesReg(p_ext, EVTEVIA_PROGID, "EvteVia.exe", false) == 0 ||
                        p_ext == ".tif" && (RegistryUtils.IsShellFileTypesReg(".tif", EVTEVIA_PROGID, "EvteVia.exe", false) == 0 || RegistryUtils.IsShellFileTypesReg(".tiff", EVTEVIA_PROGID, "EvteVia.exe", false) == 0)
                        )
                    {

                        // No prompt is shown when PDF files are already associated through the
                        // combined arrangement that RegistryUtils detects.
                        if (p_ext == ".pdf" && RegistryUtils.IsPdfAssociatedWithEPdfAndImage())
                            return; // associated with Image and EPdf, so no further question is needed

                        // The prompt defaults to No (Button2), so pressing Enter does not change
                        // the registry.
                        DialogResult res = ShowMessageBox(MessageBoxId.AddFileAssociationFromEvteViaQuestion, string.Format(Alvavex.EvteVia.Properties.Resources.FileAssociationToEvteViaQuestion, filetype),
                                 MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);
                        if (res == DialogResult.No)
                        {
                            // On No, and only while the start-up check is enabled, the setting is
                            // turned off so that the question is not repeated. For TIFF, any
                            // existing registration of .tif or .tiff (check result 1) is removed
                            // as well.
                            if (Alvavex.EvteVia.Properties.Settings.Default.ProofFileAssociationAtStart)
                            {
                                if (p_ext == ".tif")
                                {
                                    if (RegistryUtils.IsShellFileTypesReg(".tif", EVTEVIA_PROGID, "EvteVia.exe", false) == 1 ||
                                        RegistryUtils.IsShellFileTypesReg(".tiff", EVTEVIA_PROGID, "EvteVia.exe", false) == 1)
                                        RegistryUtils.RemoveRegistryEntryForExtension(p_ext);
                                }
                                SetDefaultAssociationInSettings(p_ext, false);
                            }
                            return;
                        }
                        // For PDF, a registration that RegistryUtils recognises is undone before
                        // the new entries are written, and then restored with the saved program id
                        // afterwards. This keeps that handler alongside the new association.
                        bool bUndoCIBEPdfAssoc = false;
                        string strProgIdOldALVAVEXEpdf = "";
                        if (p_ext == ".pdf")
                        {
                            bUndoCIBEPdfAssoc = RegistryUtils.UndoRegistryEntryForCIBEPdf(out strProgIdOldALVAVEXEpdf);
                        }
                        
                        // TIFF needs entries for both .tif and .tiff.
                        RegistryUtils.CreateRegistryEntries(p_ext);
                        if (p_ext == ".tif")
                            RegistryUtils.CreateRegistryEntries(".tiff");

                        if (bUndoCIBEPdfAssoc)
                        {
                            RegistryUtils.CreateRegistryEntryForCIBEPdf(strProgIdOldALVAVEXEpdf);
                        }
                        // The setting is stored as true only after the registry entries were
                        // written.
                        SetDefaultAssociationInSettings(p_ext, true);
                    }

                }
                else //isSet == false
                {
                    // Proof if extension is associated with EvteVia
                    if (RegistryUtils.IsShellFileTypesReg(p_ext, EVTEVIA_PROGID, "EvteVia.exe", false) == 1 ||
                        p_ext == ".pdf" && RegistryUtils.IsPdfAssociatedWithEPdfAndImage())
                    {
                        // When the setting is off but the extension is still registered to this
                        // program (result 1), or PDF is covered by the combined association, the
                        // user is asked whether to remove it.
                        DialogResult res = ShowMessageBox(MessageBoxId.RemoveFileAssociationFromEvteViaQuestion, string.Format(Alvavex.EvteVia.Properties.Resources.RemoveFileAssociationFromEvteViaQuestion, filetype),
                                                          MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);
                        if (res == DialogResult.No)
                        {
                            if (Alvavex.EvteVia.Properties.Settings.Default.ProofFileAssociationAtStart)
                            {
                                // Declining the removal while the start-up check is on turns the
                                // setting back on, so that settings and registry agree.
                                SetDefaultAssociationInSettings(p_ext, true);
                            }
                            return;
                        }

                        RegistryUtils.RemoveRegistryEntryForExtension(p_ext);
                        SetDefaultAssociationInSettings(p_ext, false);
                    }
                }
            }
            catch (Exception ex)
            {
                // Registry failures are logged with the extension and also shown to the user. The
                // remaining extensions are still checked by the caller.
                Logger.GetGUILogger().Error("Viewer.ProofFileExtension: " + p_ext, ex);
                ShowMessageBoxError(MessageBoxId.ProofFileAssociationError,"ProofFileExtension: " + ex.Message);
            }
        }

        /// <summary>
        /// Updates the stored association flag for one extension, or for a group when the extension
        /// is "". With "" and true only PDF, EMF and WMF are set; with "" and false all five flags
        /// are cleared. Unknown extensions change nothing, but the settings are still saved.
        /// </summary>
        public static void SetDefaultAssociationInSettings(string p_Extension, bool p_IsChecked)
        {
            if (p_IsChecked && p_Extension == "")
            {
                Alvavex.EvteVia.Properties.Settings.Default.PDFFileAssociation = p_IsChecked;
                Alvavex.EvteVia.Properties.Settings.Default.EMFFileAssociation = p_IsChecked;
                Alvavex.EvteVia.Properties.Settings.Default.WMFFileAssociation = p_IsChecked;
            }
            else if (!p_IsChecked && p_Extension == "")
            {
                Alvavex.EvteVia.Properties.Settings.Default.PDFFileAssociation = p_IsChecked;
                Alvavex.EvteVia.Properties.Settings.Default.RTFFileAssociation = p_IsChecked;
                Alvavex.EvteVia.Properties.Settings.Default.TIFFileAssociation = p_IsChecked;
                Alvavex.EvteVia.Properties.Settings.Default.EMFFileAssociation = p_IsChecked;
                Alvavex.EvteVia.Properties.Settings.Default.WMFFileAssociation = p_IsChecked;
            }
            else if (p_Extension == ".pdf")
            {
                Alvavex.EvteVia.Properties.Settings.Default.PDFFileAssociation = p_IsChecked;
            }
            else if (p_Extension == ".rtf")
            {
                Alvavex.EvteVia.Properties.Settings.Default.RTFFileAssociation = p_IsChecked;
            }
            else if (p_Extension == ".tif")
            {
                Alvavex.EvteVia.Properties.Settings.Default.TIFFileAssociation = p_IsChecked;
            }
            else if (p_Extension == ".emf")
            {
                Alvavex.EvteVia.Properties.Settings.Default.EMFFileAssociation = p_IsChecked;
            }
            else if (p_Extension == ".wmf")
            {
                Alvavex.EvteVia.Properties.Settings.Default.WMFFileAssociation = p_IsChecked;
            }

            // A failure while saving the settings is ignored. The in-memory values stay changed.
            try
            {
                Alvavex.EvteVia.Properties.Settings.Default.Save();
            }
            catch (Exception)
            {
                return;
            }
        }

        #region Properties

        /// <summary>
        /// Returns or sets whether Drag and Dropping mouse actions are accepted by the user 
        /// control or not
        /// </summary>
        [System.ComponentModel.DesignerSerializationVisibility(
             System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public bool UseDragDrop
        {
            // Drag and drop is on only when both the control and its page panel accept drops.
            get
            {
                return (viewerSplitContainer.Panel2.AllowDrop && AllowDrop);
            }
            set
            {
                // Each surface checks its own AllowDrop before subscribing, so turning the option
                // on twice does not attach the handlers twice.
                if (value)
                {
                    if (!viewerSplitContainer.Panel2.AllowDrop)
                    {
                        viewerSplitContainer.Panel2.AllowDrop = true;
                        viewerSplitContainer.Panel2.DragOver += new System.Windows.Forms.DragEventHandler(m_ViewerSplitContainer_Panel2_DragOver);
                        viewerSplitContainer.Panel2.DragDrop += new System.Windows.Forms.DragEventHandler(m_ViewerSplitContainer_Panel2_DragDrop);
                    }

                    if (!AllowDrop)
                    {
                        AllowDrop = true;
                        DragOver += new System.Windows.Forms.DragEventHandler(Viewer_DragOver);
                        DragDrop += new System.Windows.Forms.DragEventHandler(Viewer_DragDrop);
                    }
                }
                else
                {
                    if (viewerSplitContainer.Panel2.AllowDrop)
                    {
                        viewerSplitContainer.Panel2.AllowDrop = false;
                        // Removing the handlers with new delegate instances works because
                        // delegates are compared by target and method.
                        viewerSplitContainer.Panel2.DragOver -= new System.Windows.Forms.DragEventHandler(m_ViewerSplitContainer_Panel2_DragOver);
                        viewerSplitContainer.Panel2.DragDrop -= new System.Windows.Forms.DragEventHandler(m_ViewerSplitContainer_Panel2_DragDrop);
                    }

                    if (AllowDrop)
                    {
                        AllowDrop = false;
                        DragOver -= new System.Windows.Forms.DragEventHandler(Viewer_DragOver);
                        DragDrop -= new System.Windows.Forms.DragEventHandler(Viewer_DragDrop);
                    }
                }
            }
        }

        /// <summary>
        /// Probes for the converter only on the first call. The result is then cached in
        /// pdfBrewerAvailable, and later calls return the cached answer without creating another
        /// Anything2PDF.
        /// </summary>
        public bool PdfBrewerAvailable
        {
            get
            {
                switch (pdfBrewerAvailable)
                {
                    case BrewerAvailable.NotAvailable:
                        {
                            return false;
                        }
                    case BrewerAvailable.Available:
                        {
                            return true;
                        }
                    default:
                        {
                            Alvavex.EvteVia.Converter.Anything2PDF a2p = new Alvavex.EvteVia.Converter.Anything2PDF();
                            if (a2p.IsBrewerAvailable)
                            {
                                pdfBrewerAvailable = BrewerAvailable.Available;
                                return true;
                            }
                            else
                            {
                                pdfBrewerAvailable = BrewerAvailable.NotAvailable;
                                return false;
                            }
                        }
                }
            }
        }

        /// <summary>
        /// Returns or sets the fixed background color of the viewer.
        /// </summary>
        public Color FixedBackgroundColor
        {
            get
            {
                return _fixedBackgroundColor;
            }
            set
            {
                // Repaints right away so the new colour takes effect without waiting for another
                // change.
                _fixedBackgroundColor = value;
                UpdateBackgroundColor();
            }
        }

        public bool UseThemeColor
        {
            get
            {
                // This is the inverse of _useFixedBackgroundColor. Setting it also reapplies the
                // background.
                return !_useFixedBackgroundColor;
            }
            set
            {
                _useFixedBackgroundColor = !value;
                UpdateBackgroundColor();
            }
        }

        [System.ComponentModel.DesignerSerializationVisibility(
             System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [Obsolete("UsedThemeColor has been deprecated. Please use UseThemeColor")]
        public bool UsedThemeColor
        {
            get
            {
                return !_useFixedBackgroundColor;
            }
            // Unlike UseThemeColor, this setter flips the flag without reapplying the background,
            // so the colour changes only on the next UpdateBackgroundColor.
            set
            {
                _useFixedBackgroundColor = !value;
            }
        }

        /// <summary>
        /// Sets the cursor for the viewer control and all contained child controls
        /// </summary>
        public Cursor DisplayCursor
        {
            set
            {
                // Only the page panel receives the cursor. The navigation panel keeps its own
                // cursor.
                this.viewerSplitContainer.Panel2.Cursor = value;
            }
        }

        public int ScrollWidth
        {
            get
            {
                // Always reports 0.
                return 0;
            }
        }



        /// <summary>
        /// Returns or sets the mime type of the file document to be outlined
        /// </summary>
        [Obsolete("Use Currentdocument and MimeType property, or open(filename,mimetype) function")]
        [System.ComponentModel.DesignerSerializationVisibility(
             System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public MimeType MimeType
        {
            get
            {
                return CurrentDocument.MimeType;
            }
            // Assigning a value has no effect. The mime type comes from the current document.
            set
            {
            }
        }
        /// <summary>
        /// Retrieve if Mimetype ist supported
        /// </summary>
        public bool IsMimeTypeSupported(MimeType mt)
        {
            // Delegates to the global file-type check.
            return Global.IsFileTypeSupported(mt);
        }

        /// <summary>
        /// Returns or sets the patch where the Native Dlls are installed
        /// </summary>
        public string NativeDllsPath
        {
            get
            {
                return nativeDllsPath;
            }
            set
            {
                // Prepends the full path to this process's PATH so native libraries are found
                // there. Each non-empty assignment prepends again, and null or empty values are
                // ignored.
                if (!String.IsNullOrEmpty(value))
                {
                    Environment.SetEnvironmentVariable("PATH",
                    System.IO.Path.GetFullPath(value) + ";" + Environment.GetEnvironmentVariable("PATH"));
                    nativeDllsPath = value;
                }
            }
        }

        [System.ComponentModel.DesignerSerializationVisibility(
             System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.Obsolete("Use Open()-functions and CurrentDocument.Filename member")]
        public string InputFileName
        {
            get
            {
                return CurrentDocument.Filename;
            }
            set
            {
                // Assigning a name opens that file right away.
                Open(value);
            }
        }
        /// <summary>
        /// Returns the opened file
        /// </summary>
        [Obsolete("Please use CurrentDocument.Filename")]
        public string FileName
        {
            get
            {
                // Returns an empty string instead of null when no document exists.
                if (CurrentDocument != null)
                {
                    return CurrentDocument.Filename;
                }
                return "";
            }
        }

        /// <summary>
        /// Returns or sets the text rendering quality
        /// </summary>
        public RenderQuality TextQuality
        {
            get
            {
                return textQuality;
            }
            set
            {
                textQuality = value;
            }
        }

        /// <summary>
        /// Returns or sets the image rendering quality
        /// </summary>
        public RenderQuality ImageQuality
        {
            get
            {
                return imageQuality;
            }
            set
            {
                imageQuality = value;
            }
        }

        public PageViewMode PageViewMode
        {
            get
            {
                return _pageViewMode;
            }
            set
            {
                // PageViewModeChanged is raised only when the mode really changes.
                if (_pageViewMode != value)
                {
                    _pageViewMode = value;
                    if (PageViewModeChanged != null)
                        PageViewModeChanged(this, new ViewerEventArgs(_pageViewMode));
                }
            }

        }

        /// <summary>
        /// Returns the number of pages of the input document
        /// </summary>
        public int PageCount
        {
            get
            {
                // Counts the page canvases of the current document, so currentDocument must be
                // set.
                return currentDocument.PageCanvasList.Count;
            }
        }

        #region Modes

        public ViewerMode ViewerMode
        {
            get
            {
                return viewerMode;
            }
            set
            {
                //Annotation ohne Stempel muss immer rückgesetzt werden
                if (AnnotationTypeId != AnnotationType.None)
                {
                    AnnotationTypeId = AnnotationType.None;
                }


                // The annotation type is reset before the equality test, so setting the current
                // mode again still clears it. The event and the cursor reset happen only on a real
                // change.
                if (viewerMode == value)
                {
                    return;
                }

                viewerMode = value;

                if (ViewerModeChanged != null)
                    ViewerModeChanged(this, new ViewerEventArgs(viewerMode));

                SetDefaultCursor();
            }
        }

        public ViewerForm ViewerForm
        {
            get
            {
                return currentDocument.ViewerForm;
            }
        }

        internal ThumbnailList ThumbnailContainer
        {
            get
            {
                return outlookNavBar.ThumbnailList;
            }
        }

        internal AttachmentList AttachmentList
        {
            get
            {
                return outlookNavBar.AttachmentList;
            }
        }

        [Obsolete("Old property, which is still working, but deprecated. Please use CenterMode for future usage")]
        [System.ComponentModel.DesignerSerializationVisibility(
             System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public bool IsCenterPageCanvas
        {
            get
            {
                // Right mode reads as false. Setting false always chooses Left, not Right.
                return this.CenterMode == Alvavex.EvteVia.CenterMode.Middle;
            }
            set
            {
                if (value)
                    this.CenterMode = Alvavex.EvteVia.CenterMode.Middle;
                else
                    this.CenterMode = Alvavex.EvteVia.CenterMode.Left;
            }
        }

        [System.ComponentModel.DesignerSerializationVisibility(
             System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public bool SameInstance
        {
            get
            {
                return _sameInstance;
            }
            set
            {
                if (value != _sameInstance)
                {
                    _sameInstance = value;
                    if (SameInstanceChanged != null)
                        SameInstanceChanged(this, new ViewerEventArgs(value ? UIEvent.EnableAction : UIEvent.DisableAction, UIAction.SameInstance));
                }
                // The save flag is set even when the value did not change, so an explicit
                // assignment is always persisted by SaveSameInstance.
                _sameInstanceNeedToSafe = true;
            }

        }

        /// <summary>
        /// Changes the value and raises the event without marking it for saving. Use this when the
        /// value comes from stored settings rather than from the user.
        /// </summary>
        internal void SetSameInstanceInternal(bool value)
        {
            if (value != _sameInstance)
            {
                _sameInstance = value;
                if (SameInstanceChanged != null)
                    SameInstanceChanged(this, new ViewerEventArgs(value ? UIEvent.EnableAction : UIEvent.DisableAction, UIAction.SameInstance));
            }
        }

        internal void SaveSameInstance()
        {
            // Copies the value into the in-memory settings only if SameInstance was assigned.
            // Writing the settings to disk is left to the caller.
            if (_sameInstanceNeedToSafe)
                Alvavex.EvteVia.Properties.Settings.Default.OpenInSameInstance = _sameInstance;
        }

        [System.ComponentModel.DesignerSerializationVisibility(
             System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public NavBarMode NavBarMode
        {
            get
            {
                // A collapsed navigation panel reads as None, whatever the bar's own mode is.
                if (viewerSplitContainer.Panel1Collapsed)
                    return NavBarMode.None;
                else
                    return outlookNavBar.NavBarMode;
            }
            set
            {
                if (outlookNavBar.NavBarMode != value)
                {
                    if (value == Alvavex.EvteVia.NavBarMode.None && !viewerSplitContainer.Panel1Collapsed)
                    {
                        viewerSplitContainer.Panel1Collapsed = true;
                    }
                    else if (value != Alvavex.EvteVia.NavBarMode.None && viewerSplitContainer.Panel1Collapsed)
                    {
                        viewerSplitContainer.Panel1Collapsed = false;
                        // When the panel is shown again, the stored splitter distance is restored.
                        int sp = Alvavex.EvteVia.Properties.Settings.Default.SplitterDistance;
                        viewerSplitContainer.SplitterDistance = sp;
                    }
                    // The event is raised only after the navigation bar has taken the new mode.
                    if (outlookNavBar.NavBarMode != value)
                    {
                        outlookNavBar.NavBarMode = value;
                        if (NavBarModeChanged != null)
                            NavBarModeChanged(this, new ViewerEventArgs(_navbarMode));
                    }

                }
            }
        }

        #endregion Modes

        public bool DocInfoVisible
        {
            get
            {
                if (_documentPropertiesForm == null)
                    return false;

                return _documentPropertiesForm.Visible;
            }
            set
            {
                // The dialog is created only once and reused. It is filled from the current
                // document and shown modally over the parent form, so this setter blocks until the
                // dialog closes.
                if (value == true)
                {
                    if (_documentPropertiesForm == null)
                        _documentPropertiesForm = new Dialogs.PdfDocumentProperties(_useElegantUI);
                    FillDocumentPropertiesForm(currentDocument);
                    _documentPropertiesForm.ShowInTaskbar = false;
                    _documentPropertiesForm.StartPosition = FormStartPosition.CenterParent;
                    _documentPropertiesForm.FormClosing += new FormClosingEventHandler(_documentPropertiesForm_FormClosing);
                    _documentPropertiesForm.ShowDialog(ParentForm);
                }
                else
                {
                    // When the dialog is still visible and was confirmed with OK, its open page
                    // and hidden pages are copied to the document. In every visible case the
                    // dialog is then disposed, and the next show creates a fresh one.
                    if (_documentPropertiesForm != null && _documentPropertiesForm.Visible)
                    {
                        if (_documentPropertiesForm.DialogResult == System.Windows.Forms.DialogResult.OK)
                        {
                            currentDocument.OpenPage = _documentPropertiesForm.OpenPage;
                            CurrentDocument.HiddenPages = _documentPropertiesForm.HiddenPages;
                        }

                        _documentPropertiesForm.Dispose();
                                                _documentPropertiesForm = null;
                    }
                }
            }
        }

        #region THUMBNAILS

        /// <summary>
        /// Returns or sets scale of the thumbnail display in range of minScale..maxScale
        /// </summary>
        public float ThumbnailScale
        {
            get
            {
                return _thumbnailScale;
            }
            set
            {
                // Values are clamped to the range between MIN_THUMBNAIL_SCALE and
                // MAX_THUMBNAIL_SCALE before comparing.
                if (value < MIN_THUMBNAIL_SCALE)
                    value = MIN_THUMBNAIL_SCALE;
                else if (value > MAX_THUMBNAIL_SCALE)
                    value = MAX_THUMBNAIL_SCALE;

                // Only a real change is saved to disk and resizes the thumbnails. Repeating the
                // same value does no work.
                if (value != _thumbnailScale)
                {
                    _thumbnailScale = value;
                    Alvavex.EvteVia.Properties.Settings.Default.ThumbnailScale = _thumbnailScale;
                    Alvavex.EvteVia.Properties.Settings.Default.Save();
                    ResizeThumbnails(_thumbnailScale);
                }
            }
        }
        #endregion
        /// <summary>
        /// Return or Sets the viewer into readonly mode. In readonly mode, no annotation 
        /// can be drawn or modified.
        /// </summary>
        public bool ReadOnly
        {
            get
            {
                return readOnly;
            }
            set
            {
                readOnly = value;
            }
        }

        public XfdfOrientation XfdfInputOrientation
        {
            get
            {
                return _xfdfOrientation;
            }
            set
            {
                _xfdfOrientation = value;
            }
        }

        /// <summary>
        ///  Return or Sets the viewer into readonly annotations mode. That means that annotations 
        ///  will be displayed but no annotation will be drawn or modified.
        /// </summary>
        public bool ReadOnlyAnnotations
        {
            get
            {
                return readOnlyAnnotations;
            }
            set
            {
                readOnlyAnnotations = value;
            }
        }

        /// <summary>
        /// Returns or sets if application deals with annotations only
        /// </summary>
        public bool IsStandAlone
        {

            get
            {
                return isStandAloneApplication;
            }
            set
            {
                isStandAloneApplication = value;
                // When a document is open, the stand-alone annotation layer is created or removed
                // right away to match the new value. Otherwise this happens when a document is
                // opened.
                if (currentDocument.IsOpen)
                {
                    // Create Annotation Layer if not already done.
                    currentDocument.CreateOrRemoveStandAloneAnnotationLayer();
                }
            }
        }

        /// <summary>
        /// Return True if conversion process is done, otherwise False
        /// </summary>
        internal bool ConvertEnded
        {
            get
            {
                // Reflects whether conversion of the current document has finished.
                return currentDocument.ConvertedEnded;
            }
        }

        /// <summary>
        /// Returns True if least thumbnail is loading.
        /// </summary>
        private bool IsLoadingFileCursor
        {
            get
            {
                return loadFileCursorVisible;
            }
        }

        /// <summary>
        /// Read only property for scrolling panel.
        /// </summary>
        public Panel ScrollingPanel
        {
            get
            {
                // Always returns null.
                return null;
            }
        }

        ///<summary>
        ///Returns whether a signature pad provider is configured
        /// </summary>
        public bool IsSignatureAPIAvailable()
        {
            // Requires a configuration whose provider is not the literal "Kein". A missing
            // configuration also counts as unavailable.
            return this._padConfiguration != null && this._padConfiguration.Provider != "Kein";
        }

        public PadConfiguration PadConfiguration
        {
            get
            {
                return this._padConfiguration;
            }
            set
            {
                this._padConfiguration = value;
            }
        }
        #endregion

    }
}
