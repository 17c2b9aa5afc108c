using System;
using System.Drawing;
using System.Windows.Forms;
using Alvavex.EvteVia.AlvavexMetafile.Io;
using Alvavex.EvteVia;

namespace Alvavex.EvteVia
{
	/// <summary>
	/// The ListBox UI for the form fields.
	/// </summary>
	public class FormFieldListbox : FormField
	{
		private ListBox m_Control = null;
		private ViewMetafile m_ViewMetafile = null;
		private Rectangle m_ViewMetafileBounds = Rectangle.Empty;

		public FormFieldListbox()
			: base()
		{
		}
		public override void SetProperty(string Name, string Value)
		{
			base.SetProperty(Name, Value);
		}

		private void InitControl(Control parent)
		{
			byte[] Appearance = GetAppearance(0);
			if (Appearance != null)
			{
				// the bounds have no influence on the form-fields rendering, it's allowed to change them by us
				m_ViewMetafile = AppearanceAsViewMetafile(ref Appearance, out m_ViewMetafileBounds);
			}
			// create the list box as a child of our parent
			m_Control = new ListBox();
			m_Control.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
			m_Control.BorderStyle = Style.BorderWidth > 0 ? BorderStyle.FixedSingle : BorderStyle.None;
			m_Control.BackColor = Style.BackColor;
			m_Control.ForeColor = Style.ForeColor;
			if (Style.Font != null)
				m_Control.Font = Style.Font;
			m_Control.TabIndex = (int)FormFieldId;
			m_Control.TabStop = true;
			m_Control.Name = Name;
			m_Control.Sorted = false;
			foreach (string item in LogicalFormField.Options)
				m_Control.Items.Add(item);
			m_Control.Parent = parent;
		}

		public override IFormField Copy()
		{
			FormFieldListbox res = new FormFieldListbox();
			CopyData(res);
			return res;
		}

		public override bool OnMouseDown(int x, int y)
		{
			return false;	// unhandled
		}
		public override bool OnMouseUp(int x, int y)
		{
			return false;	// unhandled
		}

		public override bool OnMouseEnter()
		{
			return false;	// unhandled
		}

		public override bool OnMouseExit()
		{
			return false;	// unhandled
		}

		public override bool OnKeyPressed(Keys key)
		{
			return false;	// unhandled
		}

		private void RescaleFont(float scale)
		{
			// A CurrentScale of zero is treated as 1 so that the ratio never divides by zero.
			float CurScale = (this.CurrentScale == 0 ? 1 : this.CurrentScale);

			float newSize = m_Control.Font.Size * (scale / CurScale);
			// we generate a new font because Font.size is read-only
			m_Control.Font = new Font(m_Control.Font.FontFamily, newSize, m_Control.Font.Style) ;
		}

		public override void SetValue(string a_Value)
		{
			// Multiple selections arrive as export values joined by '|', the same form GetValue
			// produces. An export value that contains '|' itself is split apart here.
			string[] options = a_Value.Split('|');
			m_Control.ClearSelected();
			foreach (string t_Value in options)
			{
				string val = MapFromExportValue(t_Value);
				// Items.IndexOf matches the whole option text exactly, including case. A value
				// that matches nothing is skipped without error.
				int index = m_Control.Items.IndexOf(val);
				// The earlier selection was cleared above, so the value replaces it.
				if ((index >= 0)&&(!m_Control.GetSelected(index)))
					m_Control.SetSelected(index,true);
			}
		}

		public override string GetValue()
		{
			// Before the first Render the ListBox does not exist, so the value comes from the
			// logical field.
			if (m_Control == null)
			{
				// There is no easy way to query the forms state if no surface exists (e.g. in the static documentstructure)
				// The logical field should be updated and can therefore be queried here
				return LogicalFormField.GetValue(true);
			}
			ListBox.SelectedObjectCollection selected = m_Control.SelectedItems;
			string value = "";
			for (int n=0;n<selected.Count;n++)
			{
				if (value != "")
					value += '|';
				// Items hold display options, and each one is mapped back to its stored export
				// value. For example, options {"Red","Blue"} with states {"r","b"} and both
				// selected give "r|b".
				value += MapToExportValue(selected[n].ToString());

			}
			return value;
		}

		public override void InitValue()
		{
			if (LogicalFormField != null)
				SetValue(LogicalFormField.GetValue(true));
			// Handlers are attached after the initial SetValue, so loading the stored value does
			// not set Changed and fire FieldValueChanged. InitValue adds the handlers again on
			// every call.
			m_Control.SelectedIndexChanged +=new EventHandler(m_Control_SelectedIndexChanged);
			m_Control.LostFocus += new EventHandler(m_Control_LostFocus);
		}

		void m_Control_LostFocus(object sender, EventArgs e)
		{
			if (m_Control != null)
				this.OnFieldLeave(new FieldEventArgs(this.Name, m_Control.Text));
		}

		void m_Control_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Setting Changed to true raises FieldValueChanged with the current export value.
			this.Changed = true;
		}

		/// <summary>
		/// get the option value for an export value
		/// </summary>
		/// <param name="t_Value">the export value</param>
		/// <returns>the option value</returns>
		private string MapFromExportValue(string t_Value)
		{
			// Options and States are parallel arrays matched by index. A value that has no
			// matching state, or whose index falls outside Options, is returned unchanged.
			if ((LogicalFormField != null)&&(LogicalFormField.States != null))
			{
				for (int n=0;n<LogicalFormField.States.Length;n++)
				{
					if ((LogicalFormField.States[n].CompareTo(t_Value)==0)&&
						(LogicalFormField.Options != null)&&
						(n < LogicalFormField.Options.Length))
						return LogicalFormField.Options[n];
				}
			}
			return t_Value;
		}

		/// <summary>
		/// get the export value for a anf option value
		/// </summary>
		/// <param name="t_Value">the option value</param>
		/// <returns>the export value</returns>
		private string MapToExportValue(string t_Value)
		{
			// This is the inverse of MapFromExportValue. The first option with an equal text wins,
			// so duplicate option texts all map to the first option's state.
			if ((LogicalFormField != null)&&(LogicalFormField.Options != null))
			{
				for (int n=0;n<LogicalFormField.Options.Length;n++)
				{
					if ((LogicalFormField.Options[n].CompareTo(t_Value)==0)&&
						(LogicalFormField.States != null)&&
						(n < LogicalFormField.States.Length))
						return LogicalFormField.States[n];
				}
			}
			return t_Value;
		}

		internal override void Render(Control surface, float scale, Graphics g, FontCache fc)
		{
			// IsInited is set before the control is created, so a copy made later reports it as
			// rendered.
			IsInited = true;
			if (m_Control == null)
			{
				// runtime needed toolitems missing so we try create it
				InitControl(surface);
				// InitValue needs m_Control, so it must run after InitControl.
				InitValue();
			}

            // Enable/Disable listbox depending on form and document setting
            m_Control.Enabled = this.Viewer.Formular.Editable && this.Viewer.CurrentDocument.IsFormfieldsFillingInEnabled && !Style.ReadOnly;

			// Bounds and font are rescaled only when the scale differs from the last render.
			// CurrentScale is updated at the end, so the font scales relative to the previous
			// scale. For example, going from 1.0 to 1.5 makes a 10pt font 15pt.
			if (scale != this.CurrentScale)
			{
				m_Control.Bounds = new Rectangle((int)(scale * Pos.Left), (int)(scale * Pos.Top), (int)(scale * Pos.Width), (int)(scale * Pos.Height));
				RescaleFont(scale);
			}

			// ok we draw the highlighter
			Rectangle InnerRect;
			// The red frame marks only required, editable fields that are highlighted and not
			// being edited.
			if ((Highlight)&&(Style.Required == true)&&(Style.ReadOnly == false)&&(Mode == FormFieldMode.None))
			{
				InnerRect = m_Control.Bounds;
				InnerRect.Inflate(1,1);
				g.DrawRectangle(System.Drawing.Pens.Red, InnerRect);
			}
			
			this.CurrentScale = scale;
		}

		public override bool ChangeState(FormFieldMode state)
		{
			if (Style.ReadOnly)
				return true;			// Readonly fields can't change state

			if (state == Mode)
				return true;

			// A leave action that fails keeps the current mode and reports failure. Mode is
			// assigned before any enter or state-changed events fire.
			if ((state == FormFieldMode.None)&&(OnFieldLeave(new FieldEventArgs(Name, GetValue()))==false))
				return false;
			else
				Mode = state;

			if (state == FormFieldMode.Edit)
			{
				OnFieldEnter(new FieldEventArgs(Name, GetValue()));
			}

			OnFieldStateChanged(new FieldEventArgs(Name, GetValue()));

			return true;
		}
	}
}
