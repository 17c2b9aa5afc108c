/*
 * Each read of Bitmap builds a new transparent 32-bit ARGB bitmap of the stamp's size, with a
 * border only when the line thickness is positive, and returns null until stamp data is assigned.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Alvavex.EvteVia.Archive
{
    public class StampRenderer
    {
        private IStampData stamp;

        public Bitmap Bitmap
        {
            get
            {
                if (stamp == null)
                    return null;

                Bitmap bmp;
                Graphics g;

                Size size = stamp.Size;
                bmp = new Bitmap(size.Width, stamp.Size.Height, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
                g = Graphics.FromImage(bmp);

                if (stamp.LineThickness > 0)
                {
                    Pen pen = new Pen(stamp.LineColor, stamp.LineThickness);
                    // The pen centres its stroke on the path, so insetting by half the thickness
                    // keeps the stroke inside: thickness 4 on 100 by 50 gives a rectangle at 2,2
                    // sized 96 by 46.
                    g.DrawRectangle(pen, stamp.LineThickness / 2, stamp.LineThickness / 2,
                        stamp.Size.Width - stamp.LineThickness, stamp.Size.Height - stamp.LineThickness);
                    pen.Dispose();
                }
                g.Dispose();
                
                return bmp;
            }
        }

        public IStampData StampData
        {
            set { this.stamp = value; }
        }
    }
}
