/*
 * Each mouse-down sets the inherited Pressed state of this split button; the constructor creates a
 * component container, which is disposed with the control.
 */
using System.Windows.Forms;

namespace Alvavex.EvteVia.Controls
{
	public class SplitButtonToggle : Elegant.Ui.SplitButton
	{
		private System.ComponentModel.IContainer components;
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
		}

		public SplitButtonToggle()
			: base()
		{
			InitializeComponent();

			this.MouseDown += new MouseEventHandler(SplitButtonToggle_MouseDown);
		}

		void SplitButtonToggle_MouseDown(object sender, MouseEventArgs e)
		{
			this.Pressed = true;
		}

	}
}
