/*
 * Wraps a StandardPrintController and forwards each print callback to it after updating a modeless
 * PrintingForm that shows progress. OnStartPrint resets the cancel flag, hooks the form's OnCancel
 * event and shows the form. Each page start and page end updates the form, and OnEndPrint closes
 * it and unhooks the handler. A cancel click only sets _canceled, which is copied into e.Cancel at
 * the next page start.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Printing;

using Alvavex.EvteVia;
using Alvavex.EvteVia.Dialogs;

namespace Alvavex.EvteVia
{
    /// <summary>
    /// This derived PrintController uses a PrintingForm-Dialog to provide feedback in a modeless dialog to the user.
    /// Also it provides the OnCancel Event for users dialogs
    /// </summary>
    public class PrintControllerWithDialog : PrintController, IDisposable
	{
        #region Declarations
        private PrintController _controller = new StandardPrintController();
		private PrintingForm _infowindow = new PrintingForm();
		private bool _canceled;
        private Control _parent;
		private int _nbrpages;

        public int NumberOfPages
        {
            set
            {
                // Must be set before printing starts, because the value reaches the form only in
                // OnStartPrint.
                _nbrpages = value;
            }
        }
        public Control Parent
        {
            set
            {
                _parent = value;
            }
        }
        #endregion

        #region Constructur and destructor

        public PrintControllerWithDialog(Control owner, int nbrPages)
		{
			Parent = owner;
			_nbrpages = nbrPages;
		}

        public void Dispose()
        {
            _infowindow.Dispose();
        }

        #endregion

        #region Overrides of PrintController

        public override bool IsPreview
		{
			get
			{
				return false;
			}
		}

		public override void OnEndPage(PrintDocument document, PrintPageEventArgs e)
		{
			_infowindow.OnEndPage();
			// Pumps pending window messages so the form can repaint and its cancel click can be
			// handled while printing runs on this thread.
			Application.DoEvents();
			_controller.OnEndPage(document,e);
		}

		public override void OnEndPrint(PrintDocument document, PrintEventArgs e)
		{
			_infowindow.OnClose();
			_infowindow.OnCancel -= new EventHandler(PrintingForm_Cancel);
			_controller.OnEndPrint(document,e);
		}

		public override Graphics OnStartPage(PrintDocument document, PrintPageEventArgs e)
		{
			// Set before the inner controller's OnStartPage, so a cancel that was already
			// requested stops printing at this page.
			e.Cancel = _canceled;
			_infowindow.OnStartPage();
			Application.DoEvents();
			return _controller.OnStartPage(document,e);
		}

		public override void OnStartPrint(PrintDocument document, PrintEventArgs e)
		{
			_canceled = false;
			_infowindow.NbrPages = _nbrpages;
			_infowindow.OnCancel += new EventHandler(PrintingForm_Cancel);
			_infowindow.ShowInTaskbar = false;
			if (_parent != null)
			{
				// Centers on the top-level form, because a child control's Location is relative to
				// its container. Example: a form at (100, 50) sized 800 by 600 and a dialog of 300
				// by 120 place the dialog at (350, 290).
				var topLevelParent = _parent.TopLevelControl ?? _parent;
				_infowindow.Location = new Point(topLevelParent.Location.X + ((topLevelParent.Width - _infowindow.Width)/2), topLevelParent.Location.Y + ((topLevelParent.Height - _infowindow.Height)/2));
                _infowindow.Show(_parent);
            }
            else
			{
				_infowindow.Show();
			}
			Application.DoEvents();
			_controller.OnStartPrint(document,e);
		}

		#endregion

        #region Eventhandling of the PrintingForm-Dialog

        private void PrintingForm_Cancel(object sender, EventArgs e)
        {
			_canceled   = true;
        }
        #endregion
	}
}
