namespace Alvavex.EvteVia
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// Provides some virtual methods that need to be implemented by types of form fields
    /// </summary>
    public abstract class FormFieldButtonBase : FormField
    {
        #region Member Fields and Properties

        /// <summary>
        /// The string value of the state if the check box is not checked (if the field is a redio button this will be in alternativ the value of the group where the checkbox belongs to)
        /// </summary>
        private string m_ValueUnchecked = "";

        /// <summary>
        /// The string value of the state if the check box is checked
        /// <para>Will be determinated before drawing</para>
        /// </summary>
        private string m_ValueChecked = "";

        /// <summary>
        /// Raw "State" value set through SetProperty; InitValue compares it with "Off" for radio
        /// buttons and otherwise passes it to SetValue when there is no logical field.
        /// </summary>
        private string m_State;
        /// <summary>
        /// Paint flickering when page changed
        /// <para>
        /// The document rectangle
        /// </para>
        /// </summary>
        private Rectangle m_DocRect;

        /// <summary>
        /// Indicates if the button was initialized
        /// <para>See method <see cref="InitValue"/> where it is set.</para>
        /// </summary>
        private bool m_Inited = false;

        /// <summary>
        /// The rectangle of the button, which is unchecked
        /// </summary>
        private System.Drawing.Rectangle m_BoundsUnChecked;

        /// <summary>
        /// The view metafile of the button, which is unchecked
        /// </summary>
        private ViewMetafile m_ViewMetafileUnChecked;

        /// <summary>
        /// The rectangle of the checked button
        /// </summary>
        private System.Drawing.Rectangle m_BoundsChecked;

        /// <summary>
        /// The view metafile of the checked button
        /// </summary>
        private ViewMetafile m_ViewMetafileChecked;
        /// <summary>
        /// Pens and brush are created lazily on first draw and reused on every later paint; only
        /// the finalizer disposes them.
        /// </summary>
        private System.Drawing.Pen borderPen;
        private Pen blackPen2;
        private Pen blackPen3;
        private Brush backColorBrush;

        #endregion

        public FormFieldButtonBase()
        {
            IsButton = true;
        }
        /// <summary>
        /// Releases the cached GDI objects; a finalizer cannot know the order of collection, so
        /// each field is checked for null first.
        /// </summary>
        ~FormFieldButtonBase()
        {
            if (borderPen != null)
            {
                borderPen.Dispose();
                borderPen = null;
            }
            if (backColorBrush != null)
            {
                backColorBrush.Dispose();
                backColorBrush = null;
            }
            if (blackPen2 != null)
            {
                blackPen2.Dispose();
                blackPen2 = null;
            }
            if (blackPen3 != null)
            {
                blackPen3.Dispose();
                blackPen3 = null;
            }
        }
        /// <summary>
        /// Only "State" is handled here; every other property name goes to the base class.
        /// </summary>
        public override void SetProperty(string Name, string Value)
        {
            switch (Name)
            {
                case "State":
                    m_State = Value;
                    break;
                default:
                    base.SetProperty(Name, Value);
                    break;
            }
        }
        /// <summary>
        /// Determines whether the check box is checked
        /// </summary>
        public override bool Checked
        {
            get { return base.Checked; }
            set
            {
                // Repaints only on a real change, so setting the same value twice causes no extra
                // invalidation.
                if (base.Checked != value)
                {
                    base.Checked = value;
                    InvalidateRect();
                }
            }
        }
        /// <summary>
        /// The value of the button is equal to the value of <see cref="Checked"/>
        /// </summary>
        public bool Pressed
        {
            get { return this.Checked; }
            set { this.Checked = value; }
        }

        /// <summary>
        /// Returns the value of the field, depending on <see cref="Checked"/>
        /// </summary>
        public override string GetValue()
        {
            if (Checked) return m_ValueChecked;
            else return m_ValueUnchecked;
        }
        /// <summary>
        /// Sets the value of the field.
        /// <para>If the given value equals m_ValueChecked then <see cref="Checked"/> is set to true.</para>
        /// <para>Otherwise (if the given value is m_ValueUnChecked) <see cref="Checked"/> is set to false.</para>
        /// </summary>
        public override void SetValue(string a_Value)
        {
            // Any value other than the checked state name, including null or an unknown name,
            // unchecks the button.
            this.Checked = (a_Value == m_ValueChecked);
        }

        /// <summary>
        /// Radio buttons take their state from their own "State" property, because the group value
        /// is shared; check boxes ask the logical field, passing both state names so it can map its
        /// value.
        /// </summary>
        public override void InitValue()
        {
            if (this.LogicalFormField != null)
            {
                if (this.LogicalFormField.Type == LogicalFormfieldType.Radio)
                {
                    // Any state other than "Off", including a null state, counts as checked.
                    this.SetValue(m_State != "Off" ? m_ValueChecked : m_ValueUnchecked);
                }
                else
                {
                    this.SetValue(this.LogicalFormField.GetValue(false, m_ValueChecked, m_ValueUnchecked));
                }
            }
            else { this.SetValue(m_State); }
        }
        /// <summary>
        /// Determine the values of the different states including their view metafiles
        /// </summary>
        private void PrepareAppearances()
        {
            // "Off" is the default unchecked name; the first entry of States replaces it when
            // there is one.
            string sOff = "Off";

            if (this.LogicalFormField.States != null && this.LogicalFormField.States.Length > 0)
            {
                sOff = this.LogicalFormField.States[0];
            }

            // The appearance under the off name is used only below, to decide whether the down and
            // up streams must be swapped.
            byte[] bs0 = GetAppearance(sOff); // normal state -> either down or up
            byte[] bs1 = GetAppearance(0);    // down/checked state
            byte[] bs2 = GetAppearance(1);   // other state

            string[] _as = GetAppearanceNames();

            m_ValueUnchecked = sOff;

            // Push buttons use the down appearance for both states, so they look the same when not
            // pressed.
            if (this.LogicalFormField.Type == LogicalFormfieldType.Push)    // Check or Push
            {
                // Do not care of: As N seems to be normally empty, tries to find D
                bs2 = bs1;
            }
            else
            {
                // Checkboxes and radio buttons

                // Normalize appearance names wrt:
                // 1. The checked state is likely bs1 (DOWN)
                // 2. Sometimes radio buttons (and possible checkboxes as well, but couldn't test it) are reverse 
                //    (the checked state is bs1 is an alternative)
                // 3. Possibly there is no CHECKED state. There are only states DOWN (checked) and UP (unchecked),
                //    the name of the UP can be different from save status).
                if (_as != null)
                {
                    if (_as.Length == 2)
                    {
                        // When the second appearance name is the off state, the pair is reversed;
                        // swapping bytes and names together keeps _as[0] as the checked
                        // appearance.
                        if (_as[1] == sOff)
                        {
                            byte[] _tempBytes = bs2;
                            bs2 = bs1;
                            bs1 = _tempBytes;
                            string _tempState = _as[1];
                            _as[1] = _as[0];
                            _as[0] = _tempState;
                        }
                    }
                    // the button is checked, _as[0] is the name of the checked state

                    if (_as[0] != sOff)
                    {
                        // The first appearance name differs from the off state, so it names the
                        // checked state.
                        m_ValueChecked = _as[0];
                    }
                    else if (_as.Length == 1)
                    {
                        // special case, there is no Checked state
                        bs2 = bs1;
                        // With a single appearance name equal to the off state, that appearance
                        // becomes the unchecked picture and no checked metafile is built, so the
                        // checked look falls back to the border/default drawing.
                        bs1 = null;
                        // With fewer than two states, "1" is used as the checked value.
                        m_ValueChecked = this.LogicalFormField.States.Length > 1 ? this.LogicalFormField.States[1] : "1";
                    }
                    else if (_as.Length > 1 && _as[1] != sOff)
                    {
                        int index = -1;
                        for (int i = 0; i < this.LogicalFormField.States.GetLength(0); i++)
                        {
                            if (this.LogicalFormField.States[i] == _as[1])
                            {
                                index = i;
                                break;
                            }
                        }

                        if (index != -1)
                        {
                            m_ValueChecked = this.LogicalFormField.States[index];
                        }
                        else
                        {
                            m_ValueChecked = this.LogicalFormField.States.Length > 1 ? this.LogicalFormField.States[1] : "1";
                        }
                    }
                }
                // Array Equals compares references, not contents, so this swap happens whenever
                // the off appearance array is a different object from the up array.
                if (bs0 != null && bs2 != null && bs1 != null && !bs0.Equals(bs2))
                {
                    byte[] _tempBytes = bs2;
                    bs2 = bs1;
                    bs1 = _tempBytes;
                }
            }

            // WebView pages (the only kind under Mono) load no metafile from an appearance stream
            // (ViewMetafile does so in RenderMode.Normal only): the field draws its default look.
            if (this.Viewer.RenderMode == RenderMode.WebView)
            {
                bs1 = bs2 = null;
            }


            // m_DocRect is set from the unchecked metafile first and then overwritten by the
            // checked one when it exists; both states are drawn into this one rectangle.
            if (bs2 != null)
            {
                this.m_ViewMetafileUnChecked = this.AppearanceAsViewMetafile(ref bs2, out m_BoundsUnChecked);

                //Paint flickering when page changed
                m_DocRect = ConvertTwipsSizeToPixelRect(m_ViewMetafileUnChecked.Size, m_ViewMetafileUnChecked.HorizontalResolution, m_ViewMetafileUnChecked.VerticalResolution);
            }

            if (bs1 != null)
            {
                this.m_ViewMetafileChecked = this.AppearanceAsViewMetafile(ref bs1, out m_BoundsChecked);

                //Paint flickering when page changed
                m_DocRect = ConvertTwipsSizeToPixelRect(m_ViewMetafileChecked.Size, m_ViewMetafileChecked.HorizontalResolution, m_ViewMetafileChecked.VerticalResolution);
            }

        }

        protected virtual void InitControl(System.Windows.Forms.Control parent) { }

        /// <summary>
        /// There exist a specific border style
        /// </summary>
        private Boolean BorderExist()
        {
            // A border needs both a color and a style other than None.
            return !Style.BorderColor.IsEmpty && !(Style.BorderStyle == FormFieldBorderStyle.None);
        }
        /// <summary>
        /// There exist a background color
        /// </summary>
        private Boolean IsTransparent()
        {
            return Style.BackColor.IsEmpty;
        }
        /// <summary>
        /// There are appearence for the the states 'checked' and/or 'unchecked'
        /// </summary>
        private Boolean AppearanceExist()
        {
            return (this.m_ViewMetafileUnChecked != null || this.m_ViewMetafileChecked != null);
        }
        /// <summary>
        /// True in case of a field, where nothing needs to be draw. This is the case, if the field has no border, is transparent with no appearence specified.
        /// </summary>
        private Boolean HaveToDrawDefault()
        {
            // The default cross or frame is drawn only when nothing else would make the field
            // visible.
            return !BorderExist() && IsTransparent() && !AppearanceExist();
        }
        private void DrawDefaultButtonChecked(Graphics g, Rectangle p_Rect)
        {
            if (blackPen2 == null)
            {
                blackPen2 = new Pen(Color.Black, 2);
            }
            g.DrawRectangle(blackPen2, p_Rect);
            g.DrawLine(blackPen2, new Point(p_Rect.X, p_Rect.Y), new Point(p_Rect.Right, p_Rect.Bottom));
            g.DrawLine(blackPen2, new Point(p_Rect.X, p_Rect.Bottom), new Point(p_Rect.Right, p_Rect.Y));
        }
        private void DrawDefaultButtonUnChecked(Graphics g, Rectangle p_Rect)
        {
            if (blackPen3 == null)
            {
                blackPen3 = new Pen(Color.Black, 3);
            }
            g.DrawRectangle(blackPen3, p_Rect);
        }

        private void DrawAppearance(Control p_Surface, Rectangle p_Rect, Graphics g, FontCache fc)
        {
            // Metafiles of the appearance (zoom 100%) has to be determined.
            if (!this.m_Inited)
            {
                this.PrepareAppearances();
            }

            // Border width in device pixels, rounded down; for example width 1.5 at scale 1.5
            // gives 2.
            Int32 borderWidth = (int)System.Math.Floor((Style.BorderWidth) * this.CurrentScale);
            // highlight the field
            if (Highlight && !Style.ReadOnly)
            {
                SolidBrush brush = new SolidBrush(Viewer.FieldHighlightColor);
                Rectangle rect = Pos;
                rect.X -= 2;
                rect.Y -= 2;
                rect.Width += 4;
                rect.Height += 4;
                g.FillRectangle(brush, ScaledRect(rect));
                brush.Dispose();
                if (Style.Required)
                    g.DrawRectangle(Pens.Red, ScaledRect(rect));
            }

            if (this.Checked)
            {
                if (this.m_ViewMetafileChecked != null)
                {
                    m_ViewMetafileChecked.ZoomFactor = CurrentScale;
                    //Paint flickering when page changed
                    this.m_ViewMetafileChecked.DrawImage(g, m_DocRect, null, false, fc, null, false);
                    // indicate a pressed push button with a rectangle
                    if (this.LogicalFormField.Type == LogicalFormfieldType.Push)
                    {
                        if (blackPen2 == null)
                        {
                            blackPen2 = new Pen(Color.Black, 3);
                        }
                        g.DrawRectangle(blackPen2, Pos);
                    }
                    return;
                }
                else
                {
                    if (BorderExist())
                    {
                        if (borderPen == null)
                        {
                            borderPen = new Pen(Style.BorderColor);
                        }
                        g.DrawRectangle(borderPen, p_Rect);
                    }
                    if (!IsTransparent())
                    {
                        if (backColorBrush == null)
                        {
                            backColorBrush = new SolidBrush(Style.BackColor);
                        }
                        // The fill is inset by the border width on every side so the border line
                        // stays visible.
                        g.FillRectangle(backColorBrush, p_Rect.X + borderWidth, p_Rect.Y + borderWidth, p_Rect.Width - 2 * borderWidth, p_Rect.Height - 2 * borderWidth);

                        DrawDefaultButtonChecked(g, p_Rect);
                        return;
                    }
                    else if (HaveToDrawDefault())
                    {
                        DrawDefaultButtonChecked(g, p_Rect);
                        return;
                    }
                    // else nothing to draw
                }
            }
            else if (!this.Checked)
            {
                if (this.m_ViewMetafileUnChecked != null)
                {
                    m_ViewMetafileUnChecked.ZoomFactor = CurrentScale;
                    //Paint flickering when page changed
                    this.m_ViewMetafileUnChecked.DrawImage(g, m_DocRect, null, false, fc, null, false);
                    return;
                }
                else
                {
                    if (BorderExist())
                    {
                        if (borderPen == null)
                        {
                            borderPen = new Pen(Style.BorderColor);
                        }

                        g.DrawRectangle(borderPen, p_Rect);
                    }
                    if (!IsTransparent())
                    {
                        if (backColorBrush == null)
                        {
                            backColorBrush = new SolidBrush(Style.BackColor);
                        }
                        g.FillRectangle(backColorBrush, p_Rect.X + borderWidth, p_Rect.Y + borderWidth, p_Rect.Width - 2 * borderWidth, p_Rect.Height - 2 * borderWidth);
                        return;
                    }
                    else if (HaveToDrawDefault())
                    {
                        DrawDefaultButtonUnChecked(g, p_Rect);
                        return;
                    }
                    // else nothing to draw
                }
            }
        }

        /// <summary>
        /// DrawAppearance runs before InitValue, because PrepareAppearances fills in the checked
        /// and unchecked values that InitValue compares against.
        /// </summary>
        internal override void Render(Control p_Surface, float p_Scale, Graphics g, FontCache fc)
        {
            this.IsInited = true;

            this.Surface = p_Surface;
            this.CurrentScale = p_Scale;

            this.DrawAppearance(p_Surface, this.ScaledRect(this.Pos), g, fc);

            // InitValue runs once, after the first paint; later paints keep whatever the user
            // chose.
            if (!this.m_Inited)
                this.InitValue();
            this.m_Inited = true;

            if (Mode == FormFieldMode.Edit)
            {
                DrawFocusRect(true);
            }
        }
    }

    /// <summary>
    /// Represents a form field of type check box
    /// </summary>
    public class FormFieldCheckbox : Alvavex.EvteVia.FormFieldButtonBase
    {
        #region Methods

        public override IFormField Copy()
        {
            FormFieldCheckbox ffbOut = new FormFieldCheckbox();

            this.CopyData(ffbOut);

            return ffbOut;
        }

        #region mouse handling

        /// <summary>
        /// Solve state stuff.
        /// </summary>
        /// <param name="state"></param>
        /// <returns>Returns false, only in case Mode Edit and the field(s) should not left, e.g. Required==true and doesn't filled.</returns>
        public override bool ChangeState(FormFieldMode state)
        {
            // Read-only fields, or a request for the current mode, succeed with no events raised.
            if (Style.ReadOnly || state == Mode) return true;
            // Leaving edit mode can be refused by the leave handler; in that case the mode stays
            // unchanged and false is returned.
            if (state == FormFieldMode.ReadOnly)
                if (!OnFieldLeave(new FieldEventArgs(Name, this.GetValue()))) return false;
            Mode = state;
            if (state == FormFieldMode.Edit)
                OnFieldEnter(new FieldEventArgs(Name, this.GetValue()));
            OnFieldStateChanged(new FieldEventArgs(Name, this.GetValue()));
            return true;
        }
        public override bool OnMouseDown(int x, int y)
        {
            // Fields marked NoToggleToOff ignore clicks entirely here, so they can't be switched
            // in either direction.
            if (Style.ReadOnly || this.Style.NoToggleToOff) return false;
            Checked = !Checked;
            Changed = true;
            // Always returns false after toggling.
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

	
        #endregion

        #region keyboard handling

        /// <summary>
        /// See <see cref="OnMouseDown"/> and <see cref="Checked"/>
        /// </summary>
        /// <param name="key"></param>
        public override bool OnKeyPressed(Keys key)
        {
            // Any key toggles the box just like a click; the coordinates are ignored.
            return OnMouseDown(0, 0);
        }
        #endregion

        #endregion
    }
}
