using System;
using System.Drawing;
using System.Windows.Forms;

namespace Alvavex.EvteVia
{
	/// <summary>
	/// A text form field: a TextBox over the field, created on the first Render like the combobox.
	/// </summary>
	public class FormFieldTextbox : FormField
	{
		/// <summary>
		/// Created on the first Render call, so it is null until then.
		/// </summary>
		private TextBox m_Control = null;

		public FormFieldTextbox()
		{
		}

		private void InitControl(Control parent)
		{
			m_Control = new TextBox();
			m_Control.Multiline = Style.MultiLine;
			m_Control.ReadOnly = Style.ReadOnly;
			if (Style.MaxLen > 0)
				m_Control.MaxLength = Style.MaxLen;
			m_Control.BorderStyle = Style.BorderWidth > 0 ? BorderStyle.FixedSingle : BorderStyle.None;
			m_Control.ForeColor = Style.ForeColor;
			if (!Style.BackColor.IsEmpty)
				m_Control.BackColor = Style.BackColor;
			m_Control.Font = Style.Font;
			m_Control.TabStop = false;
			m_Control.Name = Name;
			m_Control.GotFocus += new EventHandler(m_Control_GotFocus);
			m_Control.Parent = parent;
		}

		public override IFormField Copy()
		{
			FormFieldTextbox res = new FormFieldTextbox();
			CopyData(res);
			return res;
		}

		private void m_Control_TextChanged(object sender, EventArgs e)
		{
			Changed = true;
		}

		private void m_Control_GotFocus(object sender, EventArgs e)
		{
			// A click into the box makes it the edit field of the form.
			if (ViewerForm != null && ViewerForm.CurrentEditField != this)
				ViewerForm.CurrentEditField = this;
		}

		public override bool OnMouseDown(int x, int y)
		{
			return false;
		}

		public override bool OnMouseUp(int x, int y)
		{
			return false;
		}

		public override bool OnMouseEnter()
		{
			return false;
		}

		public override bool OnMouseExit()
		{
			return false;
		}

		public override bool OnKeyPressed(Keys key)
		{
			return false;
		}

		public override void SetValue(string a_Value)
		{
			if (m_Control != null)
				m_Control.Text = a_Value;
		}

		public override string GetValue()
		{
			// Before the control exists the stored logical value is used.
			if (m_Control == null)
				return LogicalFormField.GetValue(true);
			return m_Control.Text;
		}

		public override void InitValue()
		{
			if (LogicalFormField != null)
				SetValue(LogicalFormField.GetValue(true));
			// Attached after the first value, so loading it does not mark the field as Changed.
			m_Control.TextChanged += new EventHandler(m_Control_TextChanged);
		}

		internal override void Render(Control surface, float scale, Graphics g, FontCache fc)
		{
			this.Surface = surface;
			if (m_Control == null)
			{
				InitControl(surface);
				InitValue();
				IsInited = true;
			}
			m_Control.Enabled = Viewer.Formular.Editable && Viewer.CurrentDocument.IsFormfieldsFillingInEnabled;
			if (scale != this.CurrentScale || m_Control.Bounds != ScaledRect(Pos))
			{
				this.CurrentScale = scale;
				m_Control.Bounds = ScaledRect(Pos);
				m_Control.Font = new Font(Style.Font.FontFamily, Style.Font.Size * scale, Style.Font.Style);
			}
			if (Highlight && Mode != FormFieldMode.Edit && !Style.ReadOnly)
				m_Control.BackColor = Color.FromArgb(Viewer.FieldHighlightColor.R, Viewer.FieldHighlightColor.G, Viewer.FieldHighlightColor.B);
			else
				m_Control.BackColor = Style.BackColor.IsEmpty ? SystemColors.Window : Style.BackColor;
			if (Highlight && Style.Required && !Style.ReadOnly)
			{
				Rectangle borderRect = m_Control.Bounds;
				borderRect.Inflate(1, 1);
				g.DrawRectangle(Pens.Red, borderRect);
			}
		}

		public override bool ChangeState(FormFieldMode state)
		{
			if (state == Mode)
				return true;
			if (Style.ReadOnly)
				return false;
			// A leave handler can veto leaving the edit mode.
			if (state != FormFieldMode.Edit)
				if (!OnFieldLeave(new FieldEventArgs(Name, GetValue())))
					return false;
			Mode = state;
			if (state == FormFieldMode.Edit)
			{
				OnFieldEnter(new FieldEventArgs(Name, GetValue()));
				if (m_Control != null)
					m_Control.Focus();
			}
			// Leaving the edit mode hands the keyboard back to the page, so that keys meant for the next
			// field (Space on a check box) do not land in this box.
			else if (m_Control != null && m_Control.Focused)
				Surface.Focus();
			OnFieldStateChanged(new FieldEventArgs(Name, GetValue()));
			return true;
		}
	}
}
