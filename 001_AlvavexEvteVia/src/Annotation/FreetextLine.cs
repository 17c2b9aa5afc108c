using System.Collections.Generic;

namespace Alvavex.EvteVia.Annotation
{
    /// <summary>
    /// One line of a free-text annotation while it is edited: its characters and its measured
    /// width and height in pixels. AnnotationEngine keeps one per editor line.
    /// </summary>
    internal class FreetextLine
    {
        private List<FreetextChar> m_FreetextCharList = new List<FreetextChar>();
        private int m_Width;
        private int m_Height;

        internal List<FreetextChar> FreetextCharList
        {
            get { return m_FreetextCharList; }
        }

        internal int Width
        {
            get { return m_Width; }
            set { m_Width = value; }
        }

        /// <summary>
        /// Height of the tallest character of the line.
        /// </summary>
        internal int Height
        {
            get { return m_Height; }
            set { m_Height = value; }
        }
    }
}
