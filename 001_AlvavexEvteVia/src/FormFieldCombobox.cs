/*
 * Shows a form field as a drop-down list on a viewer surface. The first Render creates the
 * ComboBox, fills it from LogicalFormField.Options and seeds the selection from the field's stored
 * value. After that, each Render refreshes the enabled state, bounds, font, required border and
 * back color. Values pass between option text and export states by position: the option at index i
 * corresponds to the state at index i. Mode switches go through ChangeState, which raises the
 * leave, enter and state-changed events.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Alvavex.EvteVia.AlvavexMetafile;

namespace Alvavex.EvteVia
{
	/// <summary>
	/// Summary description for FormFieldCombobox.
	/// </summary>
	public class FormFieldCombobox : FormField
	{
		/// <summary>
		/// Stays null until the first Render, which is why SetValue, SetValueAsExportValue and
		/// GetValue check for null.
		/// </summary>
		private ComboBox comboBox;
        /// <summary>
        /// Built from appearance 0. It stays null when there is no appearance data, and
        /// DrawAppearance then draws only the highlight.
        /// </summary>
        private ViewMetafile m_ViewMetafile;
        private Rectangle m_ViewMetafileBounds;
        /// <summary>
        /// The metafile size converted from twips to pixels. DrawAppearance scales it to position
        /// the appearance image.
        /// </summary>
        private Rectangle m_DocRect;

		/// <summary>
		/// Constructor
		/// </summary>
		public FormFieldCombobox()
		{

		}

		/// <summary>
		/// Changes and checks the Property via the Name 
		/// </summary>
		/// <param name="Name"></param>
		/// <param name="Value"></param>
		public override void SetProperty(string Name, string Value)
		{
            base.SetProperty(Name, Value);
		}


		/// <summary>
		/// Initializes the Combobox
		/// </summary>
		private void InitControl(Control parent)
		{
			//Initialize the Combobox
            byte[] appearanceBytes = GetAppearance(0);

            // The metafile and its pixel rectangle are built only when appearance bytes exist.
            if (appearanceBytes != null)
            {
                m_ViewMetafile = AppearanceAsViewMetafile( ref appearanceBytes, out m_ViewMetafileBounds );
                m_DocRect = ConvertTwipsSizeToPixelRect(m_ViewMetafile.Size, m_ViewMetafile.HorizontalResolution, m_ViewMetafile.VerticalResolution);
            }

            comboBox = new ComboBox();
			// With DropDownList the user can only pick listed items and cannot type free text.
			comboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			comboBox.ForeColor = Style.ForeColor;
			if(Style.Font != null)
				comboBox.Font = Style.Font;

        	// Tab order follows the form field id.
        	comboBox.TabIndex = (int) FormFieldId;
			comboBox.TabStop = true;
			comboBox.Name = Name;
			// Losing focus reapplies the highlight blend, while gaining focus shows the plain
			// style color for as long as the control has focus.
			comboBox.LostFocus += new EventHandler(comboBox_LostFocus);
            comboBox.GotFocus += new EventHandler (comboBox_GotFocus);
            // Unsorted, so the items keep the order of LogicalFormField.Options.
            comboBox.Sorted = false;

            if (LogicalFormField.Options != null)
            {
                foreach (string option in LogicalFormField.Options)
                {
                    comboBox.Items.Add(option);
                }
            }
			// Setting Parent places the control on the surface passed in by Render.
			comboBox.Parent = parent;
		}
        

        private void comboBox_LostFocus(object sender, EventArgs e)
        {
            SetBackColor((ComboBox) sender);
		}

        private void comboBox_GotFocus(object sender, EventArgs e)
        {
            ((ComboBox) sender).BackColor = Style.BackColor;
        }

        /// <summary>
        /// When highlighting is on, mixes the style back color toward the viewer's highlight color,
        /// using the highlight's alpha as the weight. Example: back R 255, highlight R 0, alpha 128
        /// gives 255 + (0 - 255) * 0.502 + 0.5 = 127.5, truncated to 127. The result is fully
        /// opaque.
        /// </summary>
        private void SetBackColor(ComboBox comboBox)
        {
			if(Highlight)
			{
				Color fieldColor = Viewer.FieldHighlightColor;
				float fAlpha = fieldColor.A/(float)255;
				comboBox.BackColor = Color.FromArgb((int)(Style.BackColor.R+(fieldColor.R-Style.BackColor.R)*fAlpha+0.5f),
													(int)(Style.BackColor.G+(fieldColor.G-Style.BackColor.G)*fAlpha+0.5f),
													(int)(Style.BackColor.B+(fieldColor.B-Style.BackColor.B)*fAlpha+0.5f));
			}
			else
			{
				comboBox.BackColor = Style.BackColor;
			}
		}

        /// <summary>
        /// 
        /// </summary>
        /// <returns></returns>
        public override IFormField Copy()
		{
			// The constructor creates no control, so the copy builds its own ComboBox on its first
			// Render.
			FormFieldCombobox formfield = new FormFieldCombobox();
		    CopyData(formfield);

			return formfield;
		}

		private void DrawAppearance( Control surface, Rectangle p_Rect, Graphics g, FontCache fc )
		{
			// The highlight fill is painted only in Preview mode, when highlighting is on, and for
			// fields that are not read-only.
			if((Mode == FormFieldMode.Preview) && (Highlight) && (!this.Style.ReadOnly))
			{			
				SolidBrush sbrush = new SolidBrush( Viewer.FieldHighlightColor );
				g.FillRectangle( sbrush, ScaledRect(Pos) );
				sbrush.Dispose();
			}

			if (m_ViewMetafile != null)
            {
                m_ViewMetafile.DrawImage(g, ScaledRect(this.m_DocRect), null, false, fc, null, false);
            }
			
		}

		/// <summary>
		/// Both change handlers only set Changed. InitValue attaches them.
		/// </summary>
		private void m_Control_TextChanged(object sender, EventArgs e)
		{
			Changed = true;
		}

		private void m_Control_SelectedIndexChanged(object sender, EventArgs e)
		{
			Changed = true;
		}

		private void m_Control_LostFocus(object sender, EventArgs e)
		{
		}
		
		private void m_Control_Enter(object sender, EventArgs e)
		{
		}

        /// <summary>
        /// Event Mousedown
        /// </summary>
        /// <param name="x">Point X</param>
        /// <param name="y">Point Y</param>
        /// <returns>return if the event is done</returns>
		public override bool OnMouseDown(int x, int y)
		{
			return false;
		}

        /// <summary>
        /// Event MouseUp
        /// </summary>
        /// <param name="x">Point X</param>
        /// <param name="y">Point Y</param>
        /// <returns>return if the event is done</returns>
        public override bool OnMouseUp(int x, int y)
		{
			return false;
		}

        /// <summary>
        /// Event MouseEnter 
        /// </summary>
        /// <returns>return if the event is done</returns>
        public override bool OnMouseEnter()
		{
			return false;
		}

        /// <summary>
        /// Event MouseExit
        /// </summary>
        /// <returns>return if the event is done</returns>
        public override bool OnMouseExit()
		{
			return false;
		}

        /// <summary>
        /// Event KeyPressed 
        /// </summary>
        /// <returns>return if the event is done</returns>
        public override bool OnKeyPressed(Keys key)
		{
			return false;
		}

     
        /// <summary>
        /// Rescales the font of the combobox
        /// </summary>
        /// <param name="scale">The new scale</param>
		private void RescaleFont(float scale)
		{
            // The font is scaled by scale times 0.7. For example, a 10 pt style font at scale 2
            // becomes 14 pt.
            float fSize = Style.Font.Size*(scale*0.7f);
			comboBox.Font	= new Font(this.comboBox.Font.FontFamily,fSize,comboBox.Font.Style);
		}

		//-----------------  Methods -------------------

		/// <summary>
		/// Change the Value
		/// </summary>
		/// <param name="a_Value">The new Value</param>
        public override void SetValue(string a_Value)
		{
			// Before the control exists, this call does nothing.
			if(comboBox != null)
			{
				// FindStringExact matches the whole option text, ignoring case, so a short value
				// cannot pick a longer option.
				int index = comboBox.FindStringExact(a_Value);

				// If no option has this exact text, the value is treated as an export state and
				// mapped to its option text. Example: Options {"Red","Blue"} and States {"R","B"}:
				// "B" matches no option, maps to "Blue" and selects index 1. If neither lookup
				// matches, the selection stays as it was.
				if (index < 0)
                {
                    index = comboBox.FindStringExact(MapFromExportValue(a_Value));
                }

                if (index >= 0)
				{
					comboBox.SelectedIndex = index;
				}
			}
		}

        /// <summary>
        /// Unlike SetValue, this maps the value through the states first, without trying it as
        /// option text.
        /// </summary>
        public void SetValueAsExportValue(string a_Value)
        {
            if (comboBox != null)
            {
                int index = comboBox.FindStringExact(MapFromExportValue(a_Value));
                if (index >= 0)
                {
                    comboBox.SelectedIndex = index;
                }
            }
        }

        /// <summary>
		/// Reads the Value from the field
		/// </summary>
		/// <returns>The Value</returns>
		public override string GetValue()
		{
		    // Before the control exists, the stored logical value is used. Both branches convert
		    // option text to its export state.
		    if(comboBox==null)
            {
                return MapToExportValue(LogicalFormField.GetValue(true));
            }
            else
            {
                return MapToExportValue(comboBox.Text);
            }
		}

		/// <summary>
		/// Initialize the combobox with the given Value
		/// </summary>
		public override void InitValue()
		{
			//init value
            if (LogicalFormField != null)
            {
                // The value is seeded before the handlers are attached, so the initial selection
                // does not set Changed. Because comboBox is used without a null check, this must
                // run after InitControl, as Render does.
                SetValue(LogicalFormField.GetValue(true));
            }
			//set events
			comboBox.SelectedIndexChanged+= new EventHandler(m_Control_SelectedIndexChanged);
			comboBox.TextChanged+= new EventHandler(m_Control_TextChanged);
			comboBox.LostFocus+= new EventHandler(m_Control_LostFocus);
			comboBox.Enter += new EventHandler(m_Control_Enter);		
		}

        /// <summary>
        /// Returns the option at the index of the first state that equals the value and has an
        /// option at that index. Otherwise it returns the input unchanged.
        /// </summary>
        private string MapFromExportValue(string t_Value )
        {
            if (LogicalFormField != null && LogicalFormField.States != null)
            {
                for (int i=0; i < LogicalFormField.States.Length; i++)
                {
                    if (LogicalFormField.States[i].CompareTo(t_Value)==0)
                    {
                        if (LogicalFormField.Options != null && i < LogicalFormField.Options.Length)
                            return LogicalFormField.Options[i];
                    }
                }
            }
            return t_Value;
        }

        /// <summary>
        /// The reverse of MapFromExportValue: returns the state at the index of the first matching
        /// option that has a state at that index. Otherwise it returns the input unchanged.
        /// </summary>
        private string MapToExportValue(string t_Value)
        {
            if (LogicalFormField != null && LogicalFormField.Options != null)
            {
                for (int i = 0; i < LogicalFormField.Options.Length; i++)
                {
                    if (LogicalFormField.Options[i].CompareTo(t_Value) == 0)
                    {
                        if (LogicalFormField.States != null && i < LogicalFormField.States.Length)
                            return LogicalFormField.States[i];
                    }
                }
            }
            if (t_Value == "")
            {
                return t_Value;
            }
            else
            {
                return t_Value;
            }
        }

		internal override void Render(Control surface, float scale, Graphics g, FontCache fc)
		{
            
			// Kept so that other members can reach the current surface.
			this.Surface = surface;
            
            // Initialize ComboBox if this has not been done yet.
            if(comboBox==null) 
			{
                // The first Render creates the control and then seeds its value, in that order.
                InitControl(surface);				
				InitValue();
			} 
			// Enabled only when the form is editable, the document allows filling in, and the
			// field is not read-only. This is checked again on every Render.
			comboBox.Enabled = Viewer.Formular.Editable && Viewer.CurrentDocument.IsFormfieldsFillingInEnabled && !Style.ReadOnly;
			
			// Only change position and size if the relevant data has changed
            if(scale!=this.CurrentScale)
            {
                // Bounds and font are recomputed only when the scale differs from the last one
                // applied.
                this.CurrentScale = scale;
				comboBox.Bounds	= ScaledRect(Pos);
				RescaleFont(scale);
			}

			// Required, highlighted, editable fields in Preview mode get a red frame one pixel
			// outside the control.
			if(Highlight && Style.Required && !Style.ReadOnly && this.Mode == FormFieldMode.Preview)
			{
				Rectangle borderRect = comboBox.Bounds;
				borderRect.Inflate( 1, 1 );
				g.DrawRectangle( Pens.Red, borderRect );
			}
   

			// The back color is set again on every Render.
			SetBackColor(comboBox);
		}
     
        /// <summary>
        /// Asking for the current mode returns true and raises no events.
        /// </summary>
        public override bool ChangeState(FormFieldMode state)
        {
           if (state == Mode)
                return true;

            // A read-only field disables its control and refuses the switch.
            if (Style.ReadOnly)
            {
                comboBox.Enabled = false;
                return false;
            }
           
            // Switching to Preview can be vetoed when OnFieldLeave returns false, and Mode then
            // stays unchanged.
            if (state == FormFieldMode.Preview)
                if (!OnFieldLeave(new FieldEventArgs(Name, GetValue())))
                    return false;

            Mode = state;

            // The enter event fires only after Mode has been updated to Edit.
            if (state == FormFieldMode.Edit)
                OnFieldEnter(new FieldEventArgs(Name, GetValue()));

            OnFieldStateChanged(new FieldEventArgs(Name, GetValue()));
            return true;

        }
	}
}
