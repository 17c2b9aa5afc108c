/*
 * Describes how a stamp looks: background, text with font, alignment, colour and X/Y offsets,
 * border line, size, and an image given as bytes or path with its DPI.
 */
using System.Drawing;

namespace Alvavex.EvteVia.Archive {
    public interface IStampData {
        Color BackColor {get; set;}
        string Text {get; set;}
        Font Font {get; set;}
        ContentAlignment TextAlign {get; set;}
        Color FontColor {get; set;}
        Color LineColor {get; set;}
        int LineThickness {get; set;}
        string Name {get; set;}
        Size Size {get; set;}
        int TextOffsetY {get; set;}
        int TextOffsetX {get; set;}
        byte[] ImageData {get; set;}
        string ImagePath {get; set;}
        int Dpi {get; set;}
    }
}
