using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Alvavex.EvteVia.Annotation;
using Alvavex.EvteVia.Properties;
using Elegant.Ui;
using Button = Elegant.Ui.Button;
using ComboBox = Elegant.Ui.ComboBox;
using Control = System.Windows.Forms.Control;

namespace Alvavex.EvteVia
{
    /// <summary>
    /// Class that holds all not Viewer specical source code
    /// </summary>
    public partial class ViewerFrame : Form
    {
        /// <summary>
        /// Event handler of class ViewerFrameHelper
        /// </summary>
        /// <param name="sender">Class that sent an event</param>
        /// <param name="e">Event arguments</param>
        private void viewerFrameHelper_OnViewerFrameHelper(object sender, EventArgs e)
        {
            // The event carries its request in EventType and Item, and Get* requests hand their
            // answer back through ReturnValue, so the sender must read ReturnValue after raising
            // the event. A cast is used, not "as", so an argument of another type throws here
            // instead of being caught by the null check below.
            var args = (ViewerFrameHelperEventArgs) e;
            if (args == null)
            {
                return;
            }
            if (args.EventType == ViewerFrameHelperEventType.SetToggleButtonPressed)
            {
                // Item is checked against the expected control type before casting, so a request
                // that names the wrong kind of control is ignored and ReturnValue stays unchanged.
                if (args.Item != null && args.Item is ToggleButton)
                {
                    ((ToggleButton) args.Item).Pressed = (bool) args.Value;
                }
            }
            else if (args.EventType == ViewerFrameHelperEventType.ComboBoxAddString)
            {
                if (args.Item != null && args.Item is ComboBox)
                {
                    ((ComboBox) args.Item).Items.Add((string) args.Value);
                    // The index of the new entry is returned so that the sender can select it
                    // later by index through SetComboBoxSelectedIndex.
                    args.ReturnValue = ((ComboBox) args.Item).Items.Count - 1;
                }
            }
            else if (args.EventType == ViewerFrameHelperEventType.SetComboBoxSelectedIndex)
            {
                if (args.Item != null && args.Item is ComboBox)
                {
                    var combobox = (ComboBox) args.Item;
                    // Setting SelectedIndex in code must not run SetNewZoomFactor, so the commit
                    // handler is taken off only for the zoom box while the index is set. Other
                    // combo boxes keep their handlers.
                    if (combobox == cmbZoomFactor)
                    {
                        cmbZoomFactor.SelectionChangeCommitted -= cmbZoomFactor_SelectionChangeCommitted;
                    }
                    // The cast throws if Value is not an int. For the zoom box the handler would
                    // then stay detached, because there is no finally block.
                    combobox.SelectedIndex = (int) args.Value;
                    if (combobox == cmbZoomFactor)
                    {
                        // The handler is added back only after the index is set. It must be added
                        // exactly once, or each commit would set the zoom more than once.
                        cmbZoomFactor.SelectionChangeCommitted += cmbZoomFactor_SelectionChangeCommitted;
                    }
                }
            }
            else if (args.EventType == ViewerFrameHelperEventType.SetComboBoxText)
            {
                if (args.Item != null && args.Item is ComboBox)
                {
                    ((ComboBox) args.Item).Text = (string) args.Value;
                }
            }
            else if (args.EventType == ViewerFrameHelperEventType.AddFileToLRUList)
            {
                AddFileToLRUList((string) args.Value);
            }
            else if (args.EventType == ViewerFrameHelperEventType.IsToggleButtonPressed)
            {
                if (args.Item != null && args.Item is ToggleButton)
                {
                    args.ReturnValue = ((ToggleButton) args.Item).Pressed;
                }
            }
            else if (args.EventType == ViewerFrameHelperEventType.GetComboBoxText)
            {
                if (args.Item != null && args.Item is ComboBox)
                {
                    args.ReturnValue = ((ComboBox) args.Item).Text;
                }
            }
            else if (args.EventType == ViewerFrameHelperEventType.SetAnnotationStampMenu)
            {
                // The stamp menu is always cleared, so a null Value leaves the menu empty.
                popupMenu3.Items.Clear();

                if (args.Value != null)
                {
                    // The cast throws if Value is a list of another element type. In that case the
                    // cleared menu stays empty.
                    var mystamps = ((List<Archive.IStampData>) args.Value);

                    if (mystamps != null)
                    {
                        Button b;
                        foreach (Archive.IStampData stamp in mystamps)
                        {
                            b = new Button();
                            // The stamp is kept in Tag so that stampbutton_Click can read it back.
                            // That handler casts it to Archive.StampData, so every stamp placed
                            // here must be that concrete type.
                            b.Tag = stamp;
                            b.Text = stamp.Name;
                            b.Click += stampbutton_Click;
                            popupMenu3.Items.Add(b);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Event handler to change StampId and AnnotationType to Stamp
        /// </summary>
        /// <param name="sender">Object that sent an event</param>
        /// <param name="e">Event arguments</param>
        private void stampbutton_Click(object sender, EventArgs e)
        {
            var button = (Button) sender;
            // StampID is set to the stamp name and CurrentStamp to the stamp itself, and both are
            // set before the cursor changes.
            _viewer.StampID = ((Archive.StampData) button.Tag).Name;
            _viewer.AnnoEngine.CurrentStamp = ((Archive.StampData) button.Tag);
            _viewer.SetAnnoCursor(AnnotationType.Stamp);
        }

        /// <summary>
        /// Event handler of class EvteViaCommand
        /// </summary>
        /// <param name="sender">Class that sent an event</param>
        /// <param name="e">Event arguments</param>
        private void GoToLastPage_Executed(object sender, CommandExecutedEventArgs e)
        {
            _viewer.GotoLastPage();
        }

        /// <summary>
        /// Event handler of class EvteViaCommand
        /// </summary>
        /// <param name="sender">Class that sent an event</param>
        /// <param name="e">Event arguments</param>
        private void GoToNextPage_Executed(object sender, CommandExecutedEventArgs e)
        {
            _viewer.GotoNextPage();
        }

        /// <summary>
        /// Event handler of class EvteViaCommand
        /// </summary>
        /// <param name="sender">Class that sent an event</param>
        /// <param name="e">Event arguments</param>
        private void GoToPrevPage_Executed(object sender, CommandExecutedEventArgs e)
        {
            _viewer.GotoPreviousPage();
        }

        /// <summary>
        /// Event handler of class EvteViaCommand
        /// </summary>
        /// <param name="sender">Class that sent an event</param>
        /// <param name="e">Event arguments</param>
        private void GoToFirstPage_Executed(object sender, CommandExecutedEventArgs e)
        {
            _viewer.GotoFirstPage();
        }


        /// <summary>
        /// Event handler of class EvteViaCommand
        /// </summary>
        /// <param name="sender">Class that sent an event</param>
        /// <param name="e">Event arguments</param>        
        private void GoToPage_Executed(object sender, CommandExecutedEventArgs e)
        {
            _viewer.GotoPageUI();
        }

        /// <summary>
        /// Event handler of user interface
        /// </summary>
        /// <param name="sender">Class that sent an event</param>
        /// <param name="e">Event arguments</param>        
        private void recentDocumentsControl_ItemClick(object sender, RecentDocumentsControlItemClickEventArgs e)
        {
            // A file in the recent list can be moved or deleted after it was added, so its
            // existence is checked before it is opened.
            string filename = ((RecentDocumentItem) e.Item).Filename;
            var file = new System.IO.FileInfo(filename);
            if (!file.Exists)
            {
                _viewer.ShowMessageBoxError(MessageBoxId.OpenError, Resources.Filename + filename + Resources.NotExist);
                // A missing file is dropped from the menu and from the saved list, but the
                // settings are not saved here. The removal is only stored the next time
                // Settings.Default.Save runs.
                RemoveFileFromMenu(filename);
            }
            else
            {
                _viewer.Open(((RecentDocumentItem) e.Item).Filename);
            }
        }

        /// <summary>
        /// open the EvteVia Info dialog
        /// </summary>
        public void ShowAboutBox()
        {
            var about = new AboutBox(_viewer.NativeDllsPath)
            {
                StartPosition = FormStartPosition.CenterParent, 
                ShowInTaskbar = false
            };
            about.ShowDialog();
        }

        /// <summary>
        /// Event handler of class EvteViaCommand
        /// </summary>
        /// <param name="sender">Class that sent an event</param>
        /// <param name="e">Event arguments</param>
        public void About_Executed(object sender, CommandExecutedEventArgs e)
        {
            ShowAboutBox();
        }

        /// <summary>
        /// Event handler of class EvteViaCommand
        /// </summary>
        /// <param name="tab">tab index for options menu</param>
        public void Options_Executed(int tab)
        {
            _viewer.ChangeSettingsUI(tab);
        }

        /// <summary>
        /// Event handler of class EvteViaCommand
        /// </summary>
        /// <param name="sender">Class that sent an event</param>
        /// <param name="e">Event arguments</param>
        private void Options_Executed(object sender, CommandExecutedEventArgs e)
        {
            Options_Executed(0);
        }

        /// <summary>
        /// Event handler of class EvteViaCommand
        /// </summary>
        /// <param name="sender">Class that sent an event</param>
        /// <param name="e">Event arguments</param>
        private void Exit_Executed(object sender, CommandExecutedEventArgs e)
        {
            try
            {
                // Settings are saved first, while _viewer still exists. SaveSettingsOnExit does
                // nothing once _viewer is null.
                SaveSettingsOnExit();

                // close all resources
                if (!_viewer.CloseOpenDocuments() || !_viewer.ReInit())
                {
                    return;
                }

                _viewer.Dispose();
                _viewer = null;
            }
            catch (Exception exp)
            {
                Logger.GetGUILogger().Error("ViewerFrame.Exit_Executed", exp);
            }

            // This is reached after a successful dispose and also after any exception, but not
            // after the early return above.
            Application.Exit();
        }

        /// <summary>
        /// Event handler of class EvteViaCommand
        /// </summary>
        /// <param name="sender">Class that sent an event</param>
        /// <param name="e">Event arguments</param>
        private void SaveFileAs_Executed(object sender, CommandExecutedEventArgs e)
        {
            _viewer.SaveUI(_viewer.CurrentDocument.Filename, _viewer.CurrentDocument.MimeType);
        }

        /// <summary>
        /// Event handler of class EvteViaCommand
        /// </summary>
        /// <param name="sender">Class that sent an event</param>
        /// <param name="e">Event arguments</param>
        private void SaveFile_Executed(object sender, CommandExecutedEventArgs e)
        {
            _viewer.Save();
        }

        /// <summary>
        /// Event handler of class EvteViaCommand
        /// </summary>
        /// <param name="sender">Class that sent an event</param>
        /// <param name="e">Event arguments</param>
        private void OpenFile_Executed(object sender, CommandExecutedEventArgs e)
        {
            // The filter list and FilterIndex are both counted from 1. _selectedFilterIndex
            // therefore points at one pair of label and pattern, so inserting or reordering
            // entries changes which filter is restored.
            var openFileDlg = new OpenFileDialog
            {
                FileName = "",
                Filter =
                    @"Pdf Format (*.pdf) |*.pdf" +
                    @"|Pdf Formular (*.xfdf) |*.xfdf" +
                    @"|Rich TextFormat (*.rtf) |*.rtf" +
                    @"|ASCII Text (*.txt) |*.txt" +
                    @"|Outlook (*.msg) |*.msg" +
                    @"|Windows Bitmap (*.bmp) |*.bmp" +
                    @"|Portable Network Graphics (*.png) |*.png" +
                    @"|Tag Image File Format (*.tif, *.tiff)|*.tif;*.tiff" +
                    @"|JPEG (*.JPEG, *.JPG, *.JFIF)|*.jpg;*.jpeg;*.jfif" +
                    @"|Graphics Interchange Format (*.gif) |*.gif" +
                    @"|Windows Enhanced Metafile (*.emf) |*.emf" +
                    @"|Windows Metafile (*.wmf) |*.wmf" +
                    @"|Excel Document (*.xlsx, *.xls*, *.xltx, *.xltm, *.ods, *.csv) " +
                    @"|*.xlsx;*.xls*;*.xps*;*.xltx;*.xltm;*.ods;*.csv" +
                    @"|Powerpoint Document (*.pptx, *.ppt) |*.pptx;*.ppt" +
                    @"|Word Document (*.doc, *.docx) |*.doc;*.docx" +
                    @"|XPS Document (*.xps, *.oxps) |*.xps;*.oxps" +
                    @"|Graphic Formats (*.tif, *.tiff, *.bmp, *.jpg, *jpeg, *.png, *.gif, *.emf, *.wmf)" +
                    @"|*.tif;*.tiff;*.bmp;*.jpg;*jpeg;*.png;*.gif;*.emf;*.wmf" +
                    @"|All Supported Formats  (*.pdf, *.rtf, *.docx, *.txt, *.msg, *.tif, *.tiff, *.bmp, *.jpg, " +
                    @"*jpeg, *.png, *.gif, *.emf, *.wmf, *.xps, *.oxps)" +
                    @"|*.pdf;*.rtf;*.txt;*.msg;*.tif;*.tiff;*.bmp;*.jpg;*jpeg;*.png;*.gif;*.emf;*.wmf;*.xps;*.oxps" +
                    @"|All Files (*.*) |*.*",
                FilterIndex = _selectedFilterIndex
            };

            if (openFileDlg.ShowDialog() == DialogResult.OK)
            {
                _viewer.Open(openFileDlg.FileName);
                // The filter index is kept only when the user confirms the dialog. It is stored in
                // the settings by SaveSettingsOnExit.
                _selectedFilterIndex = openFileDlg.FilterIndex;
            }

            // Dispose is not called if Open throws, because there is no using block.
            openFileDlg.Dispose();
        }


        /// <summary>
        /// Event handler of class EvteViaCommand
        /// </summary>
        /// <param name="sender">Class that sent an event</param>
        /// <param name="e">Event arguments</param>
        private void PrintFile_Executed(object sender, CommandExecutedEventArgs e)
        {
            _viewer.CurrentDocument.PrintUI(true, "");
        }

        /// <summary>
        /// Event handler of class EvteViaCommand
        /// </summary>
        /// <param name="sender">Class that sent an event</param>
        /// <param name="e">Event arguments</param>
        private void CloseDocument_Executed(object sender, CommandExecutedEventArgs e)
        {
            if (_viewer != null)
            {
                _viewer.ReInit();
            }
        }

        /// <summary>
        /// Adds the filename to the link list in the file menu
        /// </summary>
        /// <param name="fileName">name of the file</param>
        private void AddFileToLRUList(string fileName)
        {
            // An empty name is never added. viewer_OnNewFile passes one when no file is open.
            if (fileName.Length == 0)
            {
                return;
            }

            // A name already in the list is moved to the top instead of being added twice. The
            // comparison is an exact string match.
            if (Settings.Default.RecentlyOpenedFileList.IndexOf(fileName) >= 0)
            {
                Settings.Default.RecentlyOpenedFileList.RemoveAt(Settings.Default.RecentlyOpenedFileList.IndexOf(fileName));
            }

            Settings.Default.RecentlyOpenedFileList.Insert(0, fileName);
            // The menu is rebuilt before the list is trimmed, so that RemoveFileFromMenu can find
            // the last entry by its index in the menu.
            UpdateFileMenu();

            // The list holds at most 8 files. For example, opening a new ninth file puts it at
            // index 0 and removes the entry now at index 8.
            while (Settings.Default.RecentlyOpenedFileList.Count > 8)
            {
                // This assumes the menu and the list are in the same order and that the name is
                // found. If it is not found, nothing is removed and the loop never ends.
                RemoveFileFromMenu(Settings.Default.RecentlyOpenedFileList[Settings.Default.RecentlyOpenedFileList.Count - 1]);
            }

            try
            {
                // Errors during save are ignored, so a list that cannot be stored is kept only in
                // memory.
                Settings.Default.Save();
            }
            catch (Exception) {}
        }

        /// <summary>
        /// Refreshes the menu content
        /// </summary>
        private void UpdateFileMenu()
        {
            recentDocumentsControl.Items.Clear();
            for (int n = 0; n < Settings.Default.RecentlyOpenedFileList.Count; n++)
            {
                // The value 30 is passed as it stands to RecentDocumentItem.
                recentDocumentsControl.Items.Add(new RecentDocumentItem(Settings.Default.RecentlyOpenedFileList[n], 30));
            }
        }

        /// <summary>
        /// Removes a file from the file menu
        /// </summary>
        /// <param name="fileName">name of the file</param>
        private void RemoveFileFromMenu(string fileName)
        {
            for (int n = 0; n < recentDocumentsControl.Items.Count; n++)
            {
                // Index n in the menu is also removed from the settings list. This is correct only
                // while UpdateFileMenu has built the menu in list order.
                if (((RecentDocumentItem) recentDocumentsControl.Items[n]).Filename == fileName)
                {
                    recentDocumentsControl.Items.RemoveAt(n);
                    Settings.Default.RecentlyOpenedFileList.RemoveAt(n);
                    return;
                }
            }
        }

        /// <summary>
        /// Event handler of user interface
        /// </summary>
        /// <param name="sender">Class that sent an event</param>
        /// <param name="e">Event arguments</param>
        private void btnZoomIn_Click(object sender, EventArgs e)
        {
            _viewer.ZoomIn();
        }

        /// <summary>
        /// Event handler of user interface
        /// </summary>
        /// <param name="sender">Class that sent an event</param>
        /// <param name="e">Event arguments</param>
        private void btnZoomOut_Click(object sender, EventArgs e)
        {
            _viewer.ZoomOut();
        }

        /// <summary>
        /// Event handler of user interface
        /// </summary>
        /// <param name="sender">Class that sent an event</param>
        /// <param name="e">Event arguments</param>
        private void toggleButtonZoomSelect_Click(object sender, EventArgs e)
        {
            // The same button switches zoom mode off when it is already on.
            if (_viewer.ViewerMode == ViewerMode.Zoom)
            {
                _viewer.ViewerMode = ViewerMode.None;
                return;
            }

            _viewer.ViewerMode = ViewerMode.Zoom;
        }


        /// <summary>
        /// Event handler of user interface
        /// </summary>
        /// <param name="sender">Class that sent an event</param>
        /// <param name="lineThickness">Line thickness to apply</param>  
        private void toogleButtonLine_Click(object sender, int lineThickness)
        {
            switch (_viewer.AnnotationTypeId)
            {
                case AnnotationType.Line:
                    // Only a pressed button changes the thickness. A click that releases the
                    // button still applies the defaults and refreshes the button states below.
                    if (((ToggleButton)sender).Pressed)
                    {
                        _viewer.LineThickness = lineThickness;
                        Settings.Default.LineThickness = lineThickness;
                    }
                    break;
                case AnnotationType.Rectangle:
                    if (((ToggleButton)sender).Pressed)
                    {
                        _viewer.LineThicknessRectangle = lineThickness;
                        Settings.Default.LineThicknessRectangle = lineThickness;
                    }
                    break;
                case AnnotationType.Ellipse:
                    if (((ToggleButton)sender).Pressed)
                    {
                        _viewer.LineThicknessEllipse = lineThickness;
                        Settings.Default.LineThicknessEllipse = lineThickness;
                    }
                    break;
                case AnnotationType.Freehand:
                    if (((ToggleButton)sender).Pressed)
                    {
                        _viewer.LineThicknessFreehand = lineThickness;
                        Settings.Default.LineThicknessFreehand = lineThickness;
                    }
                    break;
                case AnnotationType.Hyperlink:
                    if (((ToggleButton)sender).Pressed)
                    {
                        _viewer.LineThicknessLink = lineThickness;
                        // The settings value for hyperlinks is unsigned, so the thickness is cast.
                        // All values passed in here are between 0 and 6.
                        Settings.Default.LineThicknessLink = (uint)lineThickness;
                    }
                    break;
	// These types have no line thickness to set. They still apply the defaults below.
	case AnnotationType.Freetext:
		break;
	case AnnotationType.FreetextCallout:
		break;
	case AnnotationType.Blackening:
		break;
}

            // change attributes of selected annotations
            _viewer.ApplyAnnotationDefaultsToSelectedAnnotations();
            // The buttons are refreshed afterwards so that only the button for the current
            // thickness stays pressed.
            AdjustLineThicknessButtonsState();
        }


        /// <summary>
        /// Event handler of user interface
        /// </summary>
        /// <param name="sender">Class that sent an event</param>
        /// <param name="e">Event arguments</param>  
        private void toggleButtonLineSmall_Click(object sender, EventArgs e)
        {
            // The thickness values are: no line 0, small 1, normal 2, big 4, biggest 6.
            toogleButtonLine_Click(sender, 1);
        }

        /// <summary>
        /// Event handler of user interface
        /// </summary>
        /// <param name="sender">Class that sent an event</param>
        /// <param name="e">Event arguments</param>
        private void toggleButtonNoLine_Click(object sender, EventArgs e)
        {
            toogleButtonLine_Click(sender, 0);
        }

        /// <summary>
        /// Event handler of user interface
        /// </summary>
        /// <param name="sender">Class that sent an event</param>
        /// <param name="e">Event arguments</param>
        private void toggleButtonLineNormal_Click(object sender, EventArgs e)
        {
            toogleButtonLine_Click(sender, 2);
        }


        /// <summary>
        /// Event handler of user interface
        /// </summary>
        /// <param name="sender">Class that sent an event</param>
        /// <param name="e">Event arguments</param>
        private void toggleButtonLineBig_Click(object sender, EventArgs e)
        {
            toogleButtonLine_Click(sender, 4);
        }

        /// <summary>
        /// Event handler of user interface
        /// </summary>
        /// <param name="sender">Class that sent an event</param>
        /// <param name="e">Event arguments</param>
        private void toggleButtonLineBiggest_Click(object sender, EventArgs e)
        {
            toogleButtonLine_Click(sender, 6);
        }

        /// <summary>
        /// Event handler of user interface
        /// </summary>
        /// <param name="sender">Class that sent an event</param>
        /// <param name="e">Event arguments</param>  
        private void cmbNoteFontName_SelectionChangeCommitted(object sender, EventArgs e)
        {
            // _ignoreAnnoConfigChanges stops changes made while the controls are being filled by
            // code from being written back to the viewer.
            if (!_ignoreAnnoConfigChanges)
            {
                string str = GetComboText(cmbNoteFontName);
                _viewer.NoteFontName = str;
                _viewer.ApplyAnnotationDefaultsToSelectedAnnotations();
            }
        }


        /// <summary>
        /// Event handler of user interface
        /// </summary>
        /// <param name="sender">Class that sent an event</param>
        /// <param name="e">Event arguments</param>  
        private void cmbNoteFontSize_SelectionChangeCommitted(object sender, EventArgs e)
        {
            if (!_ignoreAnnoConfigChanges)
            {
                string str2 = GetComboText(cmbNoteFontSize);
                // Entries are shown with a " pt" suffix, for example "12 pt" becomes 12. Text that
                // is not a number makes Convert.ToInt32 throw.
                str2 = str2.Replace(" pt", "");                               
                int fontSize = Convert.ToInt32(str2);
                _viewer.NoteFontSize = fontSize;
                _viewer.ApplyAnnotationDefaultsToSelectedAnnotations();
            }
        }

        /// <summary>
        /// Event handler of user interface
        /// </summary>
        /// <param name="sender">Class that sent an event</param>
        /// <param name="e">Event arguments</param>  
        private void cmbZoomFactor_SelectionChangeCommitted(object sender, EventArgs e)
        {            
            SetNewZoomFactor();
        }

        /// <summary>
        /// Event handler of user interface
        /// </summary>
        /// <param name="sender">Class that sent an event</param>
        /// <param name="e">Event arguments</param>  
        private void cmbZoomFactor_KeyDown(object sender, KeyEventArgs e)
        {
            // Key value 13 is Enter, so a typed zoom value is applied only when Enter is pressed.
            if (e.KeyValue == 13)
            {
                SetNewZoomFactor();
            }
        }


        /// <summary>
        /// Event handler of user interface
        /// </summary>
        /// <param name="sender">Class that sent an event</param>
        /// <param name="e">Event arguments</param>  
        private void toggleButtonMousePanMode_Click(object sender, EventArgs e)
        {
            _viewer.ViewerMode = ViewerMode.Hand;
        }

        /// <summary>
        /// Event handler of the form
        /// get the position and size of the main window from the user settings
        /// check, if position or size is not OK for the actual display
        /// if not use standard values
        /// </summary>
        /// <param name="sender">Form that sent an event</param>
        /// <param name="e">Event arguments</param> 
        private void ViewerFrame_Load(object sender, EventArgs e)
        {
            Rectangle bounds;
            bounds = Screen.PrimaryScreen.Bounds;
            // The saved bounds are kept only if they fit the primary screen. The margins of 10 and
            // 50 pixels keep the title bar reachable. For example, on a 1920 wide screen, a saved
            // X of 1911 or more resets the window to the working area.
            if (bounds.Width < Settings.Default.Size.Width ||
                bounds.Height < Settings.Default.Size.Height ||
                Settings.Default.Location.X > bounds.Width - 10 ||
                Settings.Default.Location.Y > bounds.Height - 50)
            {
                Settings.Default.Location = new Point(Screen.PrimaryScreen.WorkingArea.X, Screen.PrimaryScreen.WorkingArea.Y);
                Settings.Default.Size = new Size(Screen.PrimaryScreen.WorkingArea.Width,  Screen.PrimaryScreen.WorkingArea.Height);
            }

            // The saved WindowState is applied after the bounds, so that a maximized window still
            // returns to these bounds when restored.
            this.DesktopBounds = new Rectangle(Settings.Default.Location, Settings.Default.Size);
            this.WindowState = Settings.Default.WindowState;
        }

        /// <summary>
        /// Event handler of the form
        /// Save the position and size of the main window before exit in the user settings
        /// </summary>
        /// <param name="sender">Form that sent an event</param>
        /// <param name="e">Event arguments</param>         
        private void ViewerFrame_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                if (_viewer != null)
                {
                    // If a document refuses to close, for example because the user cancels a save
                    // prompt, closing the form is cancelled and nothing is saved.
                    if (!_viewer.CloseOpenDocuments())
                    {
                        e.Cancel = true;
                        return;
                    }

                    // Settings are saved only after the documents have closed, and before ReInit
                    // and Dispose, while the viewer values can still be read.
                    SaveSettingsOnExit();

                    if (_viewer.ReInit())
                    {
                        _viewer.Dispose();
                        _viewer = null;
                        e.Cancel = false;
                    }
                    else
                    {
                        e.Cancel = true;
                    }
                }
            }
            catch (Exception exp)
            {
                Logger.GetGUILogger().Error("ViewerFrameHelper.ViewerFrame_FormClosing", exp);
            }
        }

        /// <summary>
        /// Saves the window state and the viewer settings in the user settings
        /// </summary>
        private void SaveSettingsOnExit()
        {
            // When _viewer is null, nothing is stored, including the window state.
            if (_viewer != null)
            {
                _viewer.SaveSameInstance();
                Settings.Default.WindowState = this.WindowState;
                // Location and size are stored only in the normal state. This way, closing while
                // maximized or minimized keeps the last normal bounds.
                if (this.WindowState == FormWindowState.Normal)
                {
                    Settings.Default.Location = DesktopBounds.Location;
                    Settings.Default.Size = DesktopBounds.Size;
                }

                Settings.Default.ThumbListVisible = _viewer.NavBarMode == NavBarMode.Thumbnails;
                Settings.Default.TextQuality = _viewer.TextQuality;
                Settings.Default.ImageQuality = _viewer.ImageQuality;
                Settings.Default.CenterMode = _viewer.CenterMode;
                Settings.Default.ThumbnailScale = _viewer.ThumbnailScale;
                Settings.Default.NoteTransparent = _viewer.NoteTransparent;
                Settings.Default.AnnotationSaveType = _viewer.AnnotationSaveType;
                Settings.Default.PageScaleMode = _viewer.PageScaleMode;
                Settings.Default.FieldHighlightColor = _viewer.FieldHighlightColor;
                Settings.Default.PageViewMode = _viewer.PageViewMode;
                Settings.Default.SelectedFilterIndex = _selectedFilterIndex;
                Settings.Default.SelectedAnnotation = _lastSelectedAnnoTypeOnAnnotationsTab;
                Settings.Default.ConvertEmbedFonts = _viewer.PdfConvertEmbedFonts;
                Settings.Default.ConvertPDFVersion = _viewer.PdfConvertPDFVersion;
                Settings.Default.ConvertSaveOver = _viewer.PdfConvertSaveOver;
                Settings.Default.ConvertSaveOverVisible = _viewer.PdfConvertSaveOverVisible;
                Settings.Default.ConvertPDFPasswordOpenActive = _viewer.PdfConvertUserPasswordActive;
                Settings.Default.ConvertPDFPasswordSettingsActive = _viewer.PdfConvertOwnerPasswordActive;
                Settings.Default.ConvertPDFPasswordOpen = _viewer.PdfConvertUserPassword;
                Settings.Default.ConvertPDFPasswordSettings = _viewer.PdfConvertOwnerPassword;
                Settings.Default.ConvertPDFPasswordShow = _viewer.PdfConvertPasswordsShow;
                Settings.Default.ConvertPDFAllowPrinting = _viewer.PdfConvertAllowPrinting;
                Settings.Default.ConvertPDFAllowDocumentChanges = _viewer.PdfConvertAllowAssembling;
                Settings.Default.ConvertPDFAllowAddComments = _viewer.PdfConvertAllowNotes;
                Settings.Default.ConvertPDFAllowCopyContents = _viewer.PdfConvertAllowClipboard;
                Settings.Default.ConvertPDFAllowReciting = _viewer.PdfConvertAllowExtract;
                Settings.Default.ConvertPDFAllowSigning = _viewer.PdfConvertAllowForms;
                Settings.Default.ConvertPDFAllowPageModification = _viewer.PdfConvertAllowModifying;

                Settings.Default.OcrFirstCheck = _viewer.OcrFirstCheck;
                Settings.Default.OcrInstalled = _viewer.OcrInstalled;
                Settings.Default.OcrEnabled = _viewer.OcrEnabled;
                Settings.Default.MulticoreUsage = _viewer.MulticoreUsage;
                Settings.Default.OcrLanguage = _viewer.OcrLanguage;

                Settings.Default.AnnotationSaveType = _viewer.AnnotationSaveType;
                Settings.Default.ThemeType = _viewer.CurrentTheme;

                Settings.Default.StartPageMode = _viewer.PageScaleModeStart;
                Settings.Default.FixedStartZoom = _viewer.ZoomFactorStart;

                try
                {
                    Settings.Default.Save();
                }
                catch (Exception) {}
            }
        }

        /// <summary>
        /// ViewerForm key evant handling: only used, if no form is showing above
        /// Key bindings
        /// </summary>
        /// <param name="sender">Form that sent an event</param>
        /// <param name="e">Event arguments</param> 
        private void ViewerFrame_KeyDown(object sender, KeyEventArgs e)
        {
            // While the viewer suppresses scroll keys, the Ctrl shortcuts are ignored. Space is
            // handled either way.
            if (!_viewer.SupressScrollKeys())
            {
                // Key: CTRL + O
                if ((e.KeyCode == Keys.O) && (Control.ModifierKeys == Keys.Control))
                {
                    ApplicationCommands.OpenFile.Execute();
                }

                // Key: CTRL + S
                if ((e.KeyCode == Keys.S) && (Control.ModifierKeys == Keys.Control))
                {
                    // Each shortcut checks that its menu item is enabled, so it cannot run a
                    // command that the ribbon has disabled.
                    if (menuSaveFile.Enabled)
                    {
                        ApplicationCommands.SaveFile.Execute();
                    }
                }

                // Key: CTRL + SH + S
                if ((e.KeyCode == Keys.S) && (Control.ModifierKeys == (Keys.Shift | Keys.Control)))
                {
                    if (menuSaveFileAs.Enabled)
                    {
                        ApplicationCommands.SaveFileAs.Execute();
                    }
                }

                // Key: CTRL + P
                if ((e.KeyCode == Keys.P) && (Control.ModifierKeys == Keys.Control))
                {
                    if (menuPrint.Enabled)
                    {
                        ApplicationCommands.PrintFile.Execute();
                    }
                }

                // Key: CTRL + W
                if ((e.KeyCode == Keys.W) && (Control.ModifierKeys == Keys.Control) &&
                    menuClose.Enabled)
                {
                    ApplicationCommands.CloseDocument.Execute();
                    // the closed document's page canvases must not get the key after it
                    e.Handled = true;
                }
            }

            // Key: Space
            if (e.KeyCode == Keys.Space)
            {
                _viewer.DoFieldClick();
            }
        }

        public bool EnableStampEditor { set { enableStampEditor = value; } }

        private void _viewer_HelpRequested(object sender, HelpEventArgs hlpevent)
        {

        }

        private void ribbonGroupLeftPanel_DialogLauncherButtonClick(object sender, EventArgs e)
        {
            var options = new Dialogs.LeftPanelOptions(_viewer);
            // The thumbnails are resized only when the dialog is confirmed and the scale has
            // actually changed.
            if ((options.ShowDialog() == DialogResult.OK) && options.ThumnailScaleChanged())
            {
                ResizeThumbnails(options.ThumbnailMode, _viewer.ThumbnailScale);
            }
            options.Dispose();
        }

        private void ViewerFrame_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Closing the main form ends the application, even when the form was closed some other
            // way than Exit_Executed.
            Application.Exit();
        }

        public IDocument CurrentDocument { get { return _viewer.CurrentDocument; } }

        private void AdhocSign_Executed(object sender, CommandExecutedEventArgs e)
        {
            _viewer.AnnotationTypeId = AnnotationType.AdhocSign;
        }

        /// <summary>
        /// Sets the annotation type of the viewer according to the selected ribbon tab
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ApplicationRibbon_CurrentTabPageChanged(object sender, EventArgs e)
        {
            if (ApplicationRibbon.CurrentTabPage == ribbonTabPageAnnotation)
            {
                // On the first visit, or when None was saved, the annotations tab starts with
                // Note.
                if (_lastSelectedAnnoTypeOnAnnotationsTab == AnnotationType.None)
                {
                    _lastSelectedAnnoTypeOnAnnotationsTab = AnnotationType.Note;
                }
                _viewer.AnnotationTypeId = _lastSelectedAnnoTypeOnAnnotationsTab;
                // The two note buttons act as a pair, so exactly one of them is pressed to match
                // the type.
                if (_viewer.AnnotationTypeId == AnnotationType.Note || _viewer.AnnotationTypeId == AnnotationType.Freetext)
                {
                    if (_viewer.AnnotationTypeId == AnnotationType.Note)
                    {
                        toggleButtonFixNote.Pressed = true;
                        toggleButtonFreetextNote.Pressed = false;
                    }
                    else
                    {
                        toggleButtonFixNote.Pressed = false;
                        toggleButtonFreetextNote.Pressed = true;
                    }
                }
            }
            else if (ApplicationRibbon.CurrentTabPage == ribbonTabEdit)
            {
                // On the edit tab, the viewer stays in blackening mode only while the blackening
                // button is pressed. Every other tab leaves annotation mode.
                if (buttonEditBlackening.Pressed)
                {
                    _viewer.AnnotationTypeId = AnnotationType.Blackening;
                }
                else
                {
                    _viewer.AnnotationTypeId = AnnotationType.None;
                }
            }
            else
            {
                _viewer.AnnotationTypeId = AnnotationType.None;
            }
        }



        /// <summary>
        /// Event handler of user interface
        /// </summary>
        /// <param name="sender">Class that sent an event</param>
        /// <param name="e">Event arguments</param>        
        private void viewer_OnNewFile(object sender, EventArgs e)
        {
            if (_viewer == null)
            {
                return;
            }

            if (e is ViewerEventArgs)
            {
                // The null check repeats the "is" test above, so it is never true.
                var viewerEvents = e as ViewerEventArgs;
                if (viewerEvents == null)
                {
                    return;
                }

                if (BringToFrontOnOpen)
                {
                    BringToFrontOnOpenGDI();
                }

                //This works for opening a PDF and closing afterwards as well
                if (this.WindowState == FormWindowState.Minimized)
                {
                    this.WindowState = FormWindowState.Normal;
                }

                String filename = viewerEvents.PropertyValue.ToString();
                // Editing is enabled from the document flags. This reads CurrentDocument before
                // the null check further down.
                btnRotate270.Enabled = _viewer.CurrentDocument.Editable;
                btnRotate.Enabled = _viewer.CurrentDocument.Editable;
                ribbonTabPageAnnotation.Enabled =  _viewer.CurrentDocument.EditableAnnotations;
                ribbonGroupBlackening.Enabled = _viewer.CurrentDocument.EditableAnnotations;
                ribbonGroupStationeryPaper.Enabled = _viewer.CurrentDocument.Editable;

                if (m_Status != null)
                {
                    m_Status.Text = filename;
                }

                if (m_Format != null)
                {
                    // The format label is left empty for an unknown MIME type. Tag is cast to
                    // string, so a Tag of another type throws here.
                    bool unknownformat = (string)viewerEvents.Tag == MimeType.UNKNOWN.ToString();
                    m_Format.Text = (unknownformat) ? "" : viewerEvents.Tag.ToString();
                }

                if (this != null)
                {
                    // An empty filename means no document is open, so only the plain title is
                    // shown.
                    if (filename.Length == 0)
                    {
                        Text = "ALVAVEX image";
                    }
                    else
                    {
                        Text = System.IO.Path.GetFileName(filename) + " - ALVAVEX image";
                    }
                }

                if (_viewer.CurrentDocument == null)
                {
                    AdjustViewerAccordingToMimeType(MimeType.UNKNOWN);
                }
                else
                {
                    AdjustViewerAccordingToMimeType(_viewer.CurrentDocument.MimeType);
                }

                // AddFileToLRUList returns at once when the filename is empty.
                AddFileToLRUList(filename);
                if (filename.Length == 0)
                {
                    SetProgressValue(ProgressCommand.Hide, 0, 0);
                }
                else
                {
                    SetProgressValue(ProgressCommand.Show, 0, 0);
                }
            }
        }

        /// <summary>
        /// Adjust the whole viewer depending on the MimeType
        /// </summary>
        /// <param name="mimeType"></param>
        private void AdjustViewerAccordingToMimeType(MimeType mimeType)
        {
            if (mimeType == MimeType.PDF)
            {
                ribbonGroupStationeryPaper.Show();
                ribbonGroupSearch.Show();
                ribbonGroupForm.Show();
                ribbonGroupBlackening.Show();

                //Disable Conversion
                this.ribbonTabPageConversion.Enabled = false;
                // The conversion tab is switched off for PDF. If that tab is showing, the ribbon
                // moves to the view tab, so the user is not left on a disabled page.
                if (this.ApplicationRibbon.CurrentTabPage == this.ribbonTabPageConversion)
                {
                    this.ApplicationRibbon.CurrentTabPage = this.ribbonTabPageView;
                }

                // The cast assumes that a PDF document is always a Document. The ribbon is then
                // limited by the PDF permissions.
                AdjustViewerAccordingToPDFRights(_viewer.CurrentDocument.DocPermissions);
            }
            else
            {
                ribbonGroupStationeryPaper.Hide();
                ribbonGroupSearch.Hide();
                ribbonGroupForm.Hide();
                // Blackening is offered for PDF and TIF only.
                if (mimeType == MimeType.TIF)
                {
                    ribbonGroupBlackening.Show();
                }
                else
                {
                    ribbonGroupBlackening.Hide();
                }

                // Conversion is enabled again only when a document is open. If none is open, the
                // tab keeps its last state.
                if (CurrentDocument.IsOpen)
                {
                    this.ribbonTabPageConversion.Enabled = true;
                }
            }
        }     
    }
}
