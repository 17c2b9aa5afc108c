/*
 * Draws text at given per-character positions by calling the GDI+ function GdipDrawDriverString
 * directly, which System.Drawing does not expose. The public methods choose the driver-string
 * options and hand off to _DrawDriverString. That method reads the native GDI+ handles out of
 * private fields of Graphics, Font, Brush and Matrix through reflection and passes them, with the
 * positions, to the native call. On Mono, DrawDriverString draws each character with DrawString.
 */
using System;
using System.Runtime.InteropServices;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Reflection;

namespace Alvavex.EvteVia
{
    public class GdiplusMethods
    {
        /// <summary>
        /// GDI+ driver-string flag bits, combined and passed to the native call as an int.
        /// </summary>
        [Flags]
        private enum DriverStringOptions
        {
            CmapLookup = 1,
            Vertical = 2,
            Advance = 4,
            LimitSubpixel = 8,
        }

        /// <summary>
        /// Mono.Runtime is a type only the Mono runtime defines, so this is true only there.
        /// </summary>
        internal static readonly bool RunsOnMono = Type.GetType("Mono.Runtime") != null;

        /// <summary>
        /// length is the number of UTF-16 characters, and positions needs one point per character.
        /// </summary>
        [DllImport("Gdiplus.dll", CharSet = CharSet.Unicode)]
        internal static extern Int32 GdipDrawDriverString(IntPtr graphics, 
            String text, 
            int length, 
            IntPtr font, 
            IntPtr brush, 
            PointF[] positions, 
            int flags, 
            IntPtr matrix);

        /// <summary>
        /// CmapLookup makes GDI+ map each character through the font's character map, so text is
        /// ordinary characters.
        /// </summary>
        public static void DrawDriverString(
            Graphics graphics, 
            string text, 
            Font font, 
            Brush brush, 
            PointF[] positions, 
            Matrix matrix)
        {
            // Mono's libgdiplus does not implement GdipDrawDriverString: each character is drawn
            // with DrawString, its cell moved up by the ascent (libgdiplus's line height less the
            // descent) so that positions stay baselines.
            if (RunsOnMono)
            {
                // MeasureString's height for the whole text stands for the line height; the
                // descent is scaled from design units to the font's pixel height.
                float ascent = graphics.MeasureString(text, font, PointF.Empty, StringFormat.GenericTypographic).Height
                    - font.GetHeight(graphics) * font.FontFamily.GetCellDescent(font.Style) / font.FontFamily.GetLineSpacing(font.Style);
                // positions must have at least text.Length entries, or indexing throws.
                for (int i = 0; i < text.Length; i++)
                    graphics.DrawString(text[i].ToString(), font, brush, positions[i].X, positions[i].Y - ascent, StringFormat.GenericTypographic);
                return;
            }
            _DrawDriverString(graphics, text, font, brush, positions, matrix, DriverStringOptions.CmapLookup);
        }

        /// <summary>
        /// Without CmapLookup, GDI+ treats each character of text as a glyph index in the font, not
        /// as a character.
        /// </summary>
        public static void DrawGlyphString(
            Graphics graphics, 
            string text, 
            Font font, 
            Brush brush, 
            PointF[] positions, 
            Matrix matrix)
        {
            _DrawDriverString(graphics, text, font, brush, positions, matrix, DriverStringOptions.LimitSubpixel);
        }

        private static void _DrawDriverString(
            Graphics graphics, 
            string text, 
            Font font, 
            Brush brush, 
            PointF[] positions, 
            Matrix matrix, 
            DriverStringOptions driverStringOptions)
        {
            if (graphics == null)
            {
                throw new System.ArgumentNullException("graphics");
            }
            if (text == null)
            {
                throw new System.ArgumentNullException("text");
            }
            if (font == null)
            {
                throw new System.ArgumentNullException("font");
            }
            if (brush == null)
            {
                throw new System.ArgumentNullException("brush");
            }
            if (positions == null)
            {
                throw new System.ArgumentNullException("positions");
            }

            // Assumes the System.Drawing build has these private fields; if one is missing,
            // GetField returns null and the next line throws.
            FieldInfo field = typeof(Graphics).GetField("nativeGraphics", BindingFlags.NonPublic | BindingFlags.Instance);
            IntPtr graphicsHandle = (IntPtr)field.GetValue(graphics);

            field = typeof(Font).GetField("nativeFont", BindingFlags.NonPublic | BindingFlags.Instance);
            IntPtr fontHandle = (IntPtr)field.GetValue(font);

            field = typeof(Brush).GetField("nativeBrush", BindingFlags.NonPublic | BindingFlags.Instance);
            IntPtr brushHandle = (IntPtr)field.GetValue(brush);

            // A zero matrix handle means no extra transform is applied.
            IntPtr matrixHandle = IntPtr.Zero;
            if (matrix != null)
            {
                field = typeof(Matrix).GetField("nativeMatrix", BindingFlags.NonPublic | BindingFlags.Instance);
                matrixHandle = (IntPtr)field.GetValue(matrix);
            }

            GdiplusMethods.GdipDrawDriverString(graphicsHandle, 
                text, 
                text.Length, 
                fontHandle, 
                brushHandle, 
                positions, 
                (int)driverStringOptions, 
                matrixHandle);
        }

        /// <summary>
        /// Variant that takes a native font handle directly and always passes no matrix; unlike the
        /// overload above, it does no null checks.
        /// </summary>
        private static void _DrawDriverString(
            Graphics graphics, 
            string text, 
            IntPtr font, 
            Brush brush, 
            PointF[] positions, 
            IntPtr matrix, 
            DriverStringOptions driverStringOptions)
        {
            FieldInfo field = typeof(Graphics).GetField("nativeGraphics", BindingFlags.NonPublic | BindingFlags.Instance);
            IntPtr graphicsHandle = (IntPtr)field.GetValue(graphics);

            field = typeof(Brush).GetField("nativeBrush", BindingFlags.NonPublic | BindingFlags.Instance);
            IntPtr brushHandle = (IntPtr)field.GetValue(brush);

            GdiplusMethods.GdipDrawDriverString(graphicsHandle, 
                text, 
                text.Length, 
                font, 
                brushHandle, 
                positions, 
                (int)driverStringOptions, 
                IntPtr.Zero);
        }
    }
}
