using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using Alvavex.EvteVia.Globals_and_Helpers;
using de.renneren.viewer;

namespace Alvavex.EvteVia
{
	/// <summary>
	/// The thumbnail pane: one Thumbnail per page canvas of the attached document, in page order.
	/// Clicks go to Document.Select, drops become Document page inserts; a drop of pages dragged
	/// from this list moves them (the originals are deleted after the insert).
	/// </summary>
	public class ThumbnailList : FlowLayoutPanel
	{
		private const int CI_CUT_MESSAGE = 41251;
		private Document		_document = null;
		private Viewer			_viewer = null;
		/// <summary>
		/// Thumbnails per row: 1 and 2 are the one/two column modes, other values come from the
		/// user-defined ThumbnailScale.
		/// </summary>
		private float			_scale = 1;
		private DataObject		_dragData = null;
		/// <summary>
		/// The page canvases of the running drag; they are deleted when a drop has taken them over.
		/// </summary>
		private List<PageCanvas> _draggedPages = new List<PageCanvas>();

		public ThumbnailList()
		{
			this.AutoScroll = true;
			this.AllowDrop = true;
			this.BackColor = SystemColors.Window;
			this.DragOver += new DragEventHandler(ThumbnailList_DragOver);
			this.DragDrop += new DragEventHandler(ThumbnailList_DragDrop);
		}

		#region document
		internal void AttachDocument(Document doc, Viewer viewer)
		{
			DetachDocument(_document);
			_document = doc;
			_viewer = viewer;
			doc.OnThumbnailCreated += new ThumbnailCreatedEventHandler(Document_OnThumbnailCreated);
			doc.SelectionChanged += new Document.SelectionEventHandler(Document_Changed);
			doc.OnPageCompleted += new ViewerEventHandler(Document_PagesChanged);
			doc.OnFileCompleted += new ViewerEventHandler(Document_PagesChanged);
			SyncThumbnails();
		}

		internal void DetachDocument(IDocument doc)
		{
			if (doc == null || doc != _document)
				return;
			_document.OnThumbnailCreated -= new ThumbnailCreatedEventHandler(Document_OnThumbnailCreated);
			_document.SelectionChanged -= new Document.SelectionEventHandler(Document_Changed);
			_document.OnPageCompleted -= new ViewerEventHandler(Document_PagesChanged);
			_document.OnFileCompleted -= new ViewerEventHandler(Document_PagesChanged);
			_document = null;
			_draggedPages.Clear();
			SyncThumbnails();
		}

		private void Document_Changed(object sender, EventArgs e)
		{
			SyncThumbnails();
		}

		private void Document_PagesChanged(object sender, ViewerEventArgs e)
		{
			SyncThumbnails();
		}

		private bool Document_OnThumbnailCreated(object sender, ThumbnailCreatedEventArgs e)
		{
			Thumbnail thumb = FindThumbnail(e.PageOrigin, e.Filename);
			// SetBitmap marshals itself to the UI thread.
			if (thumb != null)
				return thumb.SetBitmap(e.Bitmap, true);
			return false;
		}

		/// <summary>
		/// Makes the thumbnails match the document's page canvases: one per canvas in page order,
		/// showing its selection, hidden state and the open page.
		/// </summary>
		internal void SyncThumbnails()
		{
			if (this.InvokeRequired)
			{
				this.BeginInvoke(new MethodInvoker(SyncThumbnails));
				return;
			}
			List<PageCanvas> pages = (_document != null) ? _document.PageCanvasList : new List<PageCanvas>();
			this.SuspendLayout();
			for (int i = this.Controls.Count - 1; i >= 0; i--)
			{
				Thumbnail thumb = (Thumbnail)this.Controls[i];
				if (pages.Find(delegate(PageCanvas pc) { return pc.Data == thumb.PageCanvasData; }) == null)
				{
					this.Controls.RemoveAt(i);
					thumb.ClearRessource();
				}
			}
			for (int i = 0; i < pages.Count; i++)
			{
				Thumbnail thumb = FindThumbnail(pages[i].Data);
				if (thumb == null)
				{
					float scale = PageScale(pages[i]);
					thumb = new Thumbnail(pages[i].Data, this, pages[i].CreateThumbnailDefault(scale), true, _document.OpenPage);
					thumb.UseDragDrop = true;
					thumb.OnThumbnailClick += new ThumbnailEventHandler(Thumbnail_OnThumbnailClick);
					this.Controls.Add(thumb);
				}
				this.Controls.SetChildIndex(thumb, i);
				thumb.UpdateInfoText(_document.OpenPage);
				thumb.Pressed = pages[i].Selected;
				if (pages[i].Hidden)
					thumb.LabelTextHidden = true;
				else
					thumb.DisplayEnabled = true;
			}
			this.ResumeLayout();
			foreach (Thumbnail thumb in this.Controls)
			{
				thumb.CheckThumbnailConversionState();
			}
		}

		private void Thumbnail_OnThumbnailClick(object sender, ThumbnailEventArgs e)
		{
			if (_viewer != null)
				_viewer.GotoPage(e.PageNr);
		}

		private Thumbnail FindThumbnail(PageCanvasData data)
		{
			foreach (Thumbnail thumb in this.Controls)
			{
				if (thumb.PageCanvasData == data)
					return thumb;
			}
			return null;
		}

		private Thumbnail FindThumbnail(int originPage, string file)
		{
			foreach (Thumbnail thumb in this.Controls)
			{
				if (thumb.PageCanvasData.OriginPageNr == originPage && thumb.DocFileName == file)
					return thumb;
			}
			return null;
		}

		private PageCanvas FindPageCanvas(PageCanvasData data)
		{
			if (_document == null)
				return null;
			return _document.PageCanvasList.Find(delegate(PageCanvas pc) { return pc.Data == data; });
		}
		#endregion

		#region scale and conversion
		/// <summary>
		/// The page zoom that makes a thumbnail fill 1/_scale of the list width, within the size
		/// limits of PageCanvas.GetThumbnailSize.
		/// </summary>
		private float PageScale(PageCanvas pc)
		{
			float cols = Math.Max(_scale, 1);
			int width = (int)((this.ClientSize.Width - SystemInformation.VerticalScrollBarWidth) / cols) - 12;
			float scale = Math.Max(width, 40) / (float)Math.Max(pc.NonScaledPageWidth, 1);
			pc.GetThumbnailSize(ref scale);
			return scale;
		}

		internal void SetThumbnailScale(float scale)
		{
			_scale = scale;
			foreach (Thumbnail thumb in this.Controls)
			{
				PageCanvas pc = FindPageCanvas(thumb.PageCanvasData);
				if (pc == null)
					continue;
				float s = PageScale(pc);
				thumb.SetThumbnailSize(pc.GetThumbnailSize(ref s), pc.CreateThumbnailDefault(s));
				thumb.CheckThumbnailConversionState();
			}
		}

		/// <summary>
		/// Asks the page canvas of that origin page and file to render its thumbnail; the bitmap
		/// comes back through Document.OnThumbnailCreated.
		/// </summary>
		internal bool StartConversion(int page, string file)
		{
			Thumbnail thumb = FindThumbnail(page, file);
			PageCanvas pc = (thumb != null) ? FindPageCanvas(thumb.PageCanvasData) : null;
			if (pc == null)
				return false;
			return pc.StartThumbGeneration(PageScale(pc));
		}
		#endregion

		#region selection and menu
		/// <summary>
		/// Ctrl toggles the page in the selection, Shift extends it from the last selected page,
		/// anything else selects only this page.
		/// </summary>
		internal bool SelectThumbnail(Thumbnail thumb, Keys keys, bool select)
		{
			if (_document == null)
				return false;
			bool result;
			if (keys == Keys.Control)
				result = _document.Select(thumb.PageNr, SelectType.Control, !thumb.IsSelected);
			else if (keys == Keys.Shift && _document.SelectedPageCanvas.Count > 0)
				result = _document.Select(thumb.PageNr, SelectType.Shift, select);
			else
				result = _document.Select(thumb.PageNr, SelectType.Normal, select);
			return result;
		}

		internal void ShowContextMenu(Thumbnail thumb)
		{
			if (_document == null)
				return;
			int page = thumb.PageNr;
			ContextMenuStrip menu = new ContextMenuStrip();
			menu.Items.Add("Copy", null, delegate { _document.CopySelected(); });
			menu.Items.Add("Paste before", null, delegate { _document.ProcessInsert(page, true); SyncThumbnails(); });
			menu.Items.Add("Paste after", null, delegate { _document.ProcessInsert(page, false); SyncThumbnails(); });
			menu.Items.Add("Hide / show", null, delegate { _document.HideSelected(page); SyncThumbnails(); });
			menu.Items.Add("Delete", null, delegate { _viewer.DeletePages(_document.SelectedPages, true, true); SyncThumbnails(); });
			menu.Show(Cursor.Position);
		}
		#endregion

		#region drag and drop
		/// <summary>
		/// Builds the drag payload for the selected pages: a ThumbnailDragDrop naming the document
		/// file and the page under the mouse (what another viewer process can insert), and the pages
		/// as "EvteViaData" carrying this list's handle, so a drop in this process takes them over.
		/// </summary>
		internal DataObject BuildDragString(Thumbnail thumb)
		{
			if (_document == null)
				return null;
			ClipboardData clipboardData = new ClipboardData();
			_draggedPages.Clear();
			for (int i = 0; i < _document.SelectedPageCanvas.Count; i++)
			{
				PageCanvas pc = _document.SelectedPageCanvas[i];
				_draggedPages.Add(pc);
				pc.Data.Layers = pc.GetAnnotationsForThisPage();
				clipboardData.PageCanvasDataList.Add(pc.Data);
			}
			clipboardData.BaseRotation = _document.BaseRotation;
			clipboardData.Type = ClipboardDataType.CopyPages;
			clipboardData.Handle = this.Handle;

			ThumbnailDragDrop dragDrop = new ThumbnailDragDrop();
			dragDrop.FileName = thumb.DocFileName;
			dragDrop.PageNum = thumb.PageNr;

			_dragData = new DataObject();
			_dragData.SetData(typeof(ThumbnailDragDrop), dragDrop);
			_dragData.SetData("EvteViaData", clipboardData);
			return _dragData;
		}

		internal void ThumbnailList_MouseMove(Thumbnail thumb, MouseEventArgs e)
		{
			if (e.Button != MouseButtons.Left || _dragData == null)
				return;
			DataObject data = _dragData;
			_dragData = null;
			thumb.DoDragDrop(data, DragDropEffects.Move | DragDropEffects.Copy);
		}

		private void ThumbnailList_DragOver(object sender, DragEventArgs e)
		{
			DoDragOver(e);
		}

		private void ThumbnailList_DragDrop(object sender, DragEventArgs e)
		{
			DoDragDrop(e);
		}

		/// <summary>
		/// Pages (from a thumbnail list) move, or copy with Ctrl held; files are copied in.
		/// </summary>
		internal void DoDragOver(DragEventArgs e)
		{
			Thumbnail target = ThumbnailAt(e.X, e.Y);
			foreach (Thumbnail thumb in this.Controls)
			{
				thumb.SetHovered(thumb == target);
			}
			if (_document == null || !_document.CanPagesDragging())
				e.Effect = DragDropEffects.None;
			else if (e.Data.GetDataPresent("EvteViaData") || e.Data.GetDataPresent(typeof(ThumbnailDragDrop)))
				e.Effect = ((e.KeyState & 8) != 0) ? DragDropEffects.Copy : DragDropEffects.Move;
			else if (e.Data.GetDataPresent(DataFormats.FileDrop))
				e.Effect = DragDropEffects.Copy;
			else
				e.Effect = DragDropEffects.None;
		}

		/// <summary>
		/// Inserts the dropped pages before the thumbnail under the mouse when the drop is on its
		/// upper half, else after it. Dropping dragged pages onto one of themselves does nothing.
		/// </summary>
		internal bool DoDragDrop(DragEventArgs e)
		{
			Thumbnail target = ThumbnailAt(e.X, e.Y);
			foreach (Thumbnail thumb in this.Controls)
			{
				thumb.SetHovered(false);
			}
			if (_document == null || target == null || !_document.CanPagesDragging())
				return false;
			bool before = target.PointToClient(new Point(e.X, e.Y)).Y < target.Height / 2;
			bool copy = (e.KeyState & 8) != 0;
			bool result = false;

			ClipboardData clipboardData = e.Data.GetData("EvteViaData") as ClipboardData;
			ThumbnailDragDrop dragDrop = e.Data.GetData(typeof(ThumbnailDragDrop)) as ThumbnailDragDrop;
			if (clipboardData != null && clipboardData.ProcessId == Process.GetCurrentProcess().Id)
			{
				if (clipboardData.Handle == this.Handle)
				{
					PageCanvas targetPage = FindPageCanvas(target.PageCanvasData);
					if (!copy && _draggedPages.Contains(targetPage))
						return false;
					// Pages from this list are taken over here directly rather than by the message.
					clipboardData.Handle = IntPtr.Zero;
					_document.ProcessInsert(target.PageNr, before, clipboardData);
					if (!copy)
						DeleteDraggedPages();
				}
				else
				{
					if (copy)
						clipboardData.Handle = IntPtr.Zero;
					_document.ProcessInsert(target.PageNr, before, clipboardData);
				}
				result = true;
			}
			else if (dragDrop != null)
			{
				result = _document.InsertPage(target.PageNr, dragDrop.FileName, dragDrop.FileName, dragDrop.PageNum, Global.GetFileExtension(dragDrop.FileName), before);
			}
			else if (e.Data.GetDataPresent(DataFormats.FileDrop))
			{
				string[] files = (string[])e.Data.GetData(DataFormats.FileDrop);
				for (int i = 0; i < files.Length; i++)
				{
					result |= _document.InsertFile(target.PageNr, files[i], Global.GetFileExtension(files[i]), before);
				}
			}
			_draggedPages.Clear();
			SyncThumbnails();
			return result;
		}

		private void DeleteDraggedPages()
		{
			List<int> pages = new List<int>();
			for (int i = 0; i < _draggedPages.Count; i++)
			{
				pages.Add(_draggedPages[i].PageNr);
			}
			_draggedPages.Clear();
			if (_document != null && pages.Count > 0)
				_document.DeletePages(pages, true, false);
		}

		private Thumbnail ThumbnailAt(int screenX, int screenY)
		{
			Point p = this.PointToClient(new Point(screenX, screenY));
			foreach (Thumbnail thumb in this.Controls)
			{
				if (thumb.Bounds.Contains(p))
					return thumb;
			}
			return null;
		}

		/// <summary>
		/// A drop in another window of this process took the dragged pages over: delete them here.
		/// </summary>
		protected override void WndProc(ref Message message)
		{
			if (message.Msg == CI_CUT_MESSAGE)
			{
				DeleteDraggedPages();
				SyncThumbnails();
				return;
			}
			base.WndProc(ref message);
		}
		#endregion
	}
}
