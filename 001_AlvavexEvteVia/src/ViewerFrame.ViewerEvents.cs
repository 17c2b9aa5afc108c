/*
 * Keeps the viewer form's toolbar controls and status bar in step with the state of the embedded
 * viewer, and turns user input on those controls back into viewer settings. Viewer events arrive
 * as ViewerEventArgs, with the new value in PropertyValue and sometimes a second value in Tag, and
 * the Adjust methods read the current settings back from _viewer to press, recolour or show
 * buttons. Handlers that may run on a worker thread first re-post themselves to the UI thread with
 * Invoke. Combo box and toggle reads and writes go through viewerFrameHelperHandler rather than
 * the controls themselves. Changes the user makes are written to _viewer, applied to the selected
 * annotations and in one case stored in Properties.Settings.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Resources;
using Alvavex.EvteVia;
using Alvavex.EvteVia.Dialogs;
using Alvavex.EvteVia.Annotation;
using Align = Alvavex.EvteVia.Annotation.Align;
using Elegant.Ui;
using ComodNet;
using System.Collections.Generic;
using Alvavex.EvteVia.AnnotationConfig;
using Alvavex.EvteVia.Online;

namespace Alvavex.EvteVia
{
    public partial class ViewerFrame : System.Windows.Forms.Form
    {
        #region PostPortOCR

		/// <summary>
		/// Sets the annotation and blackening buttons from the document's rights. All three
		/// annotation buttons are enabled first, so a document without restrictions undoes the
		/// state left by the previous document.
		/// </summary>
		private void AdjustViewerAccordingToPDFRights(DocPermissions permissions)
        {
            buttonEditBlackening.Enabled = true;
            importAnnots.Enabled = true;
            exportAnnots.Enabled = true;
            // With no permissions object, or when the current document has an owner password, the
            // three buttons stay enabled and btnApplyBlackening is left as it was.
            if(permissions == null || CurrentDocument.HasOwnerPassword)
                return;
            if(!permissions.ModifyAnnotations)
            {
                buttonEditBlackening.Enabled = false;
                importAnnots.Enabled = false;
                exportAnnots.Enabled = false;
            }
            // A pressed button that has just been disabled is released as well, so the blackening
            // edit mode is not left on while its button cannot be used.
            if(!buttonEditBlackening.Enabled && buttonEditBlackening.Pressed)
                buttonEditBlackening.Pressed = false;
            // btnApplyBlackening is only switched off here, never on, so when ModifyOther is
            // allowed it keeps whatever enabled state it already had.
            if(!permissions.ModifyOther)
            {
                btnApplyBlackening.Enabled = false;
            }
            
            return;
        }

        /// <summary>
        /// Renders progress for each page as it completes; PropertyValue holds the page number and
        /// Tag the page count, both unboxed as int.
        /// </summary>
        private void viewer_OnPageCompleted(object sender, System.EventArgs e)
        {
            // Rendering events can be raised off the UI thread; Invoke runs this same handler
            // again on the UI thread and waits for it before returning.
            if (this.InvokeRequired == true)
            {
                m_Eventargs d = new m_Eventargs(this.viewer_OnPageCompleted);
                this.Invoke(d, new object[] { sender, e });
                return;
            }

            ViewerEventArgs ev = e as ViewerEventArgs;
            if (ev == null)
                return;

            int pagenr = (int)ev.PropertyValue;
            int pagecount = (int)ev.Tag;

            string filename = RecentDocumentItem.LimitedFileName(_viewer.CurrentDocument.Filename, maxStatusFileName);
            SetLabelStatusText(filename);
            // A page number of 0 updates only the status text and does not step the progress bar.
            if (pagenr > 0)
            {
                SetProgressValue(ProgressCommand.Step, pagenr, pagecount);
            }
        }

        /// <summary>
        /// Fires once the whole file is rendered: it shows the shortened file name and hides the
        /// progress bar and the rendering pane. The page values are read but not used for the
        /// display.
        /// </summary>
        private void viewer_OnFileCompleted(object sender, System.EventArgs e)
        {
            if (this.InvokeRequired == true)
            {
                m_Eventargs d = new m_Eventargs(this.viewer_OnFileCompleted);
                this.Invoke(d, new object[] { sender, e });
                return;
            }

            ViewerEventArgs ev = e as ViewerEventArgs;
            if (ev == null)
                return;

            int pagenr = (int)ev.PropertyValue;
            int pagecount = (int)ev.Tag;

            string filename = RecentDocumentItem.LimitedFileName(_viewer.CurrentDocument.Filename, maxStatusFileName);
            SetLabelStatusText(filename);
            SetProgressValue(ProgressCommand.Hide, 0, 0);
        }

        /// <summary>
        /// The fit-width and fit-height buttons act as a pair: clicking one forces it pressed, even
        /// if the click released it, and releases the other one.
        /// </summary>
        private void toggleButtonFitWidth_Click(object sender, System.EventArgs e)
        {
            if (!toggleButtonFitWidth.Pressed)
                toggleButtonFitWidth.Pressed = true;
            if (toggleButtonFitHeight.Pressed)
                toggleButtonFitHeight.Pressed = false;

            // Only if the button still reads as not pressed does the viewer fall back to no scale
            // mode.
            if (toggleButtonFitWidth.Pressed == true)
                IViewer.PageScaleMode = PageScaleMode.FitWidth;
            else
                IViewer.PageScaleMode = PageScaleMode.None;
        }

        private void toggleButtonFitHeight_Click(object sender, System.EventArgs e)
        {
            if (!toggleButtonFitHeight.Pressed)
                toggleButtonFitHeight.Pressed = true;
            if (toggleButtonFitWidth.Pressed)
                toggleButtonFitWidth.Pressed = false;

            if (toggleButtonFitHeight.Pressed == true)
                IViewer.PageScaleMode = PageScaleMode.FitHeight;
            else 
                IViewer.PageScaleMode = PageScaleMode.None;
        }

        /// <summary>
        /// Rebuilds both fit buttons from the viewer's scale mode, so at most one of them is
        /// pressed and neither is pressed for other modes. It always returns true.
        /// </summary>
        private bool AdjustFitWidthHeightToggleButtons()
        {
            toggleButtonFitHeight.Pressed = (IViewer.PageScaleMode == PageScaleMode.FitHeight);
            toggleButtonFitWidth.Pressed = (IViewer.PageScaleMode == PageScaleMode.FitWidth);
            return true;
        }

        private void viewer_OnPageScaleModeChanged(object sender, System.EventArgs e)
        {
            this.AdjustFitWidthHeightToggleButtons();
        }


        /// <summary>
        /// Each of the four layout buttons is pressed only when it matches _viewer.PageViewMode, so
        /// any other mode leaves all four released. The display panel is then refreshed.
        /// </summary>
        private void viewer_OnPageViewModeChanged(object sender, System.EventArgs e)
        {
            ViewerEventArgs ev = e as ViewerEventArgs;

            if (ev == null)
                return;
            PageViewMode eDisplayMode = (PageViewMode)ev.PropertyValue;

            this.tbtnSinglePage.Pressed = (_viewer.PageViewMode == PageViewMode.SinglePage);
            this.tbtnDualPage.Pressed = (_viewer.PageViewMode == PageViewMode.OpposedPages);
            this.tbtnSinglePageCont.Pressed = (_viewer.PageViewMode == PageViewMode.SinglePageScrolling);
            this.tbtnDualPageCont.Pressed = (_viewer.PageViewMode == PageViewMode.OpposedPagesScrolling);
            _viewer.RefreshDisplayPanel();
        }

        /// <summary>
        /// Shows the new zoom factor in the zoom combo box with no more decimals than it needs.
        /// </summary>
        private void viewer_OnZoomFactorChanged(object sender, System.EventArgs e)
        {
            ViewerEventArgs ev = e as ViewerEventArgs;

            if (ev == null)
                return;
            float zoomFactor = (float)ev.PropertyValue;
            string strZoomFactor;
            // A whole percentage has no digits past the hundreds of the factor, so scaling by
            // 10000 matches scaling by 100 and truncating. Examples: 0.5 gives 5000 against
            // 50*100, shown as "50%"; 0.125 gives 1250 against 1200, then 1250 against 125*10,
            // shown as "12.5%"; 0.3125 fails both tests and shows "31.25%".
            if ((int)((zoomFactor * 10000)) == (int)(zoomFactor * 100) * 100)
                strZoomFactor = String.Format("{0:#######}%", zoomFactor * 100);
            else
                if ((int)((zoomFactor * 10000)) == (int)(zoomFactor * 1000) * 10)
                strZoomFactor = String.Format("{0:#######.0}%", zoomFactor * 100);
            else
                strZoomFactor = String.Format("{0:#######.00}%", zoomFactor * 100);

            // The selection is cleared first so the combo box shows the typed text, not a preset
            // entry such as page width.
            SetComboBoxSelectedIndex(this.cmbZoomFactor, -1);
            SetComboBoxText(this.cmbZoomFactor, strZoomFactor);
        }

        private void viewer_OnAnnotationStampList(object sender, System.EventArgs e)
        {
            ViewerEventArgs ev = e as ViewerEventArgs;
            // Without a viewerFrameHelperHandler handler there is nothing to build the stamp menu with, so the event is
            // dropped.
            if (ev == null || viewerFrameHelperHandler == null)
                return;

            // The stamp list in PropertyValue is handed on to viewerFrameHelperHandler, which builds the stamp menu.
            ViewerFrameHelperEventArgs viHelpEventArgs = new ViewerFrameHelperEventArgs(ViewerFrameHelperEventType.SetAnnotationStampMenu, null, ev.PropertyValue);
            // The handler runs synchronously, so the stamp menu is built before the stamp tool is
            // enabled below.
            viewerFrameHelperHandler.Invoke(this, viHelpEventArgs);
            viHelpEventArgs = null;
            // A list loaded after the start (-a StampDirectory) enables the stamp tool as the start does.
            if (_viewer.Stamps.Count > 0 && !annoSelectToogleStamp.Enabled)
            {
                _viewer.CurrentStamp = (Alvavex.EvteVia.Archive.StampData)_viewer.Stamps[0];
                annoSelectToogleStamp.Enabled = true;
            }
        }

        /// <summary>
        /// Shows the line colour of the current annotation type on colorButtonLine; each type has
        /// its own colour setting, and types without a case leave the button colour unchanged.
        /// </summary>
        private void AdjustLineColor()
        {
            switch (_viewer.AnnotationTypeId)
            {
                case AnnotationType.Line:
                    colorButtonLine.ButtonColor = _viewer.LineColor;
                    break;
                case AnnotationType.Rectangle:
                    colorButtonLine.ButtonColor = _viewer.LineColorRectangle;
                    break;
                case AnnotationType.Ellipse:
                    colorButtonLine.ButtonColor = _viewer.LineColorEllipse;
                    break;
                case AnnotationType.Freehand:
                    colorButtonLine.ButtonColor = _viewer.LineColorFreehand;
                    break;
            }
        }

        /// <summary>
        /// Shows colorButtonArrowFillColor in the line styles group only when it applies, and
        /// always loads it with FillColorLine.
        /// </summary>
        private void AdjustLineFillColor()
        {
            colorButtonArrowFillColor.ButtonColor = _viewer.FillColorLine;
            bool isOpenEnd = false;
            // isOpenEnd becomes true when either end of the line uses Square, Circle, Diamond,
            // ClosedArrow or RClosedArrow. With any other pair of ends the button is removed from
            // the group.
            if (_viewer.LineEndingType == LineEndingType.Square || _viewer.LineEndingType == LineEndingType.Circle
                || _viewer.LineEndingType == LineEndingType.Diamond || _viewer.LineEndingType == LineEndingType.ClosedArrow
                || _viewer.LineEndingType == LineEndingType.RClosedArrow)
                isOpenEnd = true;
            if (_viewer.LineBeginningType == LineEndingType.Square || _viewer.LineBeginningType == LineEndingType.Circle
                || _viewer.LineBeginningType == LineEndingType.Diamond || _viewer.LineBeginningType == LineEndingType.ClosedArrow
                || _viewer.LineBeginningType == LineEndingType.RClosedArrow)
                isOpenEnd = true;
            if (isOpenEnd == true)
            {
                // Contains checks stop the button from being added twice or removed when it is not
                // there.
                if (!buttonGroupLineStyles.Controls.Contains(colorButtonArrowFillColor))
                    buttonGroupLineStyles.Controls.Add(colorButtonArrowFillColor);

            }
            else
                if (buttonGroupLineStyles.Controls.Contains(colorButtonArrowFillColor))
                    buttonGroupLineStyles.Controls.Remove(colorButtonArrowFillColor);

        }

        /// <summary>
        /// Note and Freetext share FillColorNote; Freehand and types without a case leave
        /// colorButtonFill as it is.
        /// </summary>
        private void AdjustFillColor()
        {
            switch (_viewer.AnnotationTypeId)
            {
                case AnnotationType.Ellipse:
                    colorButtonFill.ButtonColor = _viewer.FillColorEllipse;
                    break;
                case AnnotationType.Rectangle:
                    colorButtonFill.ButtonColor = _viewer.FillColorRectangle;
                    break;
                case AnnotationType.Note:
                case AnnotationType.Freetext:
                    colorButtonFill.ButtonColor = _viewer.FillColorNote;
                    break;
                case AnnotationType.Freehand:
                    break;
            }
        }

        /// <summary>
        /// Loads the note font controls from the viewer. The size is shown as text with a " pt"
        /// suffix, for example 12 becomes "12 pt", and each style button is pressed only when its
        /// flag is set in NoteFontStyle.
        /// </summary>
        private void AdjustFontSettings()
        {
            colorButtonFont.ButtonColor = _viewer.FontColorNote;
            cmbNoteFontSize.Text = _viewer.NoteFontSize.ToString() + " pt";
            cmbNoteFontName.Text = _viewer.NoteFontName;
            btnBold.Pressed = ((_viewer.NoteFontStyle & FontStyle.Bold) == FontStyle.Bold);
            btnStrickOut.Pressed = ((_viewer.NoteFontStyle & FontStyle.Strikeout) == FontStyle.Strikeout);
            btnUnderline.Pressed = ((_viewer.NoteFontStyle & FontStyle.Underline) == FontStyle.Underline);
            btnItalic.Pressed = ((_viewer.NoteFontStyle & FontStyle.Italic) == FontStyle.Italic);
        }

        private void AdjustFillColorBlackening()
        {
            colorButtonBlackening.ButtonColor = _viewer.FillColorBlackening;
        }

        /// <summary>
        /// Presses the thickness button matching the current type's line thickness. Only the values
        /// 0, 1, 2, 4 and 6 have buttons; any other value, such as 3, leaves all five released.
        /// </summary>
        private void AdjustLineThicknessButtonsState()
        {
            switch (_viewer.AnnotationTypeId)
            {
                case AnnotationType.Hyperlink:
                    toggleButtonNoLine.Pressed = (_viewer.LineThicknessLink == 0);
                    toggleButtonLineSmall.Pressed = (_viewer.LineThicknessLink == 1);
                    toggleButtonLineNormal.Pressed = (_viewer.LineThicknessLink == 2);
                    toggleButtonLineBig.Pressed = (_viewer.LineThicknessLink == 4);
                    toggleButtonLineBiggest.Pressed = (_viewer.LineThicknessLink == 6);
                    break;
                case AnnotationType.Line:
                    toggleButtonNoLine.Pressed = (_viewer.LineThickness == 0);
                    toggleButtonLineSmall.Pressed = (_viewer.LineThickness == 1);
                    toggleButtonLineNormal.Pressed = (_viewer.LineThickness == 2);
                    toggleButtonLineBig.Pressed = (_viewer.LineThickness == 4);
                    toggleButtonLineBiggest.Pressed = (_viewer.LineThickness == 6);
                    break;
                case AnnotationType.Ellipse:
                    toggleButtonNoLine.Pressed = (_viewer.LineThicknessEllipse == 0);
                    toggleButtonLineSmall.Pressed = (_viewer.LineThicknessEllipse == 1);
                    toggleButtonLineNormal.Pressed = (_viewer.LineThicknessEllipse == 2);
                    toggleButtonLineBig.Pressed = (_viewer.LineThicknessEllipse == 4);
                    toggleButtonLineBiggest.Pressed = (_viewer.LineThicknessEllipse == 6);
                    break;
                case AnnotationType.Rectangle:
                    toggleButtonNoLine.Pressed = (_viewer.LineThicknessRectangle == 0);
                    toggleButtonLineSmall.Pressed = (_viewer.LineThicknessRectangle == 1);
                    toggleButtonLineNormal.Pressed = (_viewer.LineThicknessRectangle == 2);
                    toggleButtonLineBig.Pressed = (_viewer.LineThicknessRectangle == 4);
                    toggleButtonLineBiggest.Pressed = (_viewer.LineThicknessRectangle == 6);
                    break;
                case AnnotationType.Freehand:
                    toggleButtonNoLine.Pressed = (_viewer.LineThicknessFreehand == 0);
                    toggleButtonLineSmall.Pressed = (_viewer.LineThicknessFreehand == 1);
                    toggleButtonLineNormal.Pressed = (_viewer.LineThicknessFreehand == 2);
                    toggleButtonLineBig.Pressed = (_viewer.LineThicknessFreehand == 4);
                    toggleButtonLineBiggest.Pressed = (_viewer.LineThicknessFreehand == 6);
                    break;
                // Freetext, FreetextCallout and Blackening, like every type without a case, leave
                // the thickness buttons untouched.
                case AnnotationType.Freetext:
                case AnnotationType.FreetextCallout:
                case AnnotationType.Blackening:
                    break;
            }
        }

        /// <summary>
        /// Reflects the mouse mode in the three mode buttons; a mode other than None, Zoom or Hand
        /// leaves all three released.
        /// </summary>
        private void viewer_OnViewerModeChanged(object sender, System.EventArgs e)
        {
            ViewerEventArgs ev = e as ViewerEventArgs;
            if (ev == null)
                return;
            ViewerMode newViewerMode = (ViewerMode)ev.PropertyValue;

            toggleButtonMouseCommandMode.Pressed = (newViewerMode == ViewerMode.None);
            toggleButtonZoomSelect.Pressed = (newViewerMode == ViewerMode.Zoom);
            toggleButtonMousePanMode.Pressed = (newViewerMode == ViewerMode.Hand);
        }

        /// <summary>
        /// PropertyValue is a semicolon-separated string. "3;10" shows as page "3" of "10", and
        /// "3;4;10" (two pages on screen) shows as "3-4" of "10".
        /// </summary>
        private void _viewer_OnPageViewed(object sender, ViewerEventArgs e)
        {
            string propval = (string)e.PropertyValue;
            string[] split = propval.Split(';');
            string p = "";
            string o = "";
            // Any other number of parts leaves p and o empty, so m_PageInfo reads "/".
            if (split.Length == 2)
            {
                p = split[0];
                o = split[1];
            }
            else
                if (split.Length == 3)
                {
                    p = split[0] + "-" + split[1];
                    o = split[2];
                }

            if (m_PageInfo != null)
                m_PageInfo.Text = p + "/" + o;
            // The page shows in m_PageInfo and also in the editable box textPageInfo, with the
            // total in lblPageInfo; each target is set only if it exists.
            if (lblPageInfo != null && textPageInfo != null)
            {
                lblPageInfo.Text = "/  " + o;
                textPageInfo.Text = p;
            }
			 
        }

        /// <summary>
        /// Drives the rendering progress bar: Hide and Show toggle the bar and its pane, and Step
        /// sets the bar and the page text.
        /// </summary>
        private void SetProgressValue(ProgressCommand cmd, int pagenr, int pagecount)
        {
            if (this.InvokeRequired == true )
            {
                SetProgressValueDelegate d = new SetProgressValueDelegate(this.SetProgressValue);
                this.Invoke(d, new object[] { cmd, pagenr, pagecount });
                return;
            }
            try
            {
                switch (cmd)
                {
                    case ProgressCommand.Hide:
                        m_ProgressBar.Visible = false;
                        statusBarPanePageRendering.Visible = false;
                        break;
                    case ProgressCommand.Show:
                        m_ProgressBar.Visible = true;
                        statusBarPanePageRendering.Visible = true;
                        break;
                    case ProgressCommand.Step:
                        m_ProgressBar.Minimum = 0;
                        // With an unknown page count the bar runs from 0 to 1 and its value
                        // alternates through flipflop, so every step moves it back and forth. With
                        // 10 pages and page 3 it is set to 3 of 10.
                        m_ProgressBar.Maximum = pagecount==0?1:pagecount;
                        m_ProgressBar.Value = pagecount==0?flipflop:pagenr;
                        // flipflop toggles on every step, whether or not the page count is known.
                        flipflop = (flipflop > 0 ? 0 : 1);
                        // The page text is "3/10" with a known count, "3" with only a page number,
                        // and all three page fields are emptied when both are 0.
                        if (pagecount != 0)
                            m_PageInfo.Text = pagenr.ToString() + "/" + pagecount.ToString();
                        else
                            if (pagenr != 0)
                            m_PageInfo.Text = pagenr.ToString();
                        else
                        {
                            m_PageInfo.Text = "";
                            lblPageInfo.Text = "";
                            textPageInfo.Text = "";
                        }
                        break;
                }
            }
            catch (Exception err)
            {
                // Any exception while updating the controls is logged and not rethrown to the
                // caller.
                Logger.GetNativeLogger().Error("SetProgressValue", err);
            }
        }

        /// <summary>
        /// Sets the status bar text on the UI thread; with no m_Status control the text is dropped.
        /// </summary>
        private void SetLabelStatusText(string p_text)
        {
            if (this.InvokeRequired == true)
            {
                SetLabelStatusTextDelegate d = new SetLabelStatusTextDelegate(this.SetLabelStatusText);
                this.Invoke(d, new object[] { p_text });
                return;
            }
            if (m_Status != null)
                m_Status.Text = p_text;
        }

        /// <summary>
        /// The combo box and button helpers below do not touch the controls themselves. They send a
        /// request to viewerFrameHelperHandler and read any reply from ReturnValue. With no viewerFrameHelperHandler or a missing reply they
        /// fall back to 0, false or "".
        /// </summary>
        private int SetComboBoxAddString(System.ComponentModel.Component p_cmb, string p_text)
        {
            if (viewerFrameHelperHandler == null || p_cmb == null)
                return 0;
            ViewerFrameHelperEventArgs viHelpEventArgs = new ViewerFrameHelperEventArgs(ViewerFrameHelperEventType.ComboBoxAddString, p_cmb, p_text);
            viewerFrameHelperHandler.Invoke(this, viHelpEventArgs);
            if (viHelpEventArgs.ReturnValue == null)
                return 0;
            // ReturnValue is unboxed as int, so the handler must reply with an int.
            return (int)viHelpEventArgs.ReturnValue;
        }

        /// <summary>
        /// Asks the handler to select an entry by index; SetNewZoomFactor and the zoom event pass
        /// -1 to clear the selection.
        /// </summary>
        private void SetComboBoxSelectedIndex(System.ComponentModel.Component p_cmb, int p_index)
        {
            if (viewerFrameHelperHandler == null || p_cmb == null)
                return;
            ViewerFrameHelperEventArgs viHelpEventArgs = new ViewerFrameHelperEventArgs(ViewerFrameHelperEventType.SetComboBoxSelectedIndex, p_cmb, p_index);
            viewerFrameHelperHandler.Invoke(this, viHelpEventArgs);
        }

        private void SetComboBoxText(System.ComponentModel.Component p_cmb, string p_text)
        {
            if (viewerFrameHelperHandler == null || p_cmb == null)
                return;
            ViewerFrameHelperEventArgs viHelpEventArgs = new ViewerFrameHelperEventArgs(ViewerFrameHelperEventType.SetComboBoxText, p_cmb, p_text);
            viewerFrameHelperHandler.Invoke(this, viHelpEventArgs);
        }

        /// <summary>
        /// The pressed state comes from the handler's bool reply; no reply counts as not pressed.
        /// </summary>
        private bool IsToggleButtonPressed(System.ComponentModel.Component p_btn)
        {
            if (viewerFrameHelperHandler == null || p_btn == null)
                return false;
            ViewerFrameHelperEventArgs viHelpEventArgs = new ViewerFrameHelperEventArgs(ViewerFrameHelperEventType.IsToggleButtonPressed, p_btn, null);
            viewerFrameHelperHandler.Invoke(this, viHelpEventArgs);
            if (viHelpEventArgs.ReturnValue == null)
                return false;

            return (bool)viHelpEventArgs.ReturnValue;
        }

        /// <summary>
        /// Reads the combo box text through the handler; a null reply becomes an empty string.
        /// </summary>
        private string GetComboText(System.ComponentModel.Component p_cmb)
        {
            if (viewerFrameHelperHandler == null || p_cmb == null)
                return "";
            ViewerFrameHelperEventArgs viHelpEventArgs = new ViewerFrameHelperEventArgs(ViewerFrameHelperEventType.GetComboBoxText, p_cmb, null);
            viewerFrameHelperHandler.Invoke(this, viHelpEventArgs);
            if (viHelpEventArgs.ReturnValue == null)
                return "";
            return (string)viHelpEventArgs.ReturnValue;
        }


        /// <summary>
        /// Selects the preset entry whose resource label matches p_str, ignoring case. A string
        /// that matches none of the three labels leaves the selection unchanged.
        /// </summary>
        private void SelectcmbZoomFactor(string p_str)
        {
            if (string.Compare(p_str, Alvavex.EvteVia.Properties.Resources.PageWidth, true) == 0)
                SetComboBoxSelectedIndex(cmbZoomFactor, fitWidthIndex);
            else
                if (string.Compare(p_str, Alvavex.EvteVia.Properties.Resources.CompletePage, true) == 0)
                SetComboBoxSelectedIndex(cmbZoomFactor, singlePageIndex);
            else
                    if (string.Compare(p_str, Alvavex.EvteVia.Properties.Resources.DualPage, true) == 0)
                SetComboBoxSelectedIndex(cmbZoomFactor, dualPageIndex);

        }

        /// <summary>
        /// Applies whatever is in the zoom combo box: one of the three preset labels or a
        /// percentage.
        /// </summary>
        private void SetNewZoomFactor()
        {
            try
            {
                string str = this.GetComboText(cmbZoomFactor);
                // "%" is stripped before the preset labels are compared as well.
                str = str.Replace("%", "");
                if (string.Compare(str, Alvavex.EvteVia.Properties.Resources.PageWidth, true) == 0)
                {
                    _viewer.PageScaleMode = PageScaleMode.FitWidth;
                    SelectcmbZoomFactor(Alvavex.EvteVia.Properties.Resources.PageWidth);
                }
                else
                    if (string.Compare(str, Alvavex.EvteVia.Properties.Resources.CompletePage, true) == 0)
                {
                    // Complete page turns the two opposed-page modes into their single-page forms
                    // and then fits the page; DualPage below does the reverse.
                    if (_viewer.PageViewMode == PageViewMode.OpposedPages)
                        _viewer.PageViewMode = PageViewMode.SinglePage;
                    else
                        if (_viewer.PageViewMode == PageViewMode.OpposedPagesScrolling)
                        _viewer.PageViewMode = PageViewMode.SinglePageScrolling;
                    _viewer.SetBestFit();
                    SelectcmbZoomFactor(Alvavex.EvteVia.Properties.Resources.CompletePage);
                }
                else
                        if (string.Compare(str, Alvavex.EvteVia.Properties.Resources.DualPage, true) == 0)
                {
                    if (_viewer.PageViewMode == PageViewMode.SinglePage)
                        _viewer.PageViewMode = PageViewMode.OpposedPages;
                    else
                        if (_viewer.PageViewMode == PageViewMode.SinglePageScrolling)
                        _viewer.PageViewMode = PageViewMode.OpposedPagesScrolling;
                    _viewer.SetBestFit();
                    SelectcmbZoomFactor(Alvavex.EvteVia.Properties.Resources.DualPage);
                }
                else
                {
                    // Numbers are parsed with the current culture and divided by 100, so "150%"
                    // becomes 1.5. Zero or negative values are ignored, and unparsable text throws
                    // and is logged by the catch below.
                    float newZoom = Convert.ToSingle(str) / 100;
                    if (newZoom > 0)
                       _viewer.ZoomFactor = newZoom;
                }
            }
            catch (Exception ex)
            {
                Logger.GetGUILogger().Error("ViewerFrameHelper.SetNewZoomFactor", ex);
            }
            return;
        }

		#endregion

		/// <summary>
		/// IAnnotation and IViewer both hand out the same _viewer object, seen through two
		/// interfaces.
		/// </summary>
		public IAnnotation IAnnotation
        {
            get { return _viewer; }
        }

        internal bool BringToFrontOnOpen { get { return _bringToFrontOnOpen; } set { _bringToFrontOnOpen = value; } }

        public IViewer IViewer
        {
            get { return _viewer; }
        }

        /// <summary>
        /// Handles keys typed into the page number box. Backspace (8) is let through unchanged.
        /// </summary>
        private void textPageInfo_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == 8)
                return;
            // Enter jumps to the typed page. An empty box shows the error and stops; a page
            // outside 1..PageCount shows the error and is clamped, so "25" in a 10-page document
            // goes to page 10.
            if (e.KeyChar == (char)13)
            {
                if (textPageInfo.Text.Length == 0)
                {
                    _viewer.ShowMessageBoxError(MessageBoxId.GotoPageError, String.Format(Alvavex.EvteVia.Properties.Resources.GotoPageError, textPageInfo.Text));
                    return;
                }
                int newpage = Convert.ToInt32(textPageInfo.Text);
                if (newpage > _viewer.PageCount)
                {
                    _viewer.ShowMessageBoxError(MessageBoxId.GotoPageError, String.Format(Alvavex.EvteVia.Properties.Resources.GotoPageError, textPageInfo.Text));
                    newpage = _viewer.PageCount;
                }
                if (newpage < 1)
                {
                    _viewer.ShowMessageBoxError(MessageBoxId.GotoPageError, String.Format(Alvavex.EvteVia.Properties.Resources.GotoPageError, textPageInfo.Text));
                    newpage = 1;
                }
                _viewer.GotoPage(newpage);
            }
            // Every non-digit, including Enter, is marked handled so it is not inserted into the
            // box.
            if (e.KeyChar < '0' || e.KeyChar > '9')
            {
                e.Handled = true;
            }
        }

        private void buttonDocIdent_Click(object sender, EventArgs e)
        {
            _viewer.AnnotationTypeId = AnnotationType.DocIdent;
        }

        /// <summary>
        /// Opens the stamp editor modally with the viewer's stamp list and current stamp, owned by
        /// the viewer.
        /// </summary>
        private void buttonStampEditor_Click(object sender, EventArgs e)
        {
            Alvavex.EvteVia.Dialogs.StampEditor dlg = new StampEditor(IViewer.Stamps,IViewer.CurrentStamp);
            dlg.ShowDialog(_viewer);
        }

        /// <summary>
        /// Each change of Pressed flips the Bold flag with XOR (Bold|Italic becomes Italic), so the
        /// style stays right only while button and flag change together. While
        /// _ignoreAnnoConfigChanges is true the style is not touched.
        /// </summary>
        private void btnBold_PressedChanged(object sender, EventArgs e)
        {
            if (_ignoreAnnoConfigChanges == false)
            {
                _viewer.NoteFontStyle ^= System.Drawing.FontStyle.Bold;
                _viewer.ApplyAnnotationDefaultsToSelectedAnnotations();
            }
        }

        private void btnItalic_PressedChanged(object sender, EventArgs e)
        {
            if (_ignoreAnnoConfigChanges == false)
            {
                _viewer.NoteFontStyle ^= System.Drawing.FontStyle.Italic;
                _viewer.ApplyAnnotationDefaultsToSelectedAnnotations();
            }
        }

        private void btnUnderline_PressedChanged(object sender, EventArgs e)
        {
            if (_ignoreAnnoConfigChanges == false)
            {
                _viewer.NoteFontStyle ^= System.Drawing.FontStyle.Underline;
                _viewer.ApplyAnnotationDefaultsToSelectedAnnotations();
            }
        }

        private void btnStrickOut_PressedChanged(object sender, EventArgs e)
        {
            if (_ignoreAnnoConfigChanges == false)
            {
                _viewer.NoteFontStyle ^= System.Drawing.FontStyle.Strikeout;
                _viewer.ApplyAnnotationDefaultsToSelectedAnnotations();
            }
        }

        /// <summary>
        /// Sets the line beginning from the menu button that raised the click. LineBeginningType is
        /// set to None first, so a sender matching none of the buttons returns with the beginning
        /// left at None.
        /// </summary>
        private void ddLineBegining_Click(object sender, EventArgs e)
        {
            LineEndingType eLine = LineEndingType.None;
            _viewer.LineBeginningType = eLine;

            if (sender == btnLNone)
                eLine = LineEndingType.None;
            else
                if (sender == btnLSquare)
                eLine = LineEndingType.Square;
            else
                    if (sender == btnLCircle)
                eLine = LineEndingType.Circle;
            else
                        if (sender == btnLDiamond)
                eLine = LineEndingType.Diamond;
            else

                            if (sender == btnLOpenArrow)
                eLine = LineEndingType.OpenArrow;
            else
                                if (sender == btnLClosedArrow)
                eLine = LineEndingType.ClosedArrow;
            else
                                    if (sender == btnLButt)
                eLine = LineEndingType.Butt;
            else
                                        if (sender == btnLROpenArrow)
                eLine = LineEndingType.ROpenArrow;
            else
                                            if (sender == btnLRClosedArrow)
                eLine = LineEndingType.RClosedArrow;
            else
                return;

            // The new beginning is applied to the selected annotations and stored in the settings.
            // The drop-down icon and the fill colour button are then refreshed, because both
            // depend on the new type.
            _viewer.LineBeginningType = eLine;
            _viewer.ApplyAnnotationDefaultsToSelectedAnnotations();
            Properties.Settings.Default.LineBeginningType = _viewer.LineBeginningType;
            AdjustLineTypes();
            AdjustLineFillColor();
        }


        private void AdjustColorButtonMarkerSelection()
        {
            // Get the index of the button which is selected
            int btnMarkerSelect = Properties.Settings.Default.MarkerColorSel;

            // Press the button corresponding to the index
            colorButtonFillMarker1.Pressed = (btnMarkerSelect == 0);
            // Any stored index other than 0, 1 or 2 leaves all three marker buttons released.
            colorButtonFillMarker2.Pressed = (btnMarkerSelect == 1);
            colorButtonFillMarker3.Pressed = (btnMarkerSelect == 2);
        }

        /// <summary>
        /// Copies the icon of the chosen line-end button onto each drop-down: the btnL buttons for
        /// the beginning and the btnR buttons for the ending. A type without a case leaves the old
        /// icon.
        /// </summary>
        private void AdjustLineTypes()
        {
            switch (_viewer.LineBeginningType)
            {
                case LineEndingType.Butt:
                    ddLineBegining.DefaultSmallImage = btnLButt.DefaultSmallImage;
                    break;
                case LineEndingType.Circle:
                    ddLineBegining.DefaultSmallImage = btnLCircle.DefaultSmallImage;
                    break;
                case LineEndingType.ClosedArrow:
                    ddLineBegining.DefaultSmallImage = btnLClosedArrow.DefaultSmallImage;
                    break;
                case LineEndingType.OpenArrow:
                    ddLineBegining.DefaultSmallImage = btnLOpenArrow.DefaultSmallImage;
                    break;
                case LineEndingType.Diamond:
                    ddLineBegining.DefaultSmallImage = btnLDiamond.DefaultSmallImage;
                    break;
                case LineEndingType.None:
                    ddLineBegining.DefaultSmallImage = btnLNone.DefaultSmallImage;
                    break;
                case LineEndingType.RClosedArrow:
                    ddLineBegining.DefaultSmallImage = btnLRClosedArrow.DefaultSmallImage;
                    break;
                case LineEndingType.ROpenArrow:
                    ddLineBegining.DefaultSmallImage = btnLROpenArrow.DefaultSmallImage;
                    break;
                case LineEndingType.Square:
                    ddLineBegining.DefaultSmallImage = btnLSquare.DefaultSmallImage;
                    break;
            }
            // The ending uses the same mapping as the beginning, but takes its icons from the btnR
            // buttons.
            switch (_viewer.LineEndingType)
            {
                case LineEndingType.Butt:
                    ddLineEnding.DefaultSmallImage = btnRButt.DefaultSmallImage;
                    break;
                case LineEndingType.Circle:
                    ddLineEnding.DefaultSmallImage = btnRCircle.DefaultSmallImage;
                    break;
                case LineEndingType.ClosedArrow:
                    ddLineEnding.DefaultSmallImage = btnRClosedArrow.DefaultSmallImage;
                    break;
                case LineEndingType.OpenArrow:
                    ddLineEnding.DefaultSmallImage = btnROpenArrow.DefaultSmallImage;
                    break;
                case LineEndingType.Diamond:
                    ddLineEnding.DefaultSmallImage = btnRDiamond.DefaultSmallImage;
                    break;
                case LineEndingType.None:
                    ddLineEnding.DefaultSmallImage = btnRNone.DefaultSmallImage;
                    break;
                case LineEndingType.RClosedArrow:
                    ddLineEnding.DefaultSmallImage = btnRRClosedArrow.DefaultSmallImage;
                    break;
                case LineEndingType.ROpenArrow:
                    ddLineEnding.DefaultSmallImage = btnRROpenArrow.DefaultSmallImage;
                    break;
                case LineEndingType.Square:
                    ddLineEnding.DefaultSmallImage = btnRSquare.DefaultSmallImage;
                    break;
            }

        }

    }
}
