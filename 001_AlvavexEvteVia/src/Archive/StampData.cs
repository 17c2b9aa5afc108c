/*
 * A plain settable holder of a stamp's look, behind IStampData. Only Font (Arial 12), Size (200 by
 * 60) and Dpi (96) start with values. The colours start as Color.Empty, the integers at zero, and
 * Text, Name, ImageData and ImagePath at null.
 */
using System.Drawing;

namespace Alvavex.EvteVia.Archive {
    /// <summary>
    /// A stamp's look, as a stamp file or the stamp list gives it.
    /// </summary>
    public class StampData : IStampData {
        public Color BackColor {get; set;}
        public string Text {get; set;}
        public Font Font {get; set;} = new Font("Arial", 12);
        public ContentAlignment TextAlign {get; set;}
        public Color FontColor {get; set;}
        public Color LineColor {get; set;}
        public int LineThickness {get; set;}
        public string Name {get; set;}
        public Size Size {get; set;} = new Size(200, 60);
        public int TextOffsetY {get; set;}
        public int TextOffsetX {get; set;}
        public byte[] ImageData {get; set;}
        public string ImagePath {get; set;}
        public int Dpi {get; set;} = 96;
    }
}
