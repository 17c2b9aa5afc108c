using System.Drawing;

namespace Alvavex.EvteVia.Annotation
{
    /// <summary>
    /// One typed character of a free-text line with the font it was typed in. Height is measured
    /// once; 0 means not measured yet.
    /// </summary>
    internal class FreetextChar
    {
        private Font m_Font;
        private char m_Content;
        private int m_Height;

        internal FreetextChar(Point p_Position, Font p_Font, Color p_Color, char p_Content)
        {
            m_Font = p_Font;
            m_Content = p_Content;
        }

        internal char Content
        {
            get { return m_Content; }
        }

        /// <summary>
        /// The font the character was typed in, in unzoomed size.
        /// </summary>
        internal Font FontStyle
        {
            get { return m_Font; }
        }

        internal int Height
        {
            get { return m_Height; }
            set { m_Height = value; }
        }
    }
}
