/*
 * Hosts an Alvavex.EvteVia.Viewer control in a Windows Forms window with a menu bar, two tool
 * strips and a status strip, and exposes public methods that an outside caller uses to configure,
 * show and close the window. The constructor takes a layout bit mask, in which each set
 * OptionFlags bit hides the matching item, and native window styles that CreateParams applies when
 * the handle is created. Menu, button and key input is forwarded to the viewer, and the viewer's
 * events flow back to set toggle checks, the zoom combo text, the window title and the status
 * strip. SetPageInfo, SetProgressValue and CloseForm may be called off the UI thread, so they
 * re-run themselves through Invoke. ShowForm() opens the name passed to SetFileName, so that call
 * must come first; form fields are read and written with strings of the form Name-SubName.Index.
 */
namespace WelvoZo
{
    using System;
    using System.Drawing;
    using System.ComponentModel;
    using System.IO;
    using System.Windows.Forms;
    using Alvavex.EvteVia;

    public partial class AlvavexBridgeForm : System.Windows.Forms.Form
    {
        /// <summary>
        /// Each constant is a single distinct bit of the layout mask, and a set bit hides the
        /// matching item, despite the "Visible" in the names. For example, a mask of 48 (16 + 32)
        /// hides Open and Save on both the toolbar and the File menu, together with the separators
        /// that follow them.
        /// </summary>
        private static class OptionFlags
        {
            public const int OptionMenuPrintVisible = 1;
            public const int OptionMenuGoToVisible = 2;
            public const int OptionMenuSearchVisible = 4;
            public const int OptionMenuSaveVisible = 16;
            public const int OptionMenuOpenVisible = 32;
            public const int OptionMenuExitVisible = 64;
            public const int OptionMenuFaxVisible = 128;
            public const int OptionMenuMailVisible = 512;
            public const int OptionViewModeVisible = 1024;
            public const int OptionMenuSignatureVisible = 2048;
            public const int OptionMenuOptionsVisible = 4096;
            public const int OptionMenuListVisible = 8192;
            public const int OptionMenuNextSignatureVisible = 16384;
            public const int OptionMenuToolBarsVisible = 32768;
            public const int OptionMenuStatusBarVisible = 65536;
            public const int OptionMenuMenuBarVisible = 262144;
        }

        private MenuStrip menuStrip1;
        private ToolStripMenuItem fileToolStripMenuItem;
        private ToolStripMenuItem openToolStripMenuItem;
        private ToolStripMenuItem saveToolStripMenuItem;
        private ToolStripMenuItem saveAsToolStripMenuItem;
        private ToolStripMenuItem printToolStripMenuItem;
        private ToolStripMenuItem aboutToolStripMenuItem;
        private ToolStripMenuItem exitToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripSeparator toolStripSeparator3;


        private ToolStrip m_ToolStrip;
        private ToolStrip m_LeftToolBar;

        private ToolStripButton toggleButtonSinglePage;
        private ToolStripButton toggleButtonDoublePage;
        private ToolStripButton toggleButtonSinglePageCont;
        private ToolStripButton toggleButtonDoublePageCont;
        private ToolStripButton toggleButtonFitHeight;
        private ToolStripButton toggleButtonFitWidth;
        private ToolStripButton btnZoomMinus;
        private ToolStripButton btnZoomPlus;
        private ToolStripButton toggleButtonZoomSelect;
        private ToolStripComboBox cmbZoomFactor;
        private ToolStripSplitButton btnSearch;
        private ToolStripMenuItem menuSearch;
        private ToolStripMenuItem menuGoTo;
        private ToolStripButton toggleButtonMouseCommandMode;
        private ToolStripButton toggleButtonMousePanMode;
        private ToolStripButton btnFirstPage;
        private ToolStripButton btnPrevPage;
        private ToolStripButton btnNextPage;
        private ToolStripButton btnLastPage;
        private ToolStripButton btn_ToggleThumbListVisibility;

        private ToolStripSplitButton btn_ThumbColumns;
        private ToolStripMenuItem btn_ThumbSize1Column;
        private ToolStripMenuItem btn_ThumbSize2Column;
        private StatusStrip statusStrip1;
        private ToolStripStatusLabel m_Status;
        private ToolStripStatusLabel m_Format;
        private ToolStripStatusLabel temp_placeholder;
        private ToolStripProgressBar m_ProgressBar;
        private ToolStripStatusLabel m_PageInfo;
        private Alvavex.EvteVia.Viewer m_viewer;
        private Alvavex.EvteVia.IViewer m_iViewer;
        private OpenFileDialog m_OpenFileDialog;


        /// <summary>
        /// Copy of the constructor's layout mask; the visibility rules in the constructor read the
        /// formlayout parameter directly.
        /// </summary>
        private int layout;
        private ToolStripButton OpenButton;
        private ToolStripButton SaveButton;
        private ToolStripButton PrintButton;
        private ToolStripButton MailButton;
        private ToolStripButton AboutButton;
        private ToolStripButton FaxButton;
        private ToolStripButton ExitButton;
        private ToolStripButton OptionButton;
        private ToolStripDropDownButton toolStripDropDownButtonSignature;
        private ToolStripMenuItem signatureToolStripMenuItem;
        private ToolStripMenuItem nextSignatureToolStripMenuItem;
        private ToolStripButton ListButton;
        private System.ComponentModel.Container components = null;

        private int flipflop = 0;
        /// <summary>
        /// Text of the last three zoom-combo entries, read from the same resource keys
        /// InitializeComponent uses for them. SetNewZoomFactor compares the combo text against
        /// these to recognize a named entry, and SetPageSize writes them into the combo.
        /// </summary>
        private string strZoomPageWidth;
        private string strZoomCompletePage;
        private string strZoomDualPage;

        /// <summary>
        /// Native window style and extended style applied in CreateParams; a value of zero keeps
        /// the WinForms default.
        /// </summary>
        protected int m_style;
        protected int m_exstyle;
        /// <summary>
        /// File that ShowForm() opens; set by SetFileName or when a file is picked through
        /// menuOpen_Click.
        /// </summary>
        protected string m_filename;
        /// <summary>
        /// Suggested file name for Save As; while it is null, the viewer's current file name is
        /// offered instead.
        /// </summary>
        public string m_OutputFileName;

        public delegate void CloseFormDelegate();

        /// <summary>
        /// Delegate types that SetPageInfo and SetProgressValue use to call themselves again on the
        /// UI thread.
        /// </summary>
        private delegate void SetPageInfoDelegate(int curr, int sum);
        private delegate void SetProgressValueDelegate(int curr, int sum);

        public AlvavexBridgeForm(int formlayout,
                            int formstyle,
                            int formexstyle)
        {
            // The style fields are stored first so that CreateParams already sees them whenever
            // the window handle gets created.
            layout = formlayout;
            m_style = formstyle;
            m_exstyle = formexstyle;

            try
            {
                InitializeComponent();

                // Must come after InitializeComponent, which creates m_viewer. Navigation, search,
                // print and save-as calls go through this IViewer reference.
                m_iViewer = m_viewer;


                //
                // Buttonstyle Checkbox
                //
                this.toggleButtonDoublePage.CheckOnClick = true;
                // CheckOnClick flips Checked at once when a button is clicked; the viewer's
                // mode-changed handlers then set every check again to match the mode the viewer
                // actually reports.
                this.toggleButtonDoublePageCont.CheckOnClick = true;
                this.toggleButtonFitHeight.CheckOnClick = true;
                this.toggleButtonFitWidth.CheckOnClick = true;
                this.toggleButtonMouseCommandMode.CheckOnClick = true;
                this.toggleButtonMousePanMode.CheckOnClick = true;
                this.toggleButtonSinglePage.CheckOnClick = true;
                this.toggleButtonSinglePageCont.CheckOnClick = true;
                this.toggleButtonZoomSelect.CheckOnClick = true;

                // A second resource manager reads the three named zoom entries so that later code
                // can match them by their text, which depends on the current UI culture.
                ComponentResourceManager resources = new ComponentResourceManager(typeof(AlvavexBridgeForm));
                strZoomPageWidth = resources.GetString("cmbZoomFactor.Items9");
                strZoomCompletePage = resources.GetString("cmbZoomFactor.Items10");
                strZoomDualPage = resources.GetString("cmbZoomFactor.Items11");


                //
                // Toolbar Visibility
                //
                m_ToolStrip.Visible = (formlayout & OptionFlags.OptionMenuToolBarsVisible) != 0 ? false : true;
                // Both tool strips share one bit, so they are always shown or hidden together.
                m_LeftToolBar.Visible = (formlayout & OptionFlags.OptionMenuToolBarsVisible) != 0 ? false : true;
                statusStrip1.Visible = (formlayout & OptionFlags.OptionMenuStatusBarVisible) != 0 ? false : true;
                menuStrip1.Visible = (formlayout & OptionFlags.OptionMenuMenuBarVisible) != 0 ? false : true;

                //
                // Search & Go To
                //
                menuGoTo.Visible = (formlayout & OptionFlags.OptionMenuGoToVisible) != 0 ? false : true;
                // Search and Go To each have their own bit inside the btnSearch drop-down.
                menuSearch.Visible = (formlayout & OptionFlags.OptionMenuSearchVisible) != 0 ? false : true;
                // The split button stays visible while either entry is still visible. For example,
                // a mask of 6 (2 + 4) hides both entries and the button.
                btnSearch.Visible = (((formlayout & OptionFlags.OptionMenuGoToVisible) != 0) &&
                                    ((formlayout & OptionFlags.OptionMenuSearchVisible) != 0)) ? false : true;

                //
                // View Modes and Zoom
                //
                toggleButtonSinglePage.Visible = (formlayout & OptionFlags.OptionViewModeVisible) != 0 ? false : true;
                // One bit, OptionViewModeVisible, hides all four page-layout buttons together; the
                // fit and zoom buttons have no bit of their own.
                toggleButtonDoublePage.Visible = (formlayout & OptionFlags.OptionViewModeVisible) != 0 ? false : true;
                toggleButtonSinglePageCont.Visible = (formlayout & OptionFlags.OptionViewModeVisible) != 0 ? false : true;
                toggleButtonDoublePageCont.Visible = (formlayout & OptionFlags.OptionViewModeVisible) != 0 ? false : true;

                //
                // Open/Save/Print/Mail/Fax
                //
                OpenButton.Visible = (formlayout & OptionFlags.OptionMenuOpenVisible) != 0 ? false : true;
                openToolStripMenuItem.Visible = (formlayout & OptionFlags.OptionMenuOpenVisible) != 0 ? false : true;

                // The separator shares the Open bit, so hiding Open leaves no separator standing
                // alone at the top of the File menu; the Save and Print separators below follow
                // the same rule.
                toolStripSeparator1.Visible = (formlayout & OptionFlags.OptionMenuOpenVisible) != 0 ? false : true;

                SaveButton.Visible = (formlayout & OptionFlags.OptionMenuSaveVisible) != 0 ? false : true;
                saveToolStripMenuItem.Visible = (formlayout & OptionFlags.OptionMenuSaveVisible) != 0 ? false : true;
                saveAsToolStripMenuItem.Visible = (formlayout & OptionFlags.OptionMenuSaveVisible) != 0 ? false : true;

                toolStripSeparator2.Visible = (formlayout & OptionFlags.OptionMenuSaveVisible) != 0 ? false : true;

                PrintButton.Visible = (formlayout & OptionFlags.OptionMenuPrintVisible) != 0 ? false : true;
                printToolStripMenuItem.Visible = (formlayout & OptionFlags.OptionMenuPrintVisible) != 0 ? false : true;

                toolStripSeparator3.Visible = (formlayout & OptionFlags.OptionMenuPrintVisible) != 0 ? false : true;

                MailButton.Visible = (formlayout & OptionFlags.OptionMenuMailVisible) != 0 ? false : true;

                // About is hidden on both the toolbar and the menu, whatever the mask says.
                AboutButton.Visible = false;
                aboutToolStripMenuItem.Visible = false;

                FaxButton.Visible = (formlayout & OptionFlags.OptionMenuFaxVisible) != 0 ? false : true;
                ExitButton.Visible = (formlayout & OptionFlags.OptionMenuExitVisible) != 0 ? false : true;

                OptionButton.Visible = (formlayout & OptionFlags.OptionMenuOptionsVisible) != 0 ? false : true;

                ListButton.Visible = (formlayout & OptionFlags.OptionMenuListVisible) != 0 ? false : true;

                signatureToolStripMenuItem.Visible = (formlayout & OptionFlags.OptionMenuSignatureVisible) != 0 ? false : true;
                nextSignatureToolStripMenuItem.Visible = (formlayout & OptionFlags.OptionMenuNextSignatureVisible) != 0 ? false : true;

                toolStripDropDownButtonSignature.Visible = ((formlayout & OptionFlags.OptionMenuSignatureVisible) == 0) &&
                                                   ((formlayout & OptionFlags.OptionMenuNextSignatureVisible) != 0) ? true : false;


                //
                // Disable not implemented stuff
                //
                this.FaxButton.Enabled = false;
                // These items keep the visibility the mask gives them but cannot be clicked; their
                // Click handlers are empty.
                this.OptionButton.Enabled = false;
                this.nextSignatureToolStripMenuItem.Enabled = false;
                this.signatureToolStripMenuItem.Enabled = false;
                this.ListButton.Enabled = false;

            }
            catch
            {
                // Releases any controls built before the failure, then rethrows the original
                // exception so the caller still sees it.
                Dispose();
                throw;
            }
        }

        protected override void Dispose(bool disposing)
        {
            // Only an explicit Dispose releases the components container; finalizer calls skip
            // managed cleanup.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }

            // The base Form disposes the child controls in its Controls collection, which includes
            // the viewer and the strips.
            base.Dispose(disposing);


        }

        //
        //Managed code:
        //

        #region Vom Windows Form View Designer generierter Code
        /// <summary>
        /// Erforderliche Methode f?r die Designerunterst?tzung - 
        /// der Inhalt der Methode darf nicht mit dem Code-Editor ge?ndert werden.
        /// </summary>


        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(AlvavexBridgeForm));
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.openToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.saveToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveAsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.printToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.aboutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.m_ToolStrip = new System.Windows.Forms.ToolStrip();
            this.OpenButton = new System.Windows.Forms.ToolStripButton();
            this.SaveButton = new System.Windows.Forms.ToolStripButton();
            this.toggleButtonSinglePage = new System.Windows.Forms.ToolStripButton();
            this.toggleButtonDoublePage = new System.Windows.Forms.ToolStripButton();
            this.toggleButtonSinglePageCont = new System.Windows.Forms.ToolStripButton();
            this.toggleButtonDoublePageCont = new System.Windows.Forms.ToolStripButton();
            this.toggleButtonFitHeight = new System.Windows.Forms.ToolStripButton();
            this.toggleButtonFitWidth = new System.Windows.Forms.ToolStripButton();
            this.btnZoomMinus = new System.Windows.Forms.ToolStripButton();
            this.btnZoomPlus = new System.Windows.Forms.ToolStripButton();
            this.toggleButtonZoomSelect = new System.Windows.Forms.ToolStripButton();
            this.cmbZoomFactor = new System.Windows.Forms.ToolStripComboBox();
            this.btnSearch = new System.Windows.Forms.ToolStripSplitButton();
            this.menuSearch = new System.Windows.Forms.ToolStripMenuItem();
            this.menuGoTo = new System.Windows.Forms.ToolStripMenuItem();
            this.toggleButtonMouseCommandMode = new System.Windows.Forms.ToolStripButton();
            this.toggleButtonMousePanMode = new System.Windows.Forms.ToolStripButton();
            this.btnFirstPage = new System.Windows.Forms.ToolStripButton();
            this.btnPrevPage = new System.Windows.Forms.ToolStripButton();
            this.btnNextPage = new System.Windows.Forms.ToolStripButton();
            this.btnLastPage = new System.Windows.Forms.ToolStripButton();
            this.OptionButton = new System.Windows.Forms.ToolStripButton();
            this.AboutButton = new System.Windows.Forms.ToolStripButton();
            this.m_LeftToolBar = new System.Windows.Forms.ToolStrip();
            this.btn_ToggleThumbListVisibility = new System.Windows.Forms.ToolStripButton();
            this.btn_ThumbColumns = new System.Windows.Forms.ToolStripSplitButton();
            this.btn_ThumbSize1Column = new System.Windows.Forms.ToolStripMenuItem();
            this.btn_ThumbSize2Column = new System.Windows.Forms.ToolStripMenuItem();
            this.PrintButton = new System.Windows.Forms.ToolStripButton();
            this.MailButton = new System.Windows.Forms.ToolStripButton();
            this.FaxButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripDropDownButtonSignature = new System.Windows.Forms.ToolStripDropDownButton();
            this.signatureToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.nextSignatureToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ListButton = new System.Windows.Forms.ToolStripButton();
            this.ExitButton = new System.Windows.Forms.ToolStripButton();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.m_Status = new System.Windows.Forms.ToolStripStatusLabel();
            this.m_Format = new System.Windows.Forms.ToolStripStatusLabel();
            this.temp_placeholder = new System.Windows.Forms.ToolStripStatusLabel();
            this.m_ProgressBar = new System.Windows.Forms.ToolStripProgressBar();
            this.m_PageInfo = new System.Windows.Forms.ToolStripStatusLabel();
            this.m_viewer = new Alvavex.EvteVia.Viewer();
            this.m_OpenFileDialog = new OpenFileDialog();
            this.menuStrip1.SuspendLayout();
            this.m_ToolStrip.SuspendLayout();
            this.m_LeftToolBar.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // menuStrip1
            // 
            this.menuStrip1.AccessibleDescription = null;
            this.menuStrip1.AccessibleName = null;
            resources.ApplyResources(this.menuStrip1, "menuStrip1");
            this.menuStrip1.BackgroundImage = null;
            this.menuStrip1.Font = null;
            this.menuStrip1.Items.AddRange(new ToolStripItem[] {
            this.fileToolStripMenuItem});
            this.menuStrip1.Name = "menuStrip1";
            // 
            // fileToolStripMenuItem
            // 
            this.fileToolStripMenuItem.AccessibleDescription = null;
            this.fileToolStripMenuItem.AccessibleName = null;
            resources.ApplyResources(this.fileToolStripMenuItem, "fileToolStripMenuItem");
            this.fileToolStripMenuItem.BackgroundImage = null;
            this.fileToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
            this.openToolStripMenuItem,
            this.toolStripSeparator1,
            this.saveToolStripMenuItem,
            this.saveAsToolStripMenuItem,
            this.toolStripSeparator2,
            this.printToolStripMenuItem,
            this.toolStripSeparator3,
            this.aboutToolStripMenuItem,
            this.exitToolStripMenuItem});
            this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            this.fileToolStripMenuItem.ShortcutKeyDisplayString = null;
            // 
            // openToolStripMenuItem
            // 
            this.openToolStripMenuItem.AccessibleDescription = null;
            this.openToolStripMenuItem.AccessibleName = null;
            resources.ApplyResources(this.openToolStripMenuItem, "openToolStripMenuItem");
            this.openToolStripMenuItem.BackgroundImage = null;
            this.openToolStripMenuItem.Name = "openToolStripMenuItem";
            this.openToolStripMenuItem.ShortcutKeyDisplayString = null;
            this.openToolStripMenuItem.Click += new System.EventHandler(this.menuOpen_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.AccessibleDescription = null;
            this.toolStripSeparator1.AccessibleName = null;
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            // 
            // saveToolStripMenuItem
            // 
            this.saveToolStripMenuItem.AccessibleDescription = null;
            this.saveToolStripMenuItem.AccessibleName = null;
            resources.ApplyResources(this.saveToolStripMenuItem, "saveToolStripMenuItem");
            this.saveToolStripMenuItem.BackgroundImage = null;
            this.saveToolStripMenuItem.Name = "saveToolStripMenuItem";
            this.saveToolStripMenuItem.ShortcutKeyDisplayString = null;
            this.saveToolStripMenuItem.Click += new System.EventHandler(this.speichernToolStripMenuItem_Click);
            // 
            // saveAsToolStripMenuItem
            // 
            this.saveAsToolStripMenuItem.AccessibleDescription = null;
            this.saveAsToolStripMenuItem.AccessibleName = null;
            resources.ApplyResources(this.saveAsToolStripMenuItem, "saveAsToolStripMenuItem");
            this.saveAsToolStripMenuItem.BackgroundImage = null;
            this.saveAsToolStripMenuItem.Name = "saveAsToolStripMenuItem";
            this.saveAsToolStripMenuItem.ShortcutKeyDisplayString = null;
            this.saveAsToolStripMenuItem.Click += new System.EventHandler(this.speichernUnterToolStripMenuItem_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.AccessibleDescription = null;
            this.toolStripSeparator2.AccessibleName = null;
            resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            // 
            // printToolStripMenuItem
            // 
            this.printToolStripMenuItem.AccessibleDescription = null;
            this.printToolStripMenuItem.AccessibleName = null;
            resources.ApplyResources(this.printToolStripMenuItem, "printToolStripMenuItem");
            this.printToolStripMenuItem.BackgroundImage = null;
            this.printToolStripMenuItem.Name = "printToolStripMenuItem";
            this.printToolStripMenuItem.ShortcutKeyDisplayString = null;
            this.printToolStripMenuItem.Click += new System.EventHandler(this.menuPrint_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.AccessibleDescription = null;
            this.toolStripSeparator3.AccessibleName = null;
            resources.ApplyResources(this.toolStripSeparator3, "toolStripSeparator3");
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            // 
            // aboutToolStripMenuItem
            // 
            this.aboutToolStripMenuItem.AccessibleDescription = null;
            this.aboutToolStripMenuItem.AccessibleName = null;
            resources.ApplyResources(this.aboutToolStripMenuItem, "aboutToolStripMenuItem");
            this.aboutToolStripMenuItem.BackgroundImage = null;
            this.aboutToolStripMenuItem.Name = "aboutToolStripMenuItem";
            this.aboutToolStripMenuItem.ShortcutKeyDisplayString = null;
            this.aboutToolStripMenuItem.Click += new System.EventHandler(this.menuAbout_Click);
            // 
            // exitToolStripMenuItem
            // 
            this.exitToolStripMenuItem.AccessibleDescription = null;
            this.exitToolStripMenuItem.AccessibleName = null;
            resources.ApplyResources(this.exitToolStripMenuItem, "exitToolStripMenuItem");
            this.exitToolStripMenuItem.BackgroundImage = null;
            this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
            this.exitToolStripMenuItem.ShortcutKeyDisplayString = null;
            this.exitToolStripMenuItem.Click += new System.EventHandler(this.menuExit_Click);
            // 
            // m_ToolStrip
            // 
            this.m_ToolStrip.AccessibleDescription = null;
            this.m_ToolStrip.AccessibleName = null;
            resources.ApplyResources(this.m_ToolStrip, "m_ToolStrip");
            this.m_ToolStrip.BackgroundImage = null;
            this.m_ToolStrip.Font = null;
            this.m_ToolStrip.ImageScalingSize = new System.Drawing.Size(24, 24);
            this.m_ToolStrip.Items.AddRange(new ToolStripItem[] {
            this.OpenButton,
            this.SaveButton,
            this.toggleButtonSinglePage,
            this.toggleButtonDoublePage,
            this.toggleButtonSinglePageCont,
            this.toggleButtonDoublePageCont,
            this.toggleButtonFitHeight,
            this.toggleButtonFitWidth,
            this.btnZoomMinus,
            this.btnZoomPlus,
            this.toggleButtonZoomSelect,
            this.cmbZoomFactor,
            this.btnSearch,
            this.toggleButtonMouseCommandMode,
            this.toggleButtonMousePanMode,
            this.btnFirstPage,
            this.btnPrevPage,
            this.btnNextPage,
            this.btnLastPage,
            this.OptionButton,
            this.AboutButton});
            this.m_ToolStrip.Name = "m_ToolStrip";
            // 
            // OpenButton
            // 
            this.OpenButton.AccessibleDescription = null;
            this.OpenButton.AccessibleName = null;
            resources.ApplyResources(this.OpenButton, "OpenButton");
            this.OpenButton.BackgroundImage = null;
            this.OpenButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.OpenButton.Name = "OpenButton";
            this.OpenButton.Click += new System.EventHandler(this.menuOpen_Click);
            // 
            // SaveButton
            // 
            this.SaveButton.AccessibleDescription = null;
            this.SaveButton.AccessibleName = null;
            resources.ApplyResources(this.SaveButton, "SaveButton");
            this.SaveButton.BackgroundImage = null;
            this.SaveButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.SaveButton.Name = "SaveButton";
            this.SaveButton.Click += new System.EventHandler(this.speichernToolStripMenuItem_Click);
            // 
            // toggleButtonSinglePage
            // 
            this.toggleButtonSinglePage.AccessibleDescription = null;
            this.toggleButtonSinglePage.AccessibleName = null;
            resources.ApplyResources(this.toggleButtonSinglePage, "toggleButtonSinglePage");
            this.toggleButtonSinglePage.BackgroundImage = null;
            this.toggleButtonSinglePage.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.toggleButtonSinglePage.Name = "toggleButtonSinglePage";
            this.toggleButtonSinglePage.Click += new System.EventHandler(this.toggleButtonSinglePage_Click);
            // 
            // toggleButtonDoublePage
            // 
            this.toggleButtonDoublePage.AccessibleDescription = null;
            this.toggleButtonDoublePage.AccessibleName = null;
            resources.ApplyResources(this.toggleButtonDoublePage, "toggleButtonDoublePage");
            this.toggleButtonDoublePage.BackgroundImage = null;
            this.toggleButtonDoublePage.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.toggleButtonDoublePage.Name = "toggleButtonDoublePage";
            this.toggleButtonDoublePage.Click += new System.EventHandler(this.toggleButtonDoublePages_Click);
            // 
            // toggleButtonSinglePageCont
            // 
            this.toggleButtonSinglePageCont.AccessibleDescription = null;
            this.toggleButtonSinglePageCont.AccessibleName = null;
            resources.ApplyResources(this.toggleButtonSinglePageCont, "toggleButtonSinglePageCont");
            this.toggleButtonSinglePageCont.BackgroundImage = null;
            this.toggleButtonSinglePageCont.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.toggleButtonSinglePageCont.Name = "toggleButtonSinglePageCont";
            this.toggleButtonSinglePageCont.Click += new System.EventHandler(this.toggleButtonSinglePageScrolling_Click);
            // 
            // toggleButtonDoublePageCont
            // 
            this.toggleButtonDoublePageCont.AccessibleDescription = null;
            this.toggleButtonDoublePageCont.AccessibleName = null;
            resources.ApplyResources(this.toggleButtonDoublePageCont, "toggleButtonDoublePageCont");
            this.toggleButtonDoublePageCont.BackgroundImage = null;
            this.toggleButtonDoublePageCont.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.toggleButtonDoublePageCont.Name = "toggleButtonDoublePageCont";
            this.toggleButtonDoublePageCont.Click += new System.EventHandler(this.toggleButtonDoublePagesScrolling_Click);
            // 
            // toggleButtonFitHeight
            // 
            this.toggleButtonFitHeight.AccessibleDescription = null;
            this.toggleButtonFitHeight.AccessibleName = null;
            resources.ApplyResources(this.toggleButtonFitHeight, "toggleButtonFitHeight");
            this.toggleButtonFitHeight.BackgroundImage = null;
            this.toggleButtonFitHeight.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.toggleButtonFitHeight.Name = "toggleButtonFitHeight";
            this.toggleButtonFitHeight.Click += new System.EventHandler(this.toggleButtonFitHeight_Click);
            // 
            // toggleButtonFitWidth
            // 
            this.toggleButtonFitWidth.AccessibleDescription = null;
            this.toggleButtonFitWidth.AccessibleName = null;
            resources.ApplyResources(this.toggleButtonFitWidth, "toggleButtonFitWidth");
            this.toggleButtonFitWidth.BackgroundImage = null;
            this.toggleButtonFitWidth.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.toggleButtonFitWidth.Name = "toggleButtonFitWidth";
            this.toggleButtonFitWidth.Click += new System.EventHandler(this.toggleButtonFitWidth_Click);
            // 
            // btnZoomMinus
            // 
            this.btnZoomMinus.AccessibleDescription = null;
            this.btnZoomMinus.AccessibleName = null;
            resources.ApplyResources(this.btnZoomMinus, "btnZoomMinus");
            this.btnZoomMinus.BackgroundImage = null;
            this.btnZoomMinus.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.btnZoomMinus.Name = "btnZoomMinus";
            this.btnZoomMinus.Click += new System.EventHandler(this.btnZoomOut_Click);
            // 
            // btnZoomPlus
            // 
            this.btnZoomPlus.AccessibleDescription = null;
            this.btnZoomPlus.AccessibleName = null;
            resources.ApplyResources(this.btnZoomPlus, "btnZoomPlus");
            this.btnZoomPlus.BackgroundImage = null;
            this.btnZoomPlus.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.btnZoomPlus.Name = "btnZoomPlus";
            this.btnZoomPlus.Click += new System.EventHandler(this.btnZoomIn_Click);
            // 
            // toggleButtonZoomSelect
            // 
            this.toggleButtonZoomSelect.AccessibleDescription = null;
            this.toggleButtonZoomSelect.AccessibleName = null;
            resources.ApplyResources(this.toggleButtonZoomSelect, "toggleButtonZoomSelect");
            this.toggleButtonZoomSelect.BackgroundImage = null;
            this.toggleButtonZoomSelect.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.toggleButtonZoomSelect.Name = "toggleButtonZoomSelect";
            this.toggleButtonZoomSelect.Click += new System.EventHandler(this.toggleButtonZoomSelect_Click);
            // 
            // cmbZoomFactor
            // 
            this.cmbZoomFactor.AccessibleDescription = null;
            this.cmbZoomFactor.AccessibleName = null;
            resources.ApplyResources(this.cmbZoomFactor, "cmbZoomFactor");
            this.cmbZoomFactor.Items.AddRange(new object[] {
            resources.GetString("cmbZoomFactor.Items"),
            resources.GetString("cmbZoomFactor.Items1"),
            resources.GetString("cmbZoomFactor.Items2"),
            resources.GetString("cmbZoomFactor.Items3"),
            resources.GetString("cmbZoomFactor.Items4"),
            resources.GetString("cmbZoomFactor.Items5"),
            resources.GetString("cmbZoomFactor.Items6"),
            resources.GetString("cmbZoomFactor.Items7"),
            resources.GetString("cmbZoomFactor.Items8"),


            resources.GetString("cmbZoomFactor.Items9"),
            resources.GetString("cmbZoomFactor.Items10"),
            resources.GetString("cmbZoomFactor.Items11")
            });
            this.cmbZoomFactor.Name = "cmbZoomFactor";
            this.cmbZoomFactor.KeyDown += new System.Windows.Forms.KeyEventHandler(this.cmbZoomFactor_KeyDown);
            this.cmbZoomFactor.SelectedIndexChanged += new System.EventHandler(this.cmbZoomFactor_SelectedIndexChanged);
            // 
            // btnSearch
            // 
            this.btnSearch.AccessibleDescription = null;
            this.btnSearch.AccessibleName = null;
            resources.ApplyResources(this.btnSearch, "btnSearch");
            this.btnSearch.BackgroundImage = null;
            this.btnSearch.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.btnSearch.DropDownItems.AddRange(new ToolStripItem[] {
            this.menuSearch,
            this.menuGoTo});
            this.btnSearch.Name = "btnSearch";
            // 
            // menuSearch
            // 
            this.menuSearch.AccessibleDescription = null;
            this.menuSearch.AccessibleName = null;
            resources.ApplyResources(this.menuSearch, "menuSearch");
            this.menuSearch.BackgroundImage = null;
            this.menuSearch.Name = "menuSearch";
            this.menuSearch.ShortcutKeyDisplayString = null;
            this.menuSearch.Click += new System.EventHandler(this.menuSearch_Click);
            // 
            // menuGoTo
            // 
            this.menuGoTo.AccessibleDescription = null;
            this.menuGoTo.AccessibleName = null;
            resources.ApplyResources(this.menuGoTo, "menuGoTo");
            this.menuGoTo.BackgroundImage = null;
            this.menuGoTo.Name = "menuGoTo";
            this.menuGoTo.ShortcutKeyDisplayString = null;
            this.menuGoTo.Click += new System.EventHandler(this.menuGoTo_Click);
            // 
            // toggleButtonMouseCommandMode
            // 
            this.toggleButtonMouseCommandMode.AccessibleDescription = null;
            this.toggleButtonMouseCommandMode.AccessibleName = null;
            resources.ApplyResources(this.toggleButtonMouseCommandMode, "toggleButtonMouseCommandMode");
            this.toggleButtonMouseCommandMode.BackgroundImage = null;
            this.toggleButtonMouseCommandMode.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.toggleButtonMouseCommandMode.Name = "toggleButtonMouseCommandMode";
            this.toggleButtonMouseCommandMode.Click += new System.EventHandler(this.toggleButtonMouseCommandMode_Click);
            // 
            // toggleButtonMousePanMode
            // 
            this.toggleButtonMousePanMode.AccessibleDescription = null;
            this.toggleButtonMousePanMode.AccessibleName = null;
            resources.ApplyResources(this.toggleButtonMousePanMode, "toggleButtonMousePanMode");
            this.toggleButtonMousePanMode.BackgroundImage = null;
            this.toggleButtonMousePanMode.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.toggleButtonMousePanMode.Name = "toggleButtonMousePanMode";
            this.toggleButtonMousePanMode.Click += new System.EventHandler(this.toggleButtonPan_Click);
            // 
            // btnFirstPage
            // 
            this.btnFirstPage.AccessibleDescription = null;
            this.btnFirstPage.AccessibleName = null;
            resources.ApplyResources(this.btnFirstPage, "btnFirstPage");
            this.btnFirstPage.BackgroundImage = null;
            this.btnFirstPage.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.btnFirstPage.Name = "btnFirstPage";
            this.btnFirstPage.Click += new System.EventHandler(this.btnFirstPage_Click);
            // 
            // btnPrevPage
            // 
            this.btnPrevPage.AccessibleDescription = null;
            this.btnPrevPage.AccessibleName = null;
            resources.ApplyResources(this.btnPrevPage, "btnPrevPage");
            this.btnPrevPage.BackgroundImage = null;
            this.btnPrevPage.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.btnPrevPage.Name = "btnPrevPage";
            this.btnPrevPage.Click += new System.EventHandler(this.btnPrevPage_Click);
            // 
            // btnNextPage
            // 
            this.btnNextPage.AccessibleDescription = null;
            this.btnNextPage.AccessibleName = null;
            resources.ApplyResources(this.btnNextPage, "btnNextPage");
            this.btnNextPage.BackgroundImage = null;
            this.btnNextPage.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.btnNextPage.Name = "btnNextPage";
            this.btnNextPage.Click += new System.EventHandler(this.btnNextPage_Click);
            // 
            // btnLastPage
            // 
            this.btnLastPage.AccessibleDescription = null;
            this.btnLastPage.AccessibleName = null;
            resources.ApplyResources(this.btnLastPage, "btnLastPage");
            this.btnLastPage.BackgroundImage = null;
            this.btnLastPage.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.btnLastPage.Name = "btnLastPage";
            this.btnLastPage.Click += new System.EventHandler(this.btnLastPage_Click);
            // 
            // OptionButton
            // 
            this.OptionButton.AccessibleDescription = null;
            this.OptionButton.AccessibleName = null;
            resources.ApplyResources(this.OptionButton, "OptionButton");
            this.OptionButton.BackgroundImage = null;
            this.OptionButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.OptionButton.Name = "OptionButton";
            this.OptionButton.Click += new System.EventHandler(this.OnOptionClick);
            // 
            // AboutButton
            // 
            this.AboutButton.AccessibleDescription = null;
            this.AboutButton.AccessibleName = null;
            resources.ApplyResources(this.AboutButton, "AboutButton");
            this.AboutButton.BackgroundImage = null;
            this.AboutButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.AboutButton.Name = "AboutButton";
            this.AboutButton.Click += new System.EventHandler(this.menuAbout_Click);
            // 
            // m_LeftToolBar
            // 
            this.m_LeftToolBar.AccessibleDescription = null;
            this.m_LeftToolBar.AccessibleName = null;
            resources.ApplyResources(this.m_LeftToolBar, "m_LeftToolBar");
            this.m_LeftToolBar.BackgroundImage = null;
            this.m_LeftToolBar.Font = null;
            this.m_LeftToolBar.GripStyle = ToolStripGripStyle.Hidden;
            this.m_LeftToolBar.Items.AddRange(new ToolStripItem[] {
            this.btn_ToggleThumbListVisibility,
            this.btn_ThumbColumns,
            this.PrintButton,
            this.MailButton,
            this.FaxButton,
            this.toolStripDropDownButtonSignature,
            this.ListButton,
            this.ExitButton});
            this.m_LeftToolBar.Name = "m_LeftToolBar";
            // 
            // btn_ToggleThumbListVisibility
            // 
            this.btn_ToggleThumbListVisibility.AccessibleDescription = null;
            this.btn_ToggleThumbListVisibility.AccessibleName = null;
            resources.ApplyResources(this.btn_ToggleThumbListVisibility, "btn_ToggleThumbListVisibility");
            this.btn_ToggleThumbListVisibility.BackgroundImage = null;
            this.btn_ToggleThumbListVisibility.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.btn_ToggleThumbListVisibility.Name = "btn_ToggleThumbListVisibility";
            this.btn_ToggleThumbListVisibility.Click += new System.EventHandler(this.btn_ToggleThumbListVisibility_Click);
            // 
            // btn_ThumbColumns
            // 
            this.btn_ThumbColumns.AccessibleDescription = null;
            this.btn_ThumbColumns.AccessibleName = null;
            resources.ApplyResources(this.btn_ThumbColumns, "btn_ThumbColumns");
            this.btn_ThumbColumns.BackgroundImage = null;
            this.btn_ThumbColumns.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.btn_ThumbColumns.DropDownItems.AddRange(new ToolStripItem[] {
            this.btn_ThumbSize1Column,
            this.btn_ThumbSize2Column});
            this.btn_ThumbColumns.Name = "btn_ThumbColumns";
            // 
            // btn_ThumbSize1Column
            // 
            this.btn_ThumbSize1Column.AccessibleDescription = null;
            this.btn_ThumbSize1Column.AccessibleName = null;
            resources.ApplyResources(this.btn_ThumbSize1Column, "btn_ThumbSize1Column");
            this.btn_ThumbSize1Column.BackgroundImage = null;
            this.btn_ThumbSize1Column.Name = "btn_ThumbSize1Column";
            this.btn_ThumbSize1Column.ShortcutKeyDisplayString = null;
            this.btn_ThumbSize1Column.Click += new System.EventHandler(this.btn_ThumbSize1Column_Click);
            // 
            // btn_ThumbSize2Column
            // 
            this.btn_ThumbSize2Column.AccessibleDescription = null;
            this.btn_ThumbSize2Column.AccessibleName = null;
            resources.ApplyResources(this.btn_ThumbSize2Column, "v");
            this.btn_ThumbSize2Column.BackgroundImage = null;
            this.btn_ThumbSize2Column.Name = "v";
            this.btn_ThumbSize2Column.ShortcutKeyDisplayString = null;
            this.btn_ThumbSize2Column.Click += new System.EventHandler(this.btn_ThumbSize2Column_Click);
            // 
            // PrintButton
            // 
            this.PrintButton.AccessibleDescription = null;
            this.PrintButton.AccessibleName = null;
            resources.ApplyResources(this.PrintButton, "PrintButton");
            this.PrintButton.BackgroundImage = null;
            this.PrintButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.PrintButton.Name = "PrintButton";
            this.PrintButton.Click += new System.EventHandler(this.menuPrint_Click);
            // 
            // MailButton
            // 
            this.MailButton.AccessibleDescription = null;
            this.MailButton.AccessibleName = null;
            resources.ApplyResources(this.MailButton, "MailButton");
            this.MailButton.BackgroundImage = null;
            this.MailButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.MailButton.Name = "MailButton";
            this.MailButton.Click += new System.EventHandler(this.btnMail_Click);
            // 
            // FaxButton
            // 
            this.FaxButton.AccessibleDescription = null;
            this.FaxButton.AccessibleName = null;
            resources.ApplyResources(this.FaxButton, "FaxButton");
            this.FaxButton.BackgroundImage = null;
            this.FaxButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.FaxButton.Name = "FaxButton";
            this.FaxButton.Click += new System.EventHandler(this.OnFaxClicked);
            // 
            // toolStripDropDownButtonSignature
            // 
            this.toolStripDropDownButtonSignature.AccessibleDescription = null;
            this.toolStripDropDownButtonSignature.AccessibleName = null;
            resources.ApplyResources(this.toolStripDropDownButtonSignature, "toolStripDropDownButtonSignature");
            this.toolStripDropDownButtonSignature.BackgroundImage = null;
            this.toolStripDropDownButtonSignature.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.toolStripDropDownButtonSignature.DropDownItems.AddRange(new ToolStripItem[] {
            this.signatureToolStripMenuItem,
            this.nextSignatureToolStripMenuItem});
            this.toolStripDropDownButtonSignature.Name = "toolStripDropDownButtonSignature";
            // 
            // signatureToolStripMenuItem
            // 
            this.signatureToolStripMenuItem.AccessibleDescription = null;
            this.signatureToolStripMenuItem.AccessibleName = null;
            resources.ApplyResources(this.signatureToolStripMenuItem, "signatureToolStripMenuItem");
            this.signatureToolStripMenuItem.BackgroundImage = null;
            this.signatureToolStripMenuItem.Name = "signatureToolStripMenuItem";
            this.signatureToolStripMenuItem.ShortcutKeyDisplayString = null;
            this.signatureToolStripMenuItem.Click += new System.EventHandler(this.OnSignClick);
            // 
            // nextSignatureToolStripMenuItem
            // 
            this.nextSignatureToolStripMenuItem.AccessibleDescription = null;
            this.nextSignatureToolStripMenuItem.AccessibleName = null;
            resources.ApplyResources(this.nextSignatureToolStripMenuItem, "nextSignatureToolStripMenuItem");
            this.nextSignatureToolStripMenuItem.BackgroundImage = null;
            this.nextSignatureToolStripMenuItem.Name = "nextSignatureToolStripMenuItem";
            this.nextSignatureToolStripMenuItem.ShortcutKeyDisplayString = null;
            this.nextSignatureToolStripMenuItem.Click += new System.EventHandler(this.NextSignClick);
            // 
            // ListButton
            // 
            this.ListButton.AccessibleDescription = null;
            this.ListButton.AccessibleName = null;
            resources.ApplyResources(this.ListButton, "ListButton");
            this.ListButton.BackgroundImage = null;
            this.ListButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.ListButton.Name = "ListButton";
            this.ListButton.Click += new System.EventHandler(this.OnListClick);
            // 
            // ExitButton
            // 
            this.ExitButton.AccessibleDescription = null;
            this.ExitButton.AccessibleName = null;
            resources.ApplyResources(this.ExitButton, "ExitButton");
            this.ExitButton.BackgroundImage = null;
            this.ExitButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.ExitButton.Name = "ExitButton";
            this.ExitButton.Click += new System.EventHandler(this.menuExit_Click);
            // 
            // statusStrip1
            // 
            this.statusStrip1.AccessibleDescription = null;
            this.statusStrip1.AccessibleName = null;
            resources.ApplyResources(this.statusStrip1, "statusStrip1");
            this.statusStrip1.BackgroundImage = null;
            this.statusStrip1.Font = null;
            this.statusStrip1.Items.AddRange(new ToolStripItem[] {
            this.m_Status,
            this.m_Format,
            this.temp_placeholder,
            this.m_ProgressBar,
            this.m_PageInfo});
            this.statusStrip1.Name = "statusStrip1";
            // 
            // m_Status
            // 
            this.m_Status.AccessibleDescription = null;
            this.m_Status.AccessibleName = null;
            resources.ApplyResources(this.m_Status, "m_Status");
            this.m_Status.BackgroundImage = null;
            this.m_Status.BorderSides = ToolStripStatusLabelBorderSides.All;
            this.m_Status.Name = "m_Status";
            this.m_Status.Spring = true;
            // 
            // m_Format
            // 
            this.m_Format.AccessibleDescription = null;
            this.m_Format.AccessibleName = null;
            resources.ApplyResources(this.m_Format, "m_Format");
            this.m_Format.BackgroundImage = null;
            this.m_Format.BorderSides = ToolStripStatusLabelBorderSides.All;
            this.m_Format.Name = "m_Format";
            // 
            // temp_placeholder
            // 
            this.temp_placeholder.AccessibleDescription = null;
            this.temp_placeholder.AccessibleName = null;
            resources.ApplyResources(this.temp_placeholder, "temp_placeholder");
            this.temp_placeholder.BackgroundImage = null;
            this.temp_placeholder.BorderSides = ToolStripStatusLabelBorderSides.All;
            this.temp_placeholder.Name = "temp_placeholder";
            this.temp_placeholder.Spring = true;
            // 
            // m_ProgressBar
            // 
            this.m_ProgressBar.AccessibleDescription = null;
            this.m_ProgressBar.AccessibleName = null;
            resources.ApplyResources(this.m_ProgressBar, "m_ProgressBar");
            this.m_ProgressBar.Name = "m_ProgressBar";
            // 
            // m_PageInfo
            // 
            this.m_PageInfo.AccessibleDescription = null;
            this.m_PageInfo.AccessibleName = null;
            resources.ApplyResources(this.m_PageInfo, "m_PageInfo");
            this.m_PageInfo.BackgroundImage = null;
            this.m_PageInfo.DisplayStyle = ToolStripItemDisplayStyle.Text;
            this.m_PageInfo.Name = "m_PageInfo";
            // 
            // m_viewer
            // 
            this.m_viewer.AccessibleDescription = null;
            this.m_viewer.AccessibleName = null;
            resources.ApplyResources(this.m_viewer, "m_viewer");
            this.m_viewer.AnnotationEnabled = true;
            this.m_viewer.BackgroundImage = null;
            this.m_viewer.Cursor = Cursors.Default;
            this.m_viewer.DocInfoVisible = false;
            this.m_viewer.InputFileName = "";
            this.m_viewer.Font = null;
            this.m_viewer.HighlightFormFields = false;
            this.m_viewer.ImageQuality = RenderQuality.High;
            this.m_viewer.IsAutoSaveAnnoAndForm = true;
            this.m_viewer.IsCenterPageCanvas = true;
            this.m_viewer.IsDocumentChanged = false;
            this.m_viewer.IsStandAlone = true;
            this.m_viewer.Layers = null;
            this.m_viewer.LineThickness = 10;
            this.m_viewer.MarkerColor = System.Drawing.Color.Yellow;
            this.m_viewer.Name = "m_viewer";
            this.m_viewer.NoteFontName = "Arial";
            this.m_viewer.NoteFontSize = 12;
            this.m_viewer.NoteTransparent = 100;
            this.m_viewer.PageScaleMode = PageScaleMode.Automatic;
            this.m_viewer.PageViewMode = PageViewMode.SinglePageScrolling;
            this.m_viewer.StampID = "";
            this.m_viewer.Tag = "Alvavex Viewer";
            this.m_viewer.TextQuality = RenderQuality.High;
            this.m_viewer.NavBarMode = NavBarMode.None;
            this.m_viewer.ThumbnailScale = 0.2f;
            this.m_viewer.UseDragDrop = false;
            this.m_viewer.ViewerMode = ViewerMode.None;
            this.m_viewer.ZoomFactor = 1F;
            this.m_viewer.Load += new System.EventHandler(this.m_viewer_Load);
            this.m_viewer.OnFileCompleted += new Alvavex.EvteVia.ViewerEventHandler(this.viewer_OnFileCompleted);
            this.m_viewer.OnNewFile += new Alvavex.EvteVia.ViewerEventHandler(this.viewer_OnNewFile);
            this.m_viewer.OnPageCompleted += new Alvavex.EvteVia.ViewerEventHandler(this.m_viewer_OnPageCompleted);
            this.m_viewer.OnPageScaleModeChanged += new Alvavex.EvteVia.ViewerEventHandler(this.viewer_OnPageScaleModeChanged);
            this.m_viewer.OnPageViewed += new Alvavex.EvteVia.ViewerEventHandler(this.m_Viewer_OnPageViewed);
            this.m_viewer.OnPageViewModeChanged += new Alvavex.EvteVia.ViewerEventHandler(this.viewer_OnPageViewModeChanged);
            this.m_viewer.OnScaleChanged += new Alvavex.EvteVia.ViewerEventHandler(this.viewer_OnZoomFactorChanged);
            this.m_viewer.OnViewerModeChanged += new Alvavex.EvteVia.ViewerEventHandler(this.viewer_OnViewerModeChanged);
            // 
            // m_OpenFileDialog
            // 
            resources.ApplyResources(this.m_OpenFileDialog, "m_OpenFileDialog");
            // 
            // AlvavexBridgeForm
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackgroundImage = null;
            this.Controls.Add(this.m_viewer);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.m_LeftToolBar);
            this.Controls.Add(this.m_ToolStrip);
            this.Controls.Add(this.menuStrip1);
            this.Font = null;
            this.Icon = null;
            this.KeyPreview = true;
            this.MainMenuStrip = this.menuStrip1;
            this.Name = "AlvavexBridgeForm";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ViewerFrame_FormClosing);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.ViewerFrame_KeyDown);
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.m_ToolStrip.ResumeLayout(false);
            this.m_ToolStrip.PerformLayout();
            this.m_LeftToolBar.ResumeLayout(false);
            this.m_LeftToolBar.PerformLayout();
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion




        /// <summary>
        /// Wired to the viewer's Load event and does nothing.
        /// </summary>
        private void m_viewer_Load(object sender, System.EventArgs e)
        {

        }
        // Events

        private void toggleButtonSinglePage_Click(object sender, System.EventArgs e)
        {
            // Only changes the viewer's mode; the button checks are updated in
            // viewer_OnPageViewModeChanged.
            m_viewer.PageViewMode = PageViewMode.SinglePage;
        }

        private void toggleButtonDoublePages_Click(object sender, System.EventArgs e)
        {
            m_viewer.PageViewMode = PageViewMode.OpposedPages;
        }

        private void toggleButtonSinglePageScrolling_Click(object sender, System.EventArgs e)
        {
            m_viewer.PageViewMode = PageViewMode.SinglePageScrolling;
        }

        private void toggleButtonDoublePagesScrolling_Click(object sender, System.EventArgs e)
        {
            m_viewer.PageViewMode = PageViewMode.OpposedPagesScrolling;
        }

        private void toggleButtonFitHeight_Click(object sender, System.EventArgs e)
        {
            // Check states for both fit buttons are set from viewer_OnPageScaleModeChanged.
            m_viewer.PageScaleMode = PageScaleMode.FitHeight;
        }

        private void toggleButtonFitWidth_Click(object sender, System.EventArgs e)
        {
            m_viewer.PageScaleMode = PageScaleMode.FitWidth;
        }

        private void btnZoomIn_Click(object sender, System.EventArgs e)
        {
            // Adds 0.1 with no upper limit, e.g. a zoom of 1.0 becomes 1.1. The combo text is
            // refreshed by viewer_OnZoomFactorChanged.
            m_viewer.ZoomFactor = m_viewer.ZoomFactor + (float)0.1;
        }

        private void btnZoomOut_Click(object sender, System.EventArgs e)
        {
            float newval = m_viewer.ZoomFactor - (float)0.1;

            // A result of zero or less is dropped and the zoom stays as it was, e.g. 0.05 would
            // give -0.05.
            if (newval > 0.0)
            {
                m_viewer.ZoomFactor = newval;
            }
        }

        private void toggleButtonZoomSelect_Click(object sender, System.EventArgs e)
        {
            // Zoom toggles with None; any other mode, such as Hand, switches to Zoom.
            if (m_viewer.ViewerMode == ViewerMode.Zoom)
                m_viewer.ViewerMode = ViewerMode.None;
            else
                m_viewer.ViewerMode = ViewerMode.Zoom;
        }

        private void btnLastPage_Click(object sender, System.EventArgs e)
        {
            // The four page buttons call the IViewer navigation methods; Ctrl+PageUp/PageDown,
            // Home and End in ViewerFrame_KeyDown reach the same calls.
            m_iViewer.GotoLastPage();
        }

        private void btnNextPage_Click(object sender, System.EventArgs e)
        {
            m_iViewer.GotoNextPage();
        }

        private void btnPrevPage_Click(object sender, System.EventArgs e)
        {
            m_iViewer.GotoPreviousPage();
        }

        private void btnFirstPage_Click(object sender, System.EventArgs e)
        {
            m_iViewer.GotoFirstPage();
        }

        private void cmbZoomFactor_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // Picking a list entry applies it at once, while typed text waits for Enter in
            // cmbZoomFactor_KeyDown.
            SetNewZoomFactor();
        }

        private void cmbZoomFactor_KeyDown(object sender, KeyEventArgs e)
        {
            // Only Enter applies typed text, so partly typed numbers are not parsed on every key.
            if (e.KeyValue == (int)System.Windows.Forms.Keys.Enter)
            {
                SetNewZoomFactor();
            }
        }

        /// <summary>
        /// Reads the zoom combo text: one of the three named entries or a percentage, with or
        /// without "%", e.g. "150%" gives ZoomFactor 1.5. Complete page and dual page switch
        /// between single and opposed layouts, keeping the scrolling choice, before fitting.
        /// </summary>
        private void SetNewZoomFactor()
        {
            try
            {
                // Removing "%" lets "150%", "150" and the text viewer_OnZoomFactorChanged writes,
                // such as "150.00%", all parse alike.
                string str = cmbZoomFactor.Text.Replace("%", "");
                // The named entries are compared ignoring case and after "%" removal, so they are
                // checked before any number parsing.
                if (string.Compare(str, strZoomPageWidth, true) == 0)
                {
                    m_viewer.PageScaleMode = PageScaleMode.FitWidth;
                }
                else if (string.Compare(str, strZoomCompletePage, true) == 0)
                {
                    // Complete page turns opposed layouts into their single-page form, keeps
                    // single layouts as they are, then lets SetBestFit choose the scale.
                    if (m_viewer.PageViewMode == PageViewMode.OpposedPages)
                        m_viewer.PageViewMode = PageViewMode.SinglePage;
                    else if (m_viewer.PageViewMode == PageViewMode.OpposedPagesScrolling)
                        m_viewer.PageViewMode = PageViewMode.SinglePageScrolling;
                    m_viewer.SetBestFit();
                }
                else if (string.Compare(str, strZoomDualPage, true) == 0)
                {
                    // Dual page does the reverse of complete page, turning single layouts into
                    // opposed ones before fitting.
                    if (m_viewer.PageViewMode == PageViewMode.SinglePage)
                        m_viewer.PageViewMode = PageViewMode.OpposedPages;
                    else if (m_viewer.PageViewMode == PageViewMode.SinglePageScrolling)
                        m_viewer.PageViewMode = PageViewMode.OpposedPagesScrolling;
                    m_viewer.SetBestFit();
                }
                else
                {
                    // Text that is not a number throws and is logged below; zero or less is ignored.
                    float newZoom = Convert.ToSingle(str) / 100;
                    if (newZoom > 0)
                        m_viewer.ZoomFactor = newZoom;
                }
            }
            catch (Exception ex)
            {
                // Parse failures and viewer errors are logged and swallowed, so the zoom stays
                // unchanged and the combo keeps the rejected text.
                Logger.GetGUILogger().Error("AlvavexBridgeForm.SetNewZoomFactor", ex);
            }
        }

        private void menuPrint_Click(object sender, System.EventArgs e)
        {
            // Opens the current document's print dialog.
            m_iViewer.CurrentDocument.PrintUI(true, "");
        }

        private void viewer_OnNewFile(object sender, ViewerEventArgs e)
        {
            ViewerEventArgs args = e;
            string txt;
            // With no event data the title, status labels and progress bar are left untouched.
            if (args == null)
            {
                return;
            }
            // PropertyValue carries the new file name; an empty name means no file is open.
            txt = args.PropertyValue.ToString();

            if (m_Status != null)
            {
                m_Status.Text = args.PropertyValue.ToString();
            }

            //This is just for display purposes, the oem code computes the actual format
            if (m_Format != null)
            {
                m_Format.Text = (string)args.Tag == MimeType.PDF.ToString("g") ? "" : args.Tag.ToString();
            }

            // For example, a name ending in report.pdf gives the title "report.pdf - EvteVia";
            // with no file the title is just the product name.
            if (txt.Length == 0)
            {
                this.Text = "EvteVia";
            }
            else
            {
                this.Text = Path.GetFileName(txt) + " - EvteVia";
            }

            // -2 hides the progress bar when there is no file, while -1 shows it empty for a file
            // that is about to load; see SetProgressValue.
            int nval;
            if (txt.Length == 0)
            {
                nval = -2;
            }
            else
            {
                nval = -1;
            }

            this.SetProgressValue(nval, 0);
            // Clears the page label until OnPageCompleted reports pages.
            this.SetPageInfo(0, 0);
        }

        private void viewer_OnPageScaleModeChanged(object sender, ViewerEventArgs e)
        {
            ViewerEventArgs args = e;
            if (args == null)
            {
                return;
            }
            // The mode is read from the viewer rather than from args. Modes other than the two fit
            // modes, such as Automatic, leave both fit buttons unchecked.
            PageScaleMode mode = m_viewer.PageScaleMode;
            toggleButtonFitWidth.Checked = (mode == PageScaleMode.FitWidth) ? true : false;
            toggleButtonFitHeight.Checked = (mode == PageScaleMode.FitHeight) ? true : false;
        }

        private void viewer_OnPageViewModeChanged(object sender, ViewerEventArgs e)
        {
            PageViewMode mode;
            ViewerEventArgs args = e;

            if (args == null)
            {
                return;
            }
            // PropertyValue must be a boxed PageViewMode, or the cast throws. Exactly one of the
            // four layout buttons ends up checked for the four known modes.
            mode = (PageViewMode)args.PropertyValue;
            toggleButtonSinglePage.Checked = (mode == PageViewMode.SinglePage) ? true : false;
            toggleButtonDoublePage.Checked = (mode == PageViewMode.OpposedPages) ? true : false;
            toggleButtonSinglePageCont.Checked = (mode == PageViewMode.SinglePageScrolling) ? true : false;
            toggleButtonDoublePageCont.Checked = (mode == PageViewMode.OpposedPagesScrolling) ? true : false;
        }

        private void viewer_OnViewerModeChanged(object sender, ViewerEventArgs e)
        {
            ViewerMode mode;
            ViewerEventArgs args = e;

            if (args == null)
            {
                return;
            }

            mode = (ViewerMode)args.PropertyValue;

            // None checks the command-mode button, Zoom the zoom-select button and Hand the pan
            // button; any other mode leaves all three unchecked.
            toggleButtonMouseCommandMode.Checked = (mode == ViewerMode.None) ? true : false;
            toggleButtonZoomSelect.Checked = (mode == ViewerMode.Zoom) ? true : false;
            toggleButtonMousePanMode.Checked = (mode == ViewerMode.Hand) ? true : false;
        }

        private void viewer_OnZoomFactorChanged(object sender, ViewerEventArgs e)
        {
            ViewerEventArgs args = e;
            string txt;
            if (args == null)
            {
                return;
            }

            // The unboxing cast needs PropertyValue to hold a float exactly; a boxed double or int
            // would throw.
            float fval = (float)args.PropertyValue;

            // The custom format drops leading zeros, so 1.5 gives "150.00%" and 0.005 gives
            // ".50%". SetNewZoomFactor removes the "%" again when this text is applied.
            txt = string.Format("{0:#######.00}%", (float)(fval * 100.0));

            cmbZoomFactor.Text = txt;
        }

        private void m_viewer_OnPageCompleted(object sender, ViewerEventArgs e)
        {
            ViewerEventArgs args = e;
            if (args == null)
            {
                return;
            }
            // PropertyValue is the page just finished and Tag the page total; both must be boxed
            // ints.
            int curr = (int)args.PropertyValue;
            int sum = (int)args.Tag;

            SetPageInfo(curr, sum);

            // Zero and negative page numbers only update the label, because SetProgressValue gives
            // -1 and -2 their own meaning.
            if (curr > 0)
            {
                SetProgressValue(curr, sum);
            }
        }

        private void viewer_OnFileCompleted(object sender, ViewerEventArgs e)
        {
            ViewerEventArgs args = e;
            if (args == null)
            {
                return;
            }
            int curr = (int)args.PropertyValue;
            int sum = (int)args.Tag;

            // Loading is finished, so the page label is cleared and the progress bar hidden,
            // whatever page numbers the event carries.
            SetPageInfo(0, 0);
            SetProgressValue(-2, 0);
        }

        private void m_Viewer_OnPageViewed(object sender, ViewerEventArgs e)
        {
            string[] strPageInfo = null;
            string s = (string)e.PropertyValue;
            char[] div = new char[1];
            div[0] = (char)0x3B;
            // The viewed-page string is split on the single divider character held in div.
            strPageInfo = s.Split(div);

            // Two parts give "first/total" and three parts give "first-last/total"; any other
            // count leaves the label unchanged.
            if (strPageInfo.Length == 2)
            {
                this.m_PageInfo.Text = strPageInfo[0] + @"/" + strPageInfo[1];
            }
            else if (strPageInfo.Length == 3)
            {
                m_PageInfo.Text = strPageInfo[0] + "-" + strPageInfo[1] + "/" + strPageInfo[2];
            }
        }




        private void SetPageInfo(int curr, int sum)
        {
            object[] parameter = new object[2];

            // Invoke runs the call synchronously on the UI thread that owns the form, then this
            // call returns without touching the label itself.
            if (this.InvokeRequired == true)
            {
                Delegate del = new SetPageInfoDelegate(this.SetPageInfo);
                parameter[0] = curr;
                parameter[1] = sum;
                this.Invoke(del, parameter);
                return;
            }

            // For example, (2, 7) shows "2/7", (2, 0) shows "2" and (0, 0) clears the label.
            if (sum != 0)
            {
                m_PageInfo.Text = curr.ToString() + @"/" + sum.ToString();
            }
            else if (curr != 0)
            {
                this.m_PageInfo.Text = curr.ToString();
            }
            else
            {
                this.m_PageInfo.Text = "";
            }
        }




        /// <summary>
        /// Callable from viewer worker threads like SetPageInfo. -2 (no file, or loading done)
        /// hides the bar, -1 (a file is starting to load) empties it, and a page number shows
        /// curr of sum.
        /// </summary>
        private void SetProgressValue(int curr, int sum)
        {
            if (this.InvokeRequired == true)
            {
                this.Invoke(new SetProgressValueDelegate(this.SetProgressValue), new object[] { curr, sum });
                return;
            }

            // The bar is visible for any value except -2; a current value of 0 shows the bar and
            // changes neither its value nor its maximum.
            m_ProgressBar.Visible = (curr != -2);
            if (curr == -1)
            {
                m_ProgressBar.Value = 0;
            }
            else if (curr > 0)
            {
                // Maximum is set before Value so that a larger total is already in place when the
                // new value is range-checked against it.
                m_ProgressBar.Maximum = sum;
                m_ProgressBar.Value = curr;
            }
        }

        private void toggleButtonMouseCommandMode_Click(object sender, System.EventArgs e)
        {
            // Always sets None; unlike the zoom and pan buttons, a second click does not toggle
            // anything.
            m_viewer.ViewerMode = ViewerMode.None;
        }

        private void toggleButtonPan_Click(object sender, System.EventArgs e)
        {
            // Hand toggles with None; any other mode, such as Zoom, switches to Hand.
            if (m_viewer.ViewerMode == ViewerMode.Hand)
            {
                m_viewer.ViewerMode = ViewerMode.None;
            }
            else
            {
                m_viewer.ViewerMode = ViewerMode.Hand;
            }
        }




        private void menuSearch_Click(object sender, System.EventArgs e)
        {
            // Search and Go To open the viewer's own dialogs; Ctrl+F and Ctrl+G in
            // ViewerFrame_KeyDown call the same methods.
            m_iViewer.SearchUI();
        }

        private void menuGoTo_Click(object sender, System.EventArgs e)
        {
            m_iViewer.GotoPageUI();
        }

        private void menuAbout_Click(object sender, System.EventArgs e)
        {

        }

        private void menuExit_Click(object sender, System.EventArgs e)
        {
            // Close raises FormClosing, which can still cancel the close.
            this.Close();
        }

        /// <summary>
        /// A document that refuses to close, for example when the user cancels its save prompt,
        /// keeps the form open.
        /// </summary>
        private void ViewerFrame_FormClosing(object sender, FormClosingEventArgs e)
        {
            // CloseOpenDocuments returns false when a document does not close.
            if (!m_viewer.CloseOpenDocuments())
            {
                e.Cancel = true;
            }
        }

        private void speichernToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            // Saves the current document through the viewer.
            m_viewer.Save();
        }


        private void speichernUnterToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            string sFileName;

            // Without a loaded document, Save As does nothing.
            if (!m_viewer.DocumentLoaded)
                return;

            // A name given through SetOutputFileName takes priority over the viewer's current file
            // name.
            if (m_OutputFileName == null)
                sFileName = m_iViewer.FileName;
            else
            {
                sFileName = m_OutputFileName;
            }

            // The suggested name and the PDF type are handed to the viewer's save dialog.
            m_iViewer.SaveUI(sFileName, MimeType.PDF);

            return;
        }

        private void btn_ToggleThumbListVisibility_Click(object sender, System.EventArgs e)
        {
            // Switches between thumbnails and no navigation bar; any other bar mode switches to
            // thumbnails.
            m_viewer.NavBarMode = (m_viewer.NavBarMode == NavBarMode.Thumbnails) ? NavBarMode.None : NavBarMode.Thumbnails;
        }

        private void btn_ThumbSize1Column_Click(object sender, System.EventArgs e)
        {
            // Passes the column count from the menu entry, 1 here and 2 in the next handler.
            m_viewer.ResizeThumbnails(1);
        }

        private void btn_ThumbSize2Column_Click(object sender, System.EventArgs e)
        {
            m_viewer.ResizeThumbnails(2);
        }

        private void btnMail_Click(object sender, System.EventArgs e)
        {
            // Opens the viewer's send-mail dialog for the current document.
            m_viewer.OpenSendMailDlg();
        }

        /// <summary>
        /// Empty handlers for the fax, options, signature and list items that the constructor
        /// disables.
        /// </summary>
        private void OnFaxClicked(object sender, System.EventArgs e)
        {
        }


        private void OnOptionClick(object sender, System.EventArgs e)
        {
        }

        private void OnSignClick(object sender, System.EventArgs e)
        {
        }

        private void NextSignClick(object sender, System.EventArgs e)
        {
        }

        private void OnListClick(object sender, System.EventArgs e)
        {
        }

        private void menuOpen_Click(object sender, System.EventArgs e)
        {
            // Clearing FileName keeps the previous pick from being preselected in the dialog.
            m_OpenFileDialog.FileName = "";
            // Fourteen description|pattern pairs joined by "|"; several patterns in one entry are
            // separated by ";". The two combined entries cover the graphics formats and every
            // supported format.
            m_OpenFileDialog.Filter = "Pdf Format" + " (*.pdf) |*.pdf|" + "Rich TextFormat" + " (*.rtf) |*.rtf|" + "ASCII Text" + " (*.txt) |*.txt|" + "Outlook" + " (*.msg) |*.msg|" + "Windows Bitmap" + " (*.bmp) |*.bmp|" + "Portable Network Graphics" + " (*.png) |*.png|" + "Tag Image File Format" + " (*.tif, *.tiff)|*.tif;*.tiff|" + "JPEG" + " (*.JPEG, *.JPG, *.JFIF)|*.jpg;*.jpeg;*.jfif|" + "Graphics Interchange Format" + " (*.gif) |*.gif|" + "Windows Enhanced Metafile" + " (*.emf) |*.emf|" + "Windows Metafile" + " (*.wmf) |*.wmf|" + "Graphics Formats" + " (*.tif, *.tiff, *.bmp, *.jpg, *jpeg, *.png, *.gif, *.emf, *.wmf)|*.tif;*.tiff;*.bmp;*.jpg;*jpeg;*.png;*.gif;*.emf;*.wmf|" + "All Supported Formats " + " (*.pdf, *.rtf, *.txt, *.msg, *.tif, *.tiff, *.bmp, *.jpg, *jpeg, *.png, *.gif, *.emf, *.wmf)|*.pdf;*.rtf;*.txt;*.msg;*.tif;*.tiff;*.bmp;*.jpg;*jpeg;*.png;*.gif;*.emf;*.wmf|" + "All Files" + " (*.*) |*.*";
            if (m_OpenFileDialog.ShowDialog() == DialogResult.OK)
            {
                // The PDF type is passed whatever kind of file was picked.
                DisplayFile(m_OpenFileDialog.FileName, MimeType.PDF);
            }
        }

        private void DisplayFile(String fileName, MimeType mimeType)
        {
            // Setting InputFileName hands the file to the viewer, and m_filename keeps the name
            // for ShowForm().
            this.m_viewer.InputFileName = fileName;
            this.m_filename = fileName;
        }

        private void ViewerFrame_KeyDown(object sender, KeyEventArgs e)
        {
            // KeyPreview is true, so the form gets these keys before the focused child control
            // does.
            if (e.KeyCode == System.Windows.Forms.Keys.Up)
            {
                m_iViewer.ScrollUp();
                return;
            }
            if (e.KeyCode == System.Windows.Forms.Keys.Down)
            {
                m_iViewer.ScrollDown();
                return;
            }
            if (e.KeyCode == System.Windows.Forms.Keys.PageUp)
            {
                // ModifierKeys must equal Control exactly, so Ctrl+Shift+PageUp scrolls instead of
                // changing pages.
                if (System.Windows.Forms.Control.ModifierKeys == System.Windows.Forms.Keys.Control)
                {
                    m_iViewer.GotoPreviousPage();
                    e.Handled = true;
                }
                else
                {
                    m_iViewer.ScrollPageUp();
                }
                return;
            }

            // Keys.Next is the PageDown key, handled like PageUp with the directions reversed.
            if (e.KeyCode == System.Windows.Forms.Keys.Next)
            {
                if (System.Windows.Forms.Control.ModifierKeys == System.Windows.Forms.Keys.Control)
                {
                    m_iViewer.GotoNextPage();
                    e.Handled = true;
                }
                else
                {
                    m_iViewer.ScrollPageDown();
                }
                return;
            }
            if (e.KeyCode == System.Windows.Forms.Keys.Home)
            {
                // While a form field has focus, Home and End are left to the field's text editing.
                if (m_viewer.FormFieldHasFocus() == false)
                {
                    m_iViewer.GotoFirstPage();
                }
                return;
            }
            if (e.KeyCode == System.Windows.Forms.Keys.End)
            {
                if (m_viewer.FormFieldHasFocus() == false)
                {
                    m_iViewer.GotoLastPage();
                }
                return;
            }

            if (e.KeyCode == System.Windows.Forms.Keys.Add ||
                e.KeyCode == System.Windows.Forms.Keys.Oemplus)
            {
                // Both the keypad and main-row plus and minus keys reuse the toolbar handlers,
                // which ignore their arguments, so null is passed.
                this.btnZoomIn_Click(null, null);
                return;
            }
            if (e.KeyCode == System.Windows.Forms.Keys.Subtract ||
                e.KeyCode == System.Windows.Forms.Keys.OemMinus)
            {
                this.btnZoomOut_Click(null, null);
                return;
            }
            // G and F act only with Control alone; otherwise they fall through and stay unhandled.
            if (e.KeyCode == System.Windows.Forms.Keys.G)
            {
                if (System.Windows.Forms.Control.ModifierKeys == System.Windows.Forms.Keys.Control)
                {
                    m_iViewer.GotoPageUI();
                    e.Handled = true;
                    return;
                }
            }
            if (e.KeyCode == System.Windows.Forms.Keys.F)
            {
                if (System.Windows.Forms.Control.ModifierKeys == System.Windows.Forms.Keys.Control)
                {
                    m_iViewer.SearchUI();
                    e.Handled = true;
                    return;
                }
            }
            return;
        }





        protected override Boolean ProcessDialogKey(System.Windows.Forms.Keys keyData)
        {
            // Returning false stops Up and Down from being used to move focus between controls, so
            // they arrive as key events and reach the scrolling in ViewerFrame_KeyDown.
            if ((keyData == System.Windows.Forms.Keys.Up) || (keyData == System.Windows.Forms.Keys.Down))
                return false;
            return base.ProcessDialogKey(keyData);
        }


        public IntPtr GetHandle()
        {
            // CreateControl forces the window handle to exist, applying CreateParams, so the
            // returned handle is valid before the form is shown.
            this.CreateControl();
            return this.Handle;
        }


        public void ShowForm(IntPtr hWndOwner, Boolean Modal)
        {
            NativeWindow myOwner = null;
            IWin32Window owner = null;
            IViewer iv = null;
            iv = m_viewer;
            // Fits and renders the document before showing, so the first paint already has
            // content.
            m_viewer.SetBestFit();
            iv.Render();

            // A nonzero handle is wrapped in a NativeWindow so it can act as the IWin32Window
            // owner; a zero handle shows the form modally with no owner and ignores Modal.
            if (hWndOwner != (IntPtr)0)
            {
                myOwner = new NativeWindow();
                myOwner.AssignHandle(hWndOwner);
                owner = myOwner;

                // Modal shows the form as a dialog of the owner, while the other branch runs the
                // form in its own message loop without the owner; both calls block until the form
                // closes.
                if (Modal == true)
                    this.ShowDialog(owner);
                else
                    Application.Run(this);
            }
            else
                this.ShowDialog();
        }

        public void ShowForm()
        {
            IViewer iv = null;
            iv = m_viewer;
            m_viewer.SetBestFit();

            // Opens the name stored by SetFileName or DisplayFile, then blocks in Application.Run
            // until the form closes.
            m_viewer.Open(m_filename);
            Application.Run(this);
        }

        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams cp = null;

                cp = base.CreateParams;
                // A nonzero value replaces the whole Style or ExStyle value rather than adding
                // bits to the default.
                if (m_style != 0)
                {
                    cp.Style = m_style;
                }
                if (m_exstyle != 0)
                {
                    cp.ExStyle = m_exstyle;
                }
                return cp;
            }
        }

        /// <summary>
        /// Returns the embedded viewer control itself.
        /// </summary>
        public Alvavex.EvteVia.Viewer GetViewer()
        {
            Alvavex.EvteVia.Viewer v = m_viewer;
            return v;
        }

        public void SetFileName(String strFileName)
        {
            IViewer iv = null;
            iv = this.m_viewer;

            // Only stores the name; the file is opened by ShowForm().
            this.m_filename = strFileName;
        }

        public void SetOutputFileName(String strFileName)
        {
            // Read by Save As as the suggested file name.
            this.m_OutputFileName = strFileName;
        }

        public void SetPageSize(int newzoomfactor)
        {
            // Values 1 to 3 only put a named entry's text into the combo and do not call
            // SetNewZoomFactor themselves. Other values are percentages, so 1, 2 and 3 can never
            // mean a zoom of 1 to 3 percent.
            switch (newzoomfactor)
            {
                case 1:
                    cmbZoomFactor.Text = strZoomCompletePage;
                    break;

                case 2:
                    cmbZoomFactor.Text = strZoomDualPage;
                    break;

                case 3:
                    cmbZoomFactor.Text = strZoomPageWidth;
                    break;

                default:
                    // For example, 150 gives 1.5, while zero or a negative value gives 1.0.
                    float scalefactor = (float)((newzoomfactor > 0) ? newzoomfactor / 100.0 : 1.0);
                    m_viewer.ZoomFactor = scalefactor;
                    break;
            }
        }

        public void CloseForm()
        {
            Delegate del = null;

            // Lets another thread close the form; Invoke waits until the close has run on the UI
            // thread.
            if (this.InvokeRequired == true)
            {
                del = new CloseFormDelegate(this.CloseForm);
                this.Invoke(del);
                return;
            }

            this.Close();
        }

        public void SetIndexedProperty(String prop, String value)
        {
            // For example, "CVWFormField-Value.3" sets field 3 to value; any other name, sub-name
            // or a missing index is ignored silently.
            if (getIndexedPropertyName(prop) == "CVWFormField")
            {
                if (getIndexedPropertySubName(prop) == "Value")
                {
                    int i = getIndexedPropertyIndex(prop);
                    if (i >= 0)
                    {
                        m_viewer.SetFieldValue(i, value);
                    }
                }
            }
        }

        public String GetIndexedProperty(String prop)
        {
            String retVal = "";
            int index;
            String subName = null;

            retVal = "";
            index = getIndexedPropertyIndex(prop);

            // Sub-names Name, States and Value read from the field at index; any other combination
            // returns an empty string.
            if ((index >= 0) && (getIndexedPropertyName(prop) == "CVWFormField"))
            {
                subName = getIndexedPropertySubName(prop);

                if (subName == "Name")
                {
                    retVal = m_viewer.GetFieldName(index);
                }
                else if (subName == "States")
                {
                    retVal = m_viewer.GetFieldStates(index);
                }
                else if (subName == "Value")
                {
                    retVal = m_viewer.GetFieldValue(index);
                }
            }
            String ret = retVal;
            return ret;
        }

        private int getIndexedPropertyIndex(String prop)
        {
            int retVal;
            int delim;

            // The index is the text after the first "."; for example, "CVWFormField-Value.12"
            // gives 12.
            delim = prop.IndexOf(".");


            if (delim < 0)
            {
                retVal = -1;
            }
            else if ((delim >= (prop.Length - 1)))
            {
                retVal = -1;
            }
            else
            {
                // A missing "." or one in the last position gives -1, but text after it that is
                // not a whole number throws FormatException to the caller.
                retVal = System.Convert.ToInt32(prop.Substring(delim + 1));
            }

            return retVal;
        }

        private String getIndexedPropertySubName(String prop)
        {
            String retVal;

            int delim1 = prop.IndexOf("-");
            int delim2 = prop.IndexOf(".");

            // The sub-name lies between the first "-" and the first "."; with no "-" the start is
            // -1, so "Abc.2" gives "Abc". A "." before the "-", or directly after it, gives "".
            if ((delim1 + 1) < delim2)
            {
                retVal = prop.Substring(delim1 + 1, delim2 - delim1 - 1);
            }
            else
            {
                retVal = "";
            }

            return retVal;
        }

        private String getIndexedPropertyName(String prop)
        {
            String retVal;
            int delim = prop.IndexOf("-");

            // The name is the text before the first "-"; if there is none, or it is the first
            // character, the text before the first "." is used, so "-x.1" gives "-x", and text
            // with neither gives "".
            if (delim > 0)
            {
                retVal = prop.Substring(0, delim);
            }
            else
            {
                delim = prop.IndexOf(".");
                if (delim > 0)
                {
                    retVal = prop.Substring(0, delim);
                }
                else
                {
                    retVal = "";
                }
            }
            return retVal;
        }

    }
}
