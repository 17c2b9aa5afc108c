/*
 * Shows printing progress as a page label and a progress bar, updated by a print job that may run
 * on another thread. OnStartPage, OnEndPage and OnClose call themselves again on the UI thread
 * through Invoke, which blocks the caller until the update has run. The cancel button only raises
 * OnCancel.
 */
using System;


using System.Windows.Forms;

using Alvavex.EvteVia.Properties;
using System.IO.IsolatedStorage;


namespace Alvavex.EvteVia.Dialogs
{
	public partial class PrintingForm : Form
	{
		public event EventHandler OnCancel;
		
		private delegate void OnPageActionDelegate();

		private string PageXXXofXXX;


		public int NbrPages
		{
			set { pbProgress.Maximum = value; }
		}
		private int current = 1;

		public PrintingForm()
		{
			InitializeComponent();


			pbProgress.Minimum = 0;
			pbProgress.Maximum = 2;
            pbProgress.Value = 0;

			// Initialization
			PageXXXofXXX = Resources.PageXXXofXXX;
		}

		public void OnStartPage()
		{
			if (this.InvokeRequired == true)
			{
				OnPageActionDelegate deleg = new OnPageActionDelegate(OnStartPage);
				this.Invoke(deleg, null);
			}
			else
			{
				InfoLabel.Text = string.Format(PageXXXofXXX, current, pbProgress.Maximum);
			}
		}
		public void OnEndPage()
		{
			if (this.InvokeRequired == true)
			{
				OnPageActionDelegate deleg = new OnPageActionDelegate(OnEndPage);
				this.Invoke(deleg, null);
			}
			else
			{
				// For example, with NbrPages = 3 the third OnEndPage sets the bar to 3 and current
				// to 4, which is clamped back to 3 so a later label never shows page 4 of 3.
				pbProgress.Value = current;
                pbProgress.Refresh();
				current++;
                if (current > pbProgress.Maximum)
                {
                    current = pbProgress.Maximum;
                }
            }
		}		

		public void OnClose()
		{
			if (this.InvokeRequired == true)
			{
				OnPageActionDelegate deleg = new OnPageActionDelegate(OnClose);
				this.Invoke(deleg, null);
			}
			else
			{
				this.Close();
			}
		}

		private void btnCancel_Click(object sender, EventArgs e)
		{
			if (this.OnCancel != null)
			{
				this.OnCancel(this, e);
			}
		}

	}
}
