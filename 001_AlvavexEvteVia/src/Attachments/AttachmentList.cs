using System;
using System.Windows.Forms;

namespace Alvavex.EvteVia.Attachments
{
	/// <summary>
	/// The attachments pane: one AttachmentItem per file embedded in the attached document, in the
	/// order the document reports them; refilled whenever the document finds another one.
	/// </summary>
	public class AttachmentList : Panel
	{
		private Document _document = null;

		public AttachmentList()
		{
			this.AutoScroll = true;
		}

		internal void AttachDocument(Document doc)
		{
			DetachDocument(_document);
			_document = doc;
			doc.OnAttachmentFound += new ViewerEventHandler(Document_OnAttachmentFound);
			Fill();
		}

		internal void DetachDocument(Document doc)
		{
			if (doc == null || doc != _document)
				return;
			_document.OnAttachmentFound -= new ViewerEventHandler(Document_OnAttachmentFound);
			_document = null;
			Fill();
		}

		private void Document_OnAttachmentFound(object sender, ViewerEventArgs e)
		{
			Fill();
		}

		private void Fill()
		{
			if (this.InvokeRequired)
			{
				this.BeginInvoke(new MethodInvoker(Fill));
				return;
			}
			this.SuspendLayout();
			while (this.Controls.Count > 0)
			{
				Control c = this.Controls[0];
				this.Controls.RemoveAt(0);
				c.Dispose();
			}
			if (_document != null)
			{
				foreach (AttachmentInfo ai in _document.AttachmentInfo)
				{
					AttachmentItem item = new AttachmentItem();
					item.SetAttachmentInfo(ai);
					item.Dock = DockStyle.Top;
					this.Controls.Add(item);
					// Docking stacks the lowest index last, so this keeps the items in list order.
					item.BringToFront();
				}
			}
			this.ResumeLayout();
		}
	}
}
