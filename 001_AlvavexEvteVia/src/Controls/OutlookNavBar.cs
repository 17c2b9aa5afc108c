/*
 * Hosts the viewer's navigation panes. The constructor creates a bold title label and five list
 * controls, registers each as an OutlookBarPane with its mode, and listens to the outline for page
 * clicks. Setting NavBarMode shows the pane of the matching mode, hides the rest and rebuilds the
 * title from Title and the pane name; setting Title reapplies the mode so the label follows. A
 * click on an outline node travels up as a page number to the nearest Viewer's GotoPage.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Alvavex.EvteVia.Attachments;

namespace Alvavex.EvteVia.Controls
{
    /// <summary>
    /// The viewer's left pane: a title line over one pane at a time (thumbnails, outlines, layers,
    /// signatures or attachments), chosen by NavBarMode.
    /// </summary>
    public class OutlookNavBar : UserControl
    {
        private Label _title;
        private ThumbnailList _thumbnailList;
        private AttachmentList _attachmentList;
        private LayersList _layersList;
        private SignaturesList _signaturesList;
        private DocOutline _docOutline;
        private List<OutlookBarPane> _panes = new List<OutlookBarPane>();
        private NavBarMode _navBarMode = NavBarMode.None;
        private bool _movingButtons = false;
        private string _titleText = "";

        public OutlookNavBar()
        {
            _title = new Label();
            _title.Dock = DockStyle.Top;
            _title.Height = 20;
            _title.TextAlign = ContentAlignment.MiddleLeft;
            _title.Font = new Font(SystemFonts.DefaultFont, FontStyle.Bold);

            _thumbnailList = new ThumbnailList();
            _attachmentList = new AttachmentList();
            _layersList = new LayersList();
            _signaturesList = new SignaturesList();
            _docOutline = new DocOutline();
            _docOutline.OutlineSelected += new EventHandler<DocOutlineEventArgs>(DocOutline_OutlineSelected);

            AddPane("Thumbnails", _thumbnailList, NavBarMode.Thumbnails);
            AddPane("Outlines", _docOutline, NavBarMode.Outlines);
            AddPane("Layers", _layersList, NavBarMode.Layers);
            AddPane("Signatures", _signaturesList, NavBarMode.Signatures);
            AddPane("Attachments", _attachmentList, NavBarMode.Attachments);
            this.Controls.Add(_title);
        }

        private void AddPane(string name, Control control, NavBarMode mode)
        {
            control.Dock = DockStyle.Fill;
            OutlookBarPane pane = new OutlookBarPane(this, name, control, mode);
            // Id is the pane's index in _panes: 0 for Thumbnails through 4 for Attachments, in the
            // order the constructor adds them.
            pane.Id = _panes.Count;
            _panes.Add(pane);
        }

        private void DocOutline_OutlineSelected(object sender, DocOutlineEventArgs e)
        {
            // Walks up the parents to the nearest Viewer. If there is none, or the page is 0
            // because the item had no usable Page value, the click does nothing.
            Control c = this.Parent;
            while (c != null && !(c is Viewer))
                c = c.Parent;
            if (c != null && e.Page > 0)
                ((Viewer)c).GotoPage(e.Page);
        }

        #region Properties
        internal ThumbnailList ThumbnailList
        {
            get { return _thumbnailList; }
        }

        internal AttachmentList AttachmentList
        {
            get { return _attachmentList; }
        }

        internal LayersList LayersList
        {
            get { return _layersList; }
        }

        internal SignaturesList SignaturesList
        {
            get { return _signaturesList; }
        }

        internal DocOutline DocOutline
        {
            get { return _docOutline; }
        }

        /// <summary>
        /// Shows the pane of that mode and hides the others; modes without a pane (and None) show
        /// no pane.
        /// </summary>
        public NavBarMode NavBarMode
        {
            get { return _navBarMode; }
            set
            {
                _navBarMode = value;
                string name = "";
                foreach (OutlookBarPane pane in _panes)
                {
                    pane.Control.Visible = (pane.NavBarMode == value);
                    if (pane.NavBarMode == value)
                    {
                        name = pane.Name;
                        pane.Control.BringToFront();
                    }
                }
                // With Title "Pages" and mode Outlines, the label reads "Pages: Outlines"; when no
                // pane matches, it is just "Pages".
                _title.Text = (name.Length > 0) ? _titleText + ": " + name : _titleText;
                if (value == NavBarMode.Thumbnails)
                    _thumbnailList.SyncThumbnails();
            }
        }

        [DefaultValue(false)]
        public bool MovingButtons
        {
            get { return _movingButtons; }
            set { _movingButtons = value; }
        }

        public string Title
        {
            get { return _titleText; }
            set
            {
                _titleText = value;
                // Reassigning the current mode reruns the setter above to rebuild the label. It
                // also resets pane visibility and, in Thumbnails mode, syncs the thumbnails again.
                NavBarMode = _navBarMode;
            }
        }
        #endregion

        internal void SetThumbnailScale(float scale)
        {
            _thumbnailList.SetThumbnailScale(scale);
        }
    }

    /// <summary>
    /// The document outline as a tree, filled record by record from the OUTLINE metafile records.
    /// </summary>
    public class DocOutline : TreeView
    {
        /// <summary>
        /// _levels[k] is the node added most recently at depth k, and it becomes the parent of the
        /// next item at depth k + 1. Entries deeper than the last added item are dropped.
        /// </summary>
        private List<TreeNode> _levels = new List<TreeNode>();

        internal event EventHandler<DocOutlineEventArgs> OutlineSelected;

        public DocOutline()
        {
            this.HideSelection = false;
            this.NodeMouseClick += new TreeNodeMouseClickEventHandler(DocOutline_NodeMouseClick);
        }

        /// <summary>
        /// Clears the tree for the next document.
        /// </summary>
        internal void Init()
        {
            // Both must be cleared together; otherwise _levels keeps nodes of the old tree, and
            // the next document's deeper items would be attached under them.
            this.Nodes.Clear();
            _levels.Clear();
        }

        /// <summary>
        /// Options come as key/value string pairs. The "Page" value is the target page; the first
        /// other value is the text. The item goes below the last item of a lower level.
        /// </summary>
        internal void AddItem(int level, List<string> options)
        {
            // A call from another thread is posted to the control's thread with BeginInvoke and
            // returns at once, so the node appears after this call has returned.
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new System.Action<int, List<string>>(AddItem), level, options);
                return;
            }
            string text = "";
            int page = 0;
            // Keys and values alternate, and a trailing key without a value is ignored. Page is
            // matched ignoring case, and a later Page pair overrides an earlier one; a value that
            // is not a number sets page to 0.
            for (int i = 0; i + 1 < options.Count; i += 2)
            {
                if (string.Equals(options[i], "Page", StringComparison.OrdinalIgnoreCase))
                    int.TryParse(options[i + 1], out page);
                else if (text.Length == 0)
                    text = options[i + 1];
            }
            TreeNode node = new TreeNode(text);
            node.Tag = page;

            // The level is clamped to 0 .. _levels.Count, so a skipped level attaches to the
            // deepest known node. Example: after A at level 0 and B at level 1, an item at level 3
            // becomes level 2 under B. A later item at level 1 goes under A and drops B from
            // _levels.
            if (level < 0)
                level = 0;
            if (level > _levels.Count)
                level = _levels.Count;
            if (level == 0)
                this.Nodes.Add(node);
            else
                _levels[level - 1].Nodes.Add(node);
            _levels.RemoveRange(level, _levels.Count - level);
            _levels.Add(node);
        }

        private void DocOutline_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            // For nodes made by AddItem, Tag holds an int, so the cast holds. Page 0 is raised as
            // well; the listener ignores it.
            if (OutlineSelected != null)
                OutlineSelected(this, new DocOutlineEventArgs((int)e.Node.Tag));
        }
    }
}
