/*
 * Lays out sixteen fixed colour panels in rows of eight, with a "..." button below them. A click
 * on a panel raises ColorSelected with its colour, and the button raises MoreColorRequested.
 * Positions and the control's size are computed from the grid, so changing the colour list or the
 * column count moves the button and resizes the control.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Alvavex.EvteVia.Controls
{
    /// <summary>
    /// A palette of colour fields shown in a ColorButton's popup, with a button for the full
    /// colour dialog.
    /// </summary>
    internal class ColorPaletteDialog : UserControl
    {
        public delegate void ColorSelectedHandler(Color color);
        public delegate void MoreColorRequestedHandler();

        public event ColorSelectedHandler ColorSelected;
        public event MoreColorRequestedHandler MoreColorRequested;

        private static readonly Color[] _colors = new Color[] {
            Color.Black, Color.DimGray, Color.Gray, Color.White, Color.Red, Color.Orange, Color.Yellow, Color.Lime,
            Color.Green, Color.Cyan, Color.Blue, Color.Navy, Color.Magenta, Color.Purple, Color.Brown, Color.Pink };

        private const int FieldSize = 18;
        private const int Columns = 8;

        public ColorPaletteDialog(int x, int y)
        {
            this.Location = new Point(x, y);
            for (int i = 0; i < _colors.Length; i++)
            {
                Panel field = new Panel();
                field.BackColor = _colors[i];
                field.BorderStyle = BorderStyle.FixedSingle;
                // Each cell is 18 pixels wide, with a 2-pixel gap, after a 2-pixel margin. Colour
                // 9 (Cyan) sits in column 1, row 1, at 22, 22.
                field.Bounds = new Rectangle(2 + (i % Columns) * (FieldSize + 2), 2 + (i / Columns) * (FieldSize + 2), FieldSize, FieldSize);
                // The colour is read from the clicked sender, not from the loop index, so no loop
                // variable is captured.
                field.Click += delegate(object sender, EventArgs e)
                {
                    if (ColorSelected != null)
                        ColorSelected(((Panel)sender).BackColor);
                };
                this.Controls.Add(field);
            }
            // Rounds up: 16 colours give (16 + 7) / 8 = 2 rows. The button then starts at y = 4 +
            // 2 * 20 = 44 and is 158 wide, and the control ends up 162 by 69.
            int rows = (_colors.Length + Columns - 1) / Columns;
            System.Windows.Forms.Button more = new System.Windows.Forms.Button();
            more.Text = "...";
            more.Bounds = new Rectangle(2, 4 + rows * (FieldSize + 2), Columns * (FieldSize + 2) - 2, 23);
            more.Click += delegate(object sender, EventArgs e)
            {
                if (MoreColorRequested != null)
                    MoreColorRequested();
            };
            this.Controls.Add(more);
            this.Size = new Size(Columns * (FieldSize + 2) + 2, more.Bottom + 2);
        }
    }
}
