/*
 * Represents a signature form field in the viewer. It ignores mouse and key input, loads its value
 * on first render, and draws either the signed appearance or a grey placeholder. A value
 * containing "<signature>" marks the field as signed and puts the viewer form into write-disabled
 * state. For digital-signature fields, the stored appearance is turned into a metafile once during
 * initialisation and drawn scaled at each render. Switching to edit mode triggers signing through
 * PadController.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Alvavex.EvteVia;

namespace Alvavex.EvteVia
{
    public class FormSignature : FormField
    {
        /// <summary>
        /// SetValue sets this and nothing in this class clears it, so a signed field stays signed
        /// even if a later value lacks the marker.
        /// </summary>
        bool _signed = false;
        bool _inited = false;

        public const string SIGNATURE_TYPE_DIGSIG = "DIGSIG";
        public const string SIGNATURE_TYPE_CIBSIG = "CIBSIG";

        public bool IsDIGSIG
        {
            get
            {
                return this.LogicalFormField.Type == LogicalFormfieldType.Signature;
            }
        }

        public bool IsAdhocSign
        {
            get
            {
                return this.Name.StartsWith("Pseudo_AlvavexSignature");
            }
        }

        private string _value = "";
        private ViewMetafile _ViewMetafile = null;
        private Rectangle _DocRect = new Rectangle();

        public FormSignature(Viewer viewer)
        {
            TabStop = false;
            ViewerForm = viewer.ViewerForm;
            base.Viewer = viewer;
        }

        public override IFormField Copy()
        {
            FormSignature result = new FormSignature(this.Viewer);
            this.CopyData(result);
            return result;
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
            this._value = a_Value;
            // A null value is accepted and leaves the field unsigned. IsWriteDisabled is only ever
            // set here, never reset.
            if (this._value != null && this._value.Contains("<signature>"))
            {
                _signed = true;
                if (!ViewerForm.IsWriteDisabled)
                {
                    ViewerForm.IsWriteDisabled = true;
                }
            }
        }

        public override string GetValue()
        {
            return this._value;
        }

        public override void InitValue()
        {
            if (LogicalFormField != null)
            {
                SetValue(LogicalFormField.GetValue(true));
            }
            // IsDIGSIG reads LogicalFormField, so the null check must come first.
            if (LogicalFormField != null && IsDIGSIG)
            {
                PrepareAppearances();
            }
            // Set even when LogicalFormField is null, so Render does not try to initialise again.
            _inited = true;
        }

        internal override void Render(Control surface, float scale, Graphics g, FontCache fc)
        {
            if (!_inited)
            {
                InitValue();
            }
            Surface = surface;
            CurrentScale = scale;
            Rectangle rect = ScaledRect(this.Pos);
            // In Edit mode this field draws nothing.
            switch (Mode)
            {
                case FormFieldMode.View:
                    DrawAppearance(surface, rect, g, fc);
                    break;
                case FormFieldMode.Edit:
                    break;
            }
        }

        /// <summary>
        /// Switching to Edit is refused for an already signed field. It is also refused when no
        /// signature API is available and the UseAlvavexPad setting is on.
        /// </summary>
        public override bool ChangeState(FormFieldMode state)
        {
            // Asking for the current mode succeeds without raising any event.
            if (Mode == state)
            {
                return true;
            }
            if (state == FormFieldMode.Edit)
            {
                if (_signed == true)
                {
                    Viewer.ShowMessageBoxError(MessageBoxId.FormFieldError, Properties.Resources.FieldAlreadySigned);
                    return false;
                }
                if (Viewer.IsSignatureAPIAvailable() == false)
                {
                    if (Alvavex.EvteVia.Properties.Settings.Default.UseAlvavexPad == true)
                    {
                        Viewer.ShowMessageBoxError(MessageBoxId.ALVAVEXPadError, Properties.Resources.NoSignatureAPIConfigured);
                        return false;
                    }
                }
            }
            Mode = state;

            FieldEventArgs e = new FieldEventArgs(Name, GetValue());
            OnFieldStateChanged(e);
            if (e.Cancel)
            {
                // When a handler cancels, Mode is flipped back: View becomes Edit and any other
                // mode becomes View, which undoes the change just made.
                Mode = (Mode == FormFieldMode.View ? FormFieldMode.Edit : FormFieldMode.View);
            }
            // A signature field taken into edit mode is signed with the pad; the signed value
            // tells the form (SignatureFieldSigned) that the document must be reloaded.
            else if (state == FormFieldMode.Edit && new PadController().SignField(this))
            {
                OnFieldValueChanged(new FieldEventArgs(Name, GetValue()));
            }
            return !e.Cancel;
        }

        private void PrepareAppearances()
        {
            // Only appearance index 0 is used. With none, _ViewMetafile stays null and a signed
            // field draws nothing.
            byte[] appearance = GetAppearance(0);
            if (appearance != null)
            {
                Rectangle rect;
                _ViewMetafile = AppearanceAsViewMetafile(ref appearance, out rect);
                _ViewMetafile.SkipText = true;

                // _DocRect holds the metafile size in pixels, converted from twips using its
                // resolution; it is scaled by the current zoom at draw time.
                _DocRect = ConvertTwipsSizeToPixelRect(_ViewMetafile.Size, _ViewMetafile.HorizontalResolution, _ViewMetafile.VerticalResolution);
            }
        }

        private void DrawAppearance(Control surface, Rectangle p_Rect, Graphics g, FontCache fc)
        {
            // The highlight fill applies only to editable fields; a required field also gets a red
            // border.
            if (Highlight == true && Style.ReadOnly == false)
            {
                SolidBrush b = new SolidBrush(this.Viewer.FieldHighlightColor);
                g.FillRectangle(b, p_Rect);
                b.Dispose();

                if (Style.Required)
                {
                    g.DrawRectangle(Pens.Red, p_Rect);
                }
            }

            if (_signed == true)
            {
                if (_ViewMetafile != null)
                {
                    // The appearance is drawn at the scaled _DocRect rather than at the field
                    // rectangle p_Rect.
                    _ViewMetafile.DrawImage(g, ScaledRect(_DocRect), null, false, fc, null,false);
                }
            }
            else
            {
                // This condition is the exact negation of the highlight branch above, so an
                // unsigned field gets either the highlight colour or dark grey, never both.
                if (Highlight == false || Style.ReadOnly == true)
                {
                    g.FillRectangle(Brushes.DarkGray, p_Rect);
                }
            }
        }
    }
}
