/*
 * Small helpers for page display. One type holds a temporary file and deletes it when the object
 * is finalized. Another is a panel that paints itself with double buffering and does not erase its
 * background. The last pairs a page canvas with its thumbnail scale.
 */
using System;
using System.Drawing.Drawing2D;
using System.IO;
using System.Windows.Forms;

using Alvavex.EvteVia;
using Alvavex.EvteVia.AlvavexMetafile.Io;

namespace Alvavex.EvteVia
{
    internal class ConversionTmpFile
    {
        string filename;
        public bool HaveToDelete = true;

        internal ConversionTmpFile(string filename)
        {
            this.filename = filename;
        }
        /// <summary>
        /// The finalizer runs whenever the garbage collector chooses, so the file remains until
        /// then. Setting HaveToDelete to false keeps the file. Errors are logged instead of thrown,
        /// because an unhandled exception in a finalizer ends the process.
        /// </summary>
        ~ConversionTmpFile()
        {
            try
            {
                if ( HaveToDelete && File.Exists(filename) )
                {
                    File.Delete(filename);
                }
            } 
            catch(Exception ex)
            {
                Logger.GetGUILogger().Error("PageCanvas deleting conversion file",ex);
            }
        }
        internal string Filename 
		{
            get{return filename;}
			// Changing Filename changes which file the finalizer deletes.
			set{filename = value;}
        }
    }
    
    /// <summary>
    /// Summary description for PageSurfaceControl.
    /// </summary>
    public class PageSurfaceControl : Panel
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public PageSurfaceControl() : base()
        {
            // All painting happens in OnPaint into an off-screen buffer, which avoids the flicker
            // of separate erase and draw steps.
            this.SetStyle( 
                ControlStyles.UserPaint 
                | ControlStyles.AllPaintingInWmPaint 
                | ControlStyles.OptimizedDoubleBuffer,true);

        }
        /// <summary>
        /// Background erasing is skipped, so the paint code must cover the whole client area or old
        /// pixels remain visible.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs pevent)
        {
        }
    }

	/// <summary>
	/// A plain holder that keeps a page canvas together with the thumbnail scale it was made at.
	/// </summary>
	internal class PageCanvasContainer
	{
        /// <summary>
        /// The PageCanvas with the flattened image
        /// </summary>
        internal PageCanvas PageCanvas;
        /// <summary>
        /// Current thumbnail scale
        /// </summary>
        internal float  ThumbnailScale;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="pageCanvas"></param>
        /// <param name="scale"></param>
        internal PageCanvasContainer(PageCanvas pageCanvas, float scale)
        {
            this.PageCanvas = pageCanvas;
            this.ThumbnailScale = scale;
        }
    }
}
