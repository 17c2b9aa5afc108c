using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using Elegant.Ui;

namespace Alvavex.EvteVia.Controls
{
    [DefaultProperty("ButtonColor")]
    [ToolboxBitmap(typeof(System.Windows.Forms.Button))]
    internal class ColorButton : SplitButton
    {
        #region Member variables and properties
        public delegate void ColorSelectedHandler(Color color);

        private ColorSelectedHandler em;
        public event ColorSelectedHandler ColorSelected
        {
            add { em += value; }
            remove { em -= value; }
        }

        private System.Drawing.Color buttonColor = SystemColors.ControlDark;

        private System.Drawing.SolidBrush buttonColorBrush;
        #endregion

        public ColorButton()
        {
            buttonColorBrush = new System.Drawing.SolidBrush(buttonColor);
            InitializeComponent();
        }


        private bool selectFiresClick;

        public void Init(bool selectFiresClick)
        {
            this.selectFiresClick = selectFiresClick;
            this.Init();
        }
        public void Init()
        {
            this.Popup = new Popup();

            ColorPaletteDialog _palette = new ColorPaletteDialog(0, 0);
            this.Popup.Child = _palette;
            
            _palette.ColorSelected += new ColorPaletteDialog.ColorSelectedHandler(dlg_ColorSelected);
            _palette.MoreColorRequested += new ColorPaletteDialog.MoreColorRequestedHandler(dlg_MoreColorRequested);
        }

        void dlg_MoreColorRequested()
        {
            // If the user clicked the extended color button
            System.Windows.Forms.ColorDialog _colorDialog = new System.Windows.Forms.ColorDialog();
            _colorDialog.FullOpen = true;
            _colorDialog.Color = this.ButtonColor;
            _colorDialog.CustomColors = _userColors;
            if (_colorDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                this.ButtonColor = _colorDialog.Color;
                _userColors = _colorDialog.CustomColors;
                if (em != null)
                    em(ButtonColor);

                if (this.selectFiresClick)
                {
                    this.OnClick(null);
                    this.ExecuteCommand();
                }
            }
        }


        private int[] _userColors = null;



        void dlg_ColorSelected(Color color)
        {
            this.ButtonColor = color;
            this.Popup.Hide();
            if (em != null)
                em(color);

            if (this.selectFiresClick)
            {
                this.OnClick(null);
                this.ExecuteCommand();
            }
        }





        #region Protected methods
        protected override void Dispose(bool disposing)
        {
            if (disposing && (buttonColorBrush != null))
            {
                buttonColorBrush.Dispose();
                buttonColorBrush = null;
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Painting

        private void InitializeComponent()
        {            this.Name = "ColorButton";
            this.Size = new System.Drawing.Size(75, 22);
        
        }

        protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
        {
            base.OnPaint(e);

            System.Drawing.Graphics g = e.Graphics;
            System.Drawing.Rectangle r = this.ClientRectangle;

            int margin   = 4;
            int shortenBecauseOfButtons = 15;
            System.Drawing.Rectangle colorFillRect
                = new System.Drawing.Rectangle(
                      r.Left + margin
                    , r.Top + margin
                    , r.Width - margin - shortenBecauseOfButtons - 1
                    , r.Height - margin * 2 - 1);
            g.FillRectangle(buttonColorBrush, colorFillRect);
            g.DrawRectangle(System.Drawing.Pens.Black, colorFillRect);

            // Arrow.
            System.Drawing.Point p1;
            System.Drawing.Point p2;

            p1 = new System.Drawing.Point(r.Width - 9, r.Height / 2 - 1);
            p2 = new System.Drawing.Point(r.Width - 5, r.Height / 2 - 1);
            g.DrawLine(System.Drawing.Pens.Black, p1, p2);

            p1 = new System.Drawing.Point(r.Width - 8, r.Height / 2);
            p2 = new System.Drawing.Point(r.Width - 6, r.Height / 2);
            g.DrawLine(System.Drawing.Pens.Black, p1, p2);

            p1 = new System.Drawing.Point(r.Width - 7, r.Height / 2);
            p2 = new System.Drawing.Point(r.Width - 7, r.Height / 2 + 1);
            g.DrawLine(System.Drawing.Pens.Black, p1, p2);

            p1 = new System.Drawing.Point(r.Width - 12, 4);
            p2 = new System.Drawing.Point(r.Width - 12, r.Height - 5);
            g.DrawLine(System.Drawing.SystemPens.ControlDark, p1, p2);

            p1 = new System.Drawing.Point(r.Width - 11, 4);
            p2 = new System.Drawing.Point(r.Width - 11, r.Height - 5);
            g.DrawLine(System.Drawing.SystemPens.ControlLightLight, p1, p2);
        }
        #endregion

        #region Properties

        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override System.Drawing.Color ForeColor
        {
            get
            {
                // Always return the "empty" color. This removes the problem of the color appearing on the form.
                return Color.Empty;
            }
            set
            {
                // Don't allow the user to change forecolor of control.
                throw new NotSupportedException();
            }
        }

        [Category("ButtonColor")]
        [Browsable(true)]
        [Description("The color of the button")]
        [AmbientValue(typeof(Color), "Blue")]
        [DefaultValue(typeof(Color), "White")]
        public Color ButtonColor
        {
            get
            {
                if (buttonColor == System.Drawing.Color.Empty)
                    return SystemColors.ControlDark;
                return buttonColor;
            }
            set
            {
                buttonColor = value;
                this.buttonColorBrush = new System.Drawing.SolidBrush(this.buttonColor);
                this.Invalidate();
            }
        }
        #endregion
    }
}
