using System;
using System.IO;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Alvavex.EvteVia.DockedWindows;
using Alvavex.EvteVia.Comodi32;
using Alvavex.EvteVia.Annotation;
using Alvavex.EvteVia.Archive;
using Alvavex.EvteVia.Converter;
using Alvavex.EvteVia.Ocr;
using Alvavex.EvteVia;
using Alvavex.EvteVia.Ocr.ABBYY;
using Alvavex.EvteVia.Generator;
using Alvavex.EvteVia.Controls;
using Alvavex.EvteVia.Forms;
using Alvavex.EvteVia.Barcode;

namespace Alvavex.EvteVia
{
    /// <summary>
    /// Summary description for Viewer.
    /// </summary>
    public partial class Viewer : System.Windows.Forms.UserControl, IViewer, IAnnotation, IFormDataReader, IArchive
    {
        #region Events

        /// <summary>
        /// Fires after clicking an IAnnotationElement.
        /// </summary>
        public event AnnotationEventHandler AnnotationElementClicked;

        /// <summary>
        /// Fires after doubleclicking an IAnnotationElement.
        /// </summary>
        public event AnnotationEventHandler AnnotationElementDoubleClicked;

        /// <summary>
        /// Fires after right clicking an IAnnotationElement.
        /// </summary>
        public event AnnotationEventHandler AnnotationElementRightMouseClicked;

        public event AnnotationEventHandler AnnotationElementBeforeCreating;

        public event AnnotationEventHandler AnnotationElementCreated;

        public event AnnotationEventHandler AnnotationElementBeforeDeleting;

        public event AnnotationEventHandler AnnotationElementDeleted;

        public event AnnotationEventHandler AnnotationElementBeforeMoving;

        public event AnnotationEventHandler AnnotationElementMoved;

        public event AnnotationEventHandler AnnotationElementBeforeEditing;

        public event AnnotationEventHandler AnnotationElementEdited;

        public event AnnotationEventHandler AnnotationElementMouseEnter;

        public event AnnotationEventHandler AnnotationElementMouseLeave;

        public event AnnotationEventHandler AnnotationLayerBeforeCreating;

        public event AnnotationEventHandler AnnotationLayerCreated;

        public event AnnotationEventHandler AnnotationLayerDeleted;

        public event AnnotationEventHandler AnnotationLayerEdited;

        [System.Obsolete("OnAnnotationSelected has been deprecated. Please use AnnotationElementSelected in the Viewer class")]
        public event AnnotationEventHandler OnAnnotationSelected;

        [System.Obsolete("OnAnnotationUnSelected has been deprecated. Please use AnnotationElementUnSelected in the Viewer class")]
        public event AnnotationEventHandler OnAnnotationUnSelected;

        /// <summary>
        /// fires after a new IAnnotationElement is selected
        /// </summary>
        public event AnnotationEventHandler AnnotationElementSelected;

        /// <summary>
        /// fires after a new IAnnotationElement is unselected
        /// </summary>
        public event AnnotationEventHandler AnnotationElementUnSelected;


        #endregion

        #region Properties

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<AnnotationLayer> Layers
        {
            get { return currentDocument.Layers; }
            set { currentDocument.Layers = value; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string StampDirectory
        {
            get
            {
                return _stampDirectory;
            }
            set
            {
                if (_stampDirectory != value)
                {
                    _stampDirectory = value;
                    LoadStamps();
                }
            }
        }

        public void LoadStamps()
        {
            //generate list with stamps
            if (stamps == null)
            {
                stamps = new List<IStampData>();
            }
            else
            {
                stamps.Clear();
            }

            string stampFolder = _stampDirectory;
            if (string.IsNullOrEmpty(stampFolder))
            {
                stampFolder = System.AppDomain.CurrentDomain.BaseDirectory + "stamps";
            }

            try
            {
                DirectoryInfo di = new System.IO.DirectoryInfo(stampFolder);
                if (!di.Exists)
                    return;

                string[] fileList = Directory.GetFiles(stampFolder, "*.stamp");

                foreach (string stampFileName in fileList)
                {
                    StampData stampData = LoadStampDataFromFile(stampFileName);
                    if (stampData != null)
                    {
                        stamps.Add(stampData);
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.GetGUILogger().Error("Viewer.GetStampList", ex);
            }

            if (StampListChanged != null)
            {
                StampListChanged.Invoke(this, new ViewerEventArgs(this.Stamps));
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Wrapper function for converting a tiff file to a bitmap file for abbyy
        /// </summary>
        public void DoOCR(string resultFileName)
        {
            if (CurrentDocument == null)
            {
                return;
            }

            string imageFile = "";
            IDocument document = CurrentDocument;

            // document is Tiff
            if (document.MimeType == MimeType.TIF)
            {


                TiffConverter converter = new TiffConverter();
                converter.SourceFileName = document.Filename;
                converter.DestFileName = document.Filename + ".ocr";

                converter.ConvertToBmp();

                imageFile = converter.DestFileName;
            }
            else if (document.MimeType == MimeType.BMP)
            {
                imageFile = document.Filename;
                File.Delete(imageFile + ".1.bmp");
                File.Copy(imageFile, imageFile + ".1.bmp");
            }
        }

        public void SplitPages(string resultFileName)
        {
        }

        public bool SendAnnoLayerEvent(AnnoEvent p_event, AnnotationLayer p_layer)
        {
            AnnotationEventArgs eventArgs = new AnnotationEventArgs();
            eventArgs.Cancel = false;
            if (p_layer != null)
            {
                eventArgs.AnnotationLayer = p_layer;
            }
            else
            {
                throw new Exception("SendAnnoEvent: IAnnotationLayer is null");
            }

            switch (p_event)
            {
                case AnnoEvent.BeforeCreating:
                    if (AnnotationLayerBeforeCreating != null)
                    {
                        AnnotationLayerBeforeCreating.Invoke(this, eventArgs);
                    }
                    break;
                case AnnoEvent.Created:
                    if (AnnotationLayerCreated != null)
                    {
                        AnnotationLayerCreated.Invoke(this, eventArgs);
                    }
                    break;
                case AnnoEvent.Deleted:
                    if (AnnotationLayerDeleted != null)
                    {
                        AnnotationLayerDeleted.Invoke(this, eventArgs);
                    }
                    break;
                case AnnoEvent.Edited:
                    if (AnnotationLayerEdited != null)
                    {
                        AnnotationLayerEdited.Invoke(this, eventArgs);
                    }
                    break;
                default:
                    throw new Exception("SendAnnoEvent: invalid AnnoEvent");
            }

            return !eventArgs.Cancel;
        }

        #endregion

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Viewer));
            this.viewerSplitContainer = new System.Windows.Forms.SplitContainer();
            this.outlookNavBar = new Alvavex.EvteVia.Controls.OutlookNavBar();
            this.tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.panelTableParent = new Alvavex.EvteVia.Controls.DoubleBufferedPanel();
            this.m_ImageListOkError = new System.Windows.Forms.ImageList(this.components);
            this.contextMenuExtenderProvider1 = new Elegant.Ui.ContextMenuExtenderProvider();
            this.tableMain = new System.Windows.Forms.TableLayoutPanel();
            this.panelFind = new Elegant.Ui.Panel();
            this.checkBoxHighlight = new Elegant.Ui.CheckBox();
            this.buttonGroup1 = new Elegant.Ui.ButtonGroup();
            this.buttonSearchNext = new Elegant.Ui.Button();
            this.buttonSearchPrevious = new Elegant.Ui.Button();
            this.toggleButtonHighlightAll = new Elegant.Ui.ToggleButton();
            this.checkBoxMatchCase = new Elegant.Ui.CheckBox();
            this.maskedTextBoxSearch = new System.Windows.Forms.MaskedTextBox();
            this.label1 = new Elegant.Ui.Label();
            this.buttonSearchCancel = new Elegant.Ui.Button();
            this.viewerSplitContainer.Panel1.SuspendLayout();
            this.viewerSplitContainer.Panel2.SuspendLayout();
            this.viewerSplitContainer.SuspendLayout();
            this.tableLayoutPanel.SuspendLayout();
            this.tableMain.SuspendLayout();
            this.panelFind.SuspendLayout();
            this.buttonGroup1.SuspendLayout();
            this.SuspendLayout();
            // 
            // viewerSplitContainer
            // 
            this.viewerSplitContainer.AccessibleDescription = null;
            this.viewerSplitContainer.AccessibleName = null;
            resources.ApplyResources(this.viewerSplitContainer, "viewerSplitContainer");
            this.viewerSplitContainer.BackgroundImage = null;
            this.contextMenuExtenderProvider1.SetContextPopupMenu(this.viewerSplitContainer, null);
            this.viewerSplitContainer.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.viewerSplitContainer.Font = null;
            this.viewerSplitContainer.Name = "viewerSplitContainer";
            // 
            // viewerSplitContainer.Panel1
            // 
            this.viewerSplitContainer.Panel1.AccessibleDescription = null;
            this.viewerSplitContainer.Panel1.AccessibleName = null;
            resources.ApplyResources(this.viewerSplitContainer.Panel1, "viewerSplitContainer.Panel1");
            this.viewerSplitContainer.Panel1.BackgroundImage = null;
            this.contextMenuExtenderProvider1.SetContextPopupMenu(this.viewerSplitContainer.Panel1, null);
            this.viewerSplitContainer.Panel1.Controls.Add(this.outlookNavBar);
            this.viewerSplitContainer.Panel1.Font = null;
            this.viewerSplitContainer.Panel1.SizeChanged += new System.EventHandler(this.m_ViewerSplitContainer_Panel1_SizeChanged);
            // 
            // viewerSplitContainer.Panel2
            // 
            this.viewerSplitContainer.Panel2.AccessibleDescription = null;
            this.viewerSplitContainer.Panel2.AccessibleName = null;
            resources.ApplyResources(this.viewerSplitContainer.Panel2, "viewerSplitContainer.Panel2");
            this.viewerSplitContainer.Panel2.BackColor = System.Drawing.Color.Transparent;
            this.viewerSplitContainer.Panel2.BackgroundImage = null;
            this.contextMenuExtenderProvider1.SetContextPopupMenu(this.viewerSplitContainer.Panel2, null);
            this.viewerSplitContainer.Panel2.Controls.Add(this.tableLayoutPanel);
            this.viewerSplitContainer.Panel2.Font = null;
            this.viewerSplitContainer.TabStop = false;
            this.viewerSplitContainer.SplitterMoved += new System.Windows.Forms.SplitterEventHandler(this.viewerSplitContainer_SplitterMoved);
            // 
            // outlookNavBar
            // 
            this.outlookNavBar.AccessibleDescription = null;
            this.outlookNavBar.AccessibleName = null;
            this.outlookNavBar.AllowDrop = true;
            resources.ApplyResources(this.outlookNavBar, "outlookNavBar");
            this.outlookNavBar.BackColor = System.Drawing.SystemColors.Control;
            this.outlookNavBar.BackgroundImage = null;
            this.outlookNavBar.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.contextMenuExtenderProvider1.SetContextPopupMenu(this.outlookNavBar, null);
            this.outlookNavBar.Font = null;
            this.outlookNavBar.MovingButtons = false;
            this.outlookNavBar.Name = "outlookNavBar";
            this.outlookNavBar.NavBarMode = Alvavex.EvteVia.NavBarMode.None;
            this.outlookNavBar.Title = "Navigation";
            // 
            // tableLayoutPanel
            // 
            this.tableLayoutPanel.AccessibleDescription = null;
            this.tableLayoutPanel.AccessibleName = null;
            resources.ApplyResources(this.tableLayoutPanel, "tableLayoutPanel");
            this.tableLayoutPanel.BackgroundImage = null;
            this.contextMenuExtenderProvider1.SetContextPopupMenu(this.tableLayoutPanel, null);
            this.tableLayoutPanel.Controls.Add(this.panelTableParent, 0, 0);
            this.tableLayoutPanel.Font = null;
            this.tableLayoutPanel.Name = "tableLayoutPanel";
            // 
            // panelTableParent
            // 
            this.panelTableParent.AccessibleDescription = null;
            this.panelTableParent.AccessibleName = null;
            resources.ApplyResources(this.panelTableParent, "panelTableParent");
            this.panelTableParent.BackColor = System.Drawing.Color.Transparent;
            this.panelTableParent.BackgroundImage = null;
            this.contextMenuExtenderProvider1.SetContextPopupMenu(this.panelTableParent, null);
            this.panelTableParent.Font = null;
            this.panelTableParent.Name = "panelTableParent";
            this.panelTableParent.SizeChanged += new System.EventHandler(this.panelTableParent_SizeChanged);
            // 
            // m_ImageListOkError
            // 
            this.m_ImageListOkError.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("m_ImageListOkError.ImageStream")));
            this.m_ImageListOkError.TransparentColor = System.Drawing.Color.White;
            this.m_ImageListOkError.Images.SetKeyName(0, "cancel_16.bmp");
            this.m_ImageListOkError.Images.SetKeyName(1, "embedded_font_16.bmp");
            this.m_ImageListOkError.Images.SetKeyName(2, "used_font_16.bmp");
            // 
            // tableMain
            // 
            this.tableMain.AccessibleDescription = null;
            this.tableMain.AccessibleName = null;
            resources.ApplyResources(this.tableMain, "tableMain");
            this.tableMain.BackgroundImage = null;
            this.contextMenuExtenderProvider1.SetContextPopupMenu(this.tableMain, null);
            this.tableMain.Controls.Add(this.viewerSplitContainer, 0, 0);
            this.tableMain.Controls.Add(this.panelFind, 0, 1);
            this.tableMain.Font = null;
            this.tableMain.Name = "tableMain";
            // 
            // panelFind
            // 
            this.panelFind.AccessibleDescription = null;
            this.panelFind.AccessibleName = null;
            resources.ApplyResources(this.panelFind, "panelFind");
            this.panelFind.BackgroundImage = null;
            this.panelFind.Controls.Add(this.checkBoxHighlight);
            this.panelFind.Controls.Add(this.buttonGroup1);
            this.panelFind.Controls.Add(this.checkBoxMatchCase);
            this.panelFind.Controls.Add(this.maskedTextBoxSearch);
            this.panelFind.Controls.Add(this.label1);
            this.panelFind.Controls.Add(this.buttonSearchCancel);
            this.panelFind.Font = null;
            this.panelFind.Id = "41eefcfa-f640-4ece-a8b0-26df0f5ab8ad";
            this.panelFind.MinimumSize = new System.Drawing.Size(0, 22);
            this.panelFind.Name = "panelFind";
            // 
            // checkBoxHighlight
            // 
            this.checkBoxHighlight.AccessibleDescription = null;
            this.checkBoxHighlight.AccessibleName = null;
            resources.ApplyResources(this.checkBoxHighlight, "checkBoxHighlight");
            this.checkBoxHighlight.BackgroundImage = null;
            this.checkBoxHighlight.Font = null;
            this.checkBoxHighlight.Id = "f97926e2-df72-432a-8d04-c420e0a49ba6";
            this.checkBoxHighlight.Name = "checkBoxHighlight";
            this.checkBoxHighlight.CheckedChanged += new System.EventHandler(this.checkBoxHighlight_CheckedChanged);
            // 
            // buttonGroup1
            // 
            this.buttonGroup1.AccessibleDescription = null;
            this.buttonGroup1.AccessibleName = null;
            resources.ApplyResources(this.buttonGroup1, "buttonGroup1");
            this.buttonGroup1.BackgroundImage = null;
            this.buttonGroup1.Controls.Add(this.buttonSearchNext);
            this.buttonGroup1.Controls.Add(this.buttonSearchPrevious);
            this.buttonGroup1.Controls.Add(this.toggleButtonHighlightAll);
            this.buttonGroup1.Font = null;
            this.buttonGroup1.Id = "f5994cd7-598a-49d6-8e46-9c3a47e158ed";
            this.buttonGroup1.Name = "buttonGroup1";
            // 
            // buttonSearchNext
            // 
            this.buttonSearchNext.AccessibleDescription = null;
            this.buttonSearchNext.AccessibleName = null;
            resources.ApplyResources(this.buttonSearchNext, "buttonSearchNext");
            this.buttonSearchNext.BackgroundImage = null;
            this.buttonSearchNext.Font = null;
            this.buttonSearchNext.Id = "166bcaf5-4c10-4f3d-a19b-92ef8a49fa75";
            this.buttonSearchNext.Name = "buttonSearchNext";
            this.buttonSearchNext.Click += new System.EventHandler(this.buttonSearchNext_Click);
            // 
            // buttonSearchPrevious
            // 
            this.buttonSearchPrevious.AccessibleDescription = null;
            this.buttonSearchPrevious.AccessibleName = null;
            resources.ApplyResources(this.buttonSearchPrevious, "buttonSearchPrevious");
            this.buttonSearchPrevious.BackgroundImage = null;
            this.buttonSearchPrevious.FlatStyle = Elegant.Ui.FlatStyle.Popup;
            this.buttonSearchPrevious.Font = null;
            this.buttonSearchPrevious.Id = "fd63812f-642d-479d-993f-15e5b9ab608a";
            this.buttonSearchPrevious.Name = "buttonSearchPrevious";
            this.buttonSearchPrevious.Click += new System.EventHandler(this.buttonSearchPrevious_Click);
            // 
            // toggleButtonHighlightAll
            // 
            this.toggleButtonHighlightAll.AccessibleDescription = null;
            this.toggleButtonHighlightAll.AccessibleName = null;
            resources.ApplyResources(this.toggleButtonHighlightAll, "toggleButtonHighlightAll");
            this.toggleButtonHighlightAll.BackgroundImage = null;
            this.toggleButtonHighlightAll.FlatStyle = Elegant.Ui.FlatStyle.Popup;
            this.toggleButtonHighlightAll.Font = null;
            this.toggleButtonHighlightAll.Id = "8261481a-3b05-407c-86be-f11be3c9b976";
            this.toggleButtonHighlightAll.Name = "toggleButtonHighlightAll";
            this.toggleButtonHighlightAll.Click += new System.EventHandler(this.toggleButtonHighlightAll_Click);
            // 
            // checkBoxMatchCase
            // 
            this.checkBoxMatchCase.AccessibleDescription = null;
            this.checkBoxMatchCase.AccessibleName = null;
            resources.ApplyResources(this.checkBoxMatchCase, "checkBoxMatchCase");
            this.checkBoxMatchCase.BackgroundImage = null;
            this.checkBoxMatchCase.Font = null;
            this.checkBoxMatchCase.Id = "24498d56-c4df-4120-a3db-9fe4e5fb13fb";
            this.checkBoxMatchCase.Name = "checkBoxMatchCase";
            this.checkBoxMatchCase.CheckedChanged += new System.EventHandler(this.checkBoxMatchCase_CheckedChanged);
            // 
            // maskedTextBoxSearch
            // 
            this.maskedTextBoxSearch.AccessibleDescription = null;
            this.maskedTextBoxSearch.AccessibleName = null;
            resources.ApplyResources(this.maskedTextBoxSearch, "maskedTextBoxSearch");
            this.maskedTextBoxSearch.BackgroundImage = null;
            this.contextMenuExtenderProvider1.SetContextPopupMenu(this.maskedTextBoxSearch, null);
            this.maskedTextBoxSearch.Font = null;
            this.maskedTextBoxSearch.Name = "maskedTextBoxSearch";
            this.maskedTextBoxSearch.KeyDown += new System.Windows.Forms.KeyEventHandler(this.maskedTextBoxSearch_KeyDown);
            this.maskedTextBoxSearch.TextChanged += new System.EventHandler(this.maskedTextBoxSearch_TextChanged);
            // 
            // label1
            // 
            this.label1.AccessibleDescription = null;
            this.label1.AccessibleName = null;
            resources.ApplyResources(this.label1, "label1");
            this.label1.BackgroundImage = null;
            this.label1.Font = null;
            this.label1.Id = "804d442e-9ac1-4a31-8a92-f5a24b8146c3";
            this.label1.Name = "label1";
            // 
            // buttonSearchCancel
            // 
            this.buttonSearchCancel.AccessibleDescription = null;
            this.buttonSearchCancel.AccessibleName = null;
            resources.ApplyResources(this.buttonSearchCancel, "buttonSearchCancel");
            this.buttonSearchCancel.BackgroundImage = null;
            this.buttonSearchCancel.FlatStyle = Elegant.Ui.FlatStyle.Popup;
            this.buttonSearchCancel.Font = null;
            this.buttonSearchCancel.Id = "043a4e62-a393-43ad-b20d-a448b4d6c31c";
            this.buttonSearchCancel.Name = "buttonSearchCancel";
            this.buttonSearchCancel.Click += new System.EventHandler(this.buttonSearchCancel_Click);
            // 
            // Viewer
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.BackgroundImage = null;
            this.contextMenuExtenderProvider1.SetContextPopupMenu(this, null);
            this.Controls.Add(this.tableMain);
            this.Font = null;
            this.Name = "Viewer";
            this.viewerSplitContainer.Panel1.ResumeLayout(false);
            this.viewerSplitContainer.Panel2.ResumeLayout(false);
            this.viewerSplitContainer.ResumeLayout(false);
            this.tableLayoutPanel.ResumeLayout(false);
            this.tableMain.ResumeLayout(false);
            this.panelFind.ResumeLayout(false);
            this.panelFind.PerformLayout();
            this.buttonGroup1.ResumeLayout(false);
            this.ResumeLayout(false);

        }
    }
}
