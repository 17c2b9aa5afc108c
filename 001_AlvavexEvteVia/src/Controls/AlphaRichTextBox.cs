/*
 * A RichTextBox subclass for annotation text that draws a dashed red reversible frame around
 * itself on screen and lets arrow keys reach the control. A reversible frame inverts the pixels it
 * covers, so drawing it again at the same rectangle erases it. m_RibbonRectangle records the last
 * frame drawn, so DrawRibbonRectangle and Dispose can redraw it to remove it. The remaining
 * properties only store editing state, such as line index, size limits, a deleted character and
 * key flags, which callers read and set.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

namespace Alvavex.EvteVia.Controls
{
	internal class AlphaRichTextBox : System.Windows.Forms.RichTextBox
	{
        /// <summary>
        /// Screen rectangle of the frame now drawn; a zero size means none is on screen.
        /// </summary>
        private Rectangle m_RibbonRectangle = new Rectangle();

        private Boolean m_TransparentStyle = false;

        private int m_CurrentLineIndex = 0;

        private int m_LineMaxWidth = 0;

        private int m_MaxHeight = 0;

        private char m_DeletedChar;

        private Boolean m_IsCharDeleted = false;

        private Boolean m_IsEnterKeyDown = false;

        private Boolean m_IsSpaceKeyDown = false;
        
		/// Required designer variable.
		private System.ComponentModel.Container components = null;

        #region Constructors

        internal AlphaRichTextBox(bool transparentStyle)
        {
            InitializeComponent();
        }

        #endregion

        #region Methods

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
        }

        internal void DrawRibbonRectangle()
        {
            // Drawing the previous frame again erases it before the new one is drawn.
            if (this.m_RibbonRectangle.Size != new System.Drawing.Size( 0, 0 ))
            {
                ControlPaint.DrawReversibleFrame(this.m_RibbonRectangle, System.Drawing.Color.Red, FrameStyle.Dashed);
            }

            // DrawReversibleFrame takes screen coordinates, so parent-relative Bounds are mapped
            // to the screen; with no parent, Location and the Bounds size are used unmapped.
            Rectangle r = this.Parent != null ? this.Parent.RectangleToScreen(this.Bounds) : new Rectangle( this.Location.X, this.Location.Y, this.Bounds.Width, this.Bounds.Height);

            ControlPaint.DrawReversibleFrame(r, System.Drawing.Color.Red, FrameStyle.Dashed);
                        
            // Stored so the next call or Dispose can erase this frame.
            this.m_RibbonRectangle = r;
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            // Erases any frame still on screen and resets the record so it is not inverted a
            // second time.
            if (this.m_RibbonRectangle.Size != new System.Drawing.Size(0, 0))
            {
                ControlPaint.DrawReversibleFrame(this.m_RibbonRectangle, System.Drawing.Color.Red, FrameStyle.Dashed);

                this.m_RibbonRectangle = new System.Drawing.Rectangle( 0, 0, 0, 0 );                
            }
        }

        protected override bool IsInputKey(Keys keyData)
        {
            
            // Claiming the arrow keys as input keys sends them to the control instead of letting
            // the form use them to move focus.
            switch (keyData)
            {
                case Keys.Left :
                case Keys.Up:
                case Keys.Right:
                case Keys.Down:
                    return true;
                default:
                    return base.IsInputKey(keyData);
            }
        }

        internal void AnnoFontChanged( System.Drawing.Font font )
        {
            // Applies to the selected text, or to text typed at the caret when nothing is
            // selected.
            this.SelectionFont = font;
        }

        internal void AnnoForeColorChanged( Color foreColor )
        {
            this.SelectionColor = foreColor;
        }
        internal void AnnoBackColorChanged( Color backColor)
        {
            
            // Only the RGB channels are kept, so the colour is always opaque: ARGB (128, 255, 0,
            // 0) becomes (255, 255, 0, 0).
            this.BackColor = Color.FromArgb( backColor.R, backColor.G, backColor.B );

        }
        #endregion

        #region Properties

        internal int CurrentLineIndex
        {
            get { return this.m_CurrentLineIndex;}
            set { this.m_CurrentLineIndex = value; }
        }
        
        internal int LineMaxWidth
        {
            get { return this.m_LineMaxWidth;}
            set { this.m_LineMaxWidth = value; }
        }

        internal int MaxHeight
        {
            get { return this.m_MaxHeight;}
            set { this.m_MaxHeight = value; }
        }

        internal char DeletedChar
        {            
            get { return this.m_DeletedChar;}
            set { this.m_DeletedChar = value; }
        }

        internal bool IsCharDeleted
        {
            get { return this.m_IsCharDeleted; }
            set { this.m_IsCharDeleted = value; }
        }

        internal bool IsEnterKeyDown
        {
            get { return this.m_IsEnterKeyDown; }
            set { this.m_IsEnterKeyDown = value; }
        }

        internal bool IsSpaceKeyDown
        {
            get { return this.m_IsSpaceKeyDown; }
            set { this.m_IsSpaceKeyDown = value; }
        }
        #endregion
    }
}
