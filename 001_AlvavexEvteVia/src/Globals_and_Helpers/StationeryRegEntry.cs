/// This file holds all classes needed to manage
/// the registry entries of the Stationery Paper Library.

using System;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using System.IO;
using Microsoft.Win32;

using Elegant.Ui;
using log4net;

namespace Alvavex.EvteVia.Globals_and_Helpers
{
    /// <summary>
    /// Manage single registry entries in the Windows Stationery Library
    /// </summary>
    internal class StationeryRegEntry
    {
        /// <summary>
        /// Root under the current user's hive; each entry is a subkey named by its numeric ID.
        /// </summary>
        public const String BasicKeyname = @"SOFTWARE\ALVAVEX software GmbH\ALVAVEX image\Stationery Papers";

        private String filename = "";
        /// <summary>
        /// -1 marks an entry with no key yet, which Open assigns; 0 marks the transparent entry,
        /// which never gets a registry key.
        /// </summary>
        private int id = -1;
        /// <summary>
        /// -1 means the value has not yet been read from the registry.
        /// </summary>
        private int sorting = -1;

        internal System.Drawing.Bitmap thumbImage;

        private RegistryKey entry;
        private GalleryItem item = null;

        private Gallery gallery = null;

        /// <summary>
        /// Construct object, but do not open registry entry
        /// </summary>
        /// <param name="id">ID of the registry entry</param>
        /// <param name="gallery">stationery picture gallery</param>
        public StationeryRegEntry (int id, Gallery gallery)
        {
            this.id = id;
            this.gallery = gallery;
        }

        /// <summary>
        /// Finalizer detaches the image from the gallery item and disposes the cached thumbnail.
        /// </summary>
        ~StationeryRegEntry ()
        {
            if (item != null)
            {
                item.Image = null;
            }
            if (thumbImage != null)
            {
                thumbImage.Dispose();
            }
        }

        /// <summary>
        /// Create an new entry in registry
        /// </summary>
        /// <param name="gallery">stationery picture gallery</param>
        public StationeryRegEntry (Gallery gallery)
        {
            // Leaves id at -1, so Open allocates a new numbered key.
            this.gallery = gallery;
        }

        /// <summary>
        /// Open existing registry entry or create a new one
        /// </summary>
        /// <returns></returns>
        public Boolean Open ()
        {
            RegistryKey rkey;

            // For an existing ID, a read-only open checks the key exists and returns false if it
            // does not; CreateSubKey then reopens it to get a writable handle.
            if (id > 0)
            {
                rkey = Registry.CurrentUser.OpenSubKey(BasicKeyname + @"\" + id.ToString());
                if (rkey == null)
                {
                    return false;
                }
                rkey.Close();

                rkey = Registry.CurrentUser.CreateSubKey(BasicKeyname + @"\" + id.ToString());
                entry = rkey;

                return entry != null;
            }

            // The transparent entry keeps entry null, so sorting 0 and the transparency thumbnail
            // exist only in memory.
            if (id == 0)
            {
                Sorting = 0;
                ThumbImage = null;
                return true;
            }
            /* Create new entry */
            rkey = Registry.CurrentUser.OpenSubKey(BasicKeyname);
            String[] keynames = rkey.GetSubKeyNames();
            rkey.Close();

            // Picks the lowest positive integer not already used as a subkey name; with subkeys
            // "1", "2" and "4" the loop settles on 3. Names are compared as strings, so "01" does
            // not occupy 1.
            int newId = 1;

            while (true)
            {
                Boolean found = false;
                foreach (String name in keynames)
                {
                    if (name == newId.ToString())
                    {
                        found = true;
                        break;
                    }
                }
                if (found == false)
                {
                    break;
                }
                newId += 1;
            }
            id = newId;
            entry = Registry.CurrentUser.CreateSubKey(BasicKeyname + @"\" + id.ToString());

            return entry != null;
        }

        public String Filename
        {
            get
            {
                try
                {
                    // Loaded lazily; an empty registry value leaves the field empty, so later
                    // reads try again, and any exception is swallowed and the cached value
                    // returned.
                    if (String.IsNullOrEmpty(filename) && entry != null)
                    {
                        String s = (String)entry.GetValue("filename");
                        if (String.IsNullOrEmpty(s) == false)
                        {
                            filename = s;
                        }
                    }
                }
                catch (System.Exception)
                {
                }
                return filename;
            }
            set
            {
                try
                {
                    // Writes to the registry only when a key is open; if the write throws, the
                    // cached field keeps its old value.
                    if (entry != null)
                    {
                        entry.SetValue("filename", value);
                    }
                    filename = value;
                }
                catch (System.Exception)
                {
                }
            }
        }

        public int Sorting
        {
            get
            {
                try
                {
                    // The cast throws if the value is missing or not an integer; that is caught,
                    // sorting stays -1, and the next read tries again.
                    if (sorting == -1 && entry != null)
                    {
                        sorting = (int)entry.GetValue("sorting");
                    }
                }
                catch (System.Exception)
                {
                }
                return sorting;
            }
            set
            {
                try
                {
                    if (entry != null)
                    {
                        entry.SetValue("sorting", value);
                    }
                    sorting = value;
                }
                catch (System.Exception)
                {
                }
            }
        }

        public Bitmap ThumbImage
        {
            get
            {
                try
                {
                    // The decoded bitmap is copied into a new one, so the cache does not depend on
                    // the decoded image; any read or decode failure leaves the thumbnail null.
                    if (thumbImage == null && entry != null)
                    {
                        Byte[] data = (Byte[])entry.GetValue("image");
                        MemoryStream ms = new MemoryStream(data);
                        Bitmap decoded = new Bitmap(ms);
                        thumbImage = new Bitmap(decoded);
                        decoded.Dispose();
                        // Disposing the stream right after construction works here because the
                        // cached thumbnail is a copy that does not depend on the stream.
                        ms.Dispose();
                    }
                }
                catch (System.Exception)
                {
                }
                return thumbImage;
            }
            set
            {
                try
                {
                    // Whatever the size of the value, the thumbnail is the gallery item width by
                    // item height plus 3: background colour, then the transparency pattern for
                    // null or the image scaled to fit, then a black border. Any failure, such as a
                    // null gallery, leaves the previous thumbnail.
                    Bitmap b = new Bitmap(gallery.ItemWidth, gallery.ItemHeight + 3);

                    using (Graphics g = Graphics.FromImage(b))
                    {
                        Brush back_brush = new SolidBrush(gallery.BackColor);
                        Pen border = new Pen(Brushes.Black);

                        g.FillRectangle(back_brush, 0, 0, b.Width - 1, b.Height - 1);
                        if (value == null)
                        {
                            TextureBrush trans = new TextureBrush(Properties.Resources.TransparencyBackground);
                            g.FillRectangle(trans, new Rectangle (0, 0, b.Width - 1, b.Height - 1));
                            trans.Dispose();
                        }
                        else
                        {
                            g.DrawImage (value, 0, 0, b.Width - 1, b.Height - 1);
                        }
                        g.DrawRectangle(border, 0, 0, b.Width - 1, b.Height - 1);

                        back_brush.Dispose();
                        border.Dispose();
                    }
                    thumbImage = b;

                    // Stored as PNG bytes under "image" only when a key is open.
                    if (entry != null)
                    {
                        MemoryStream ms = new MemoryStream();
                        thumbImage.Save(ms, System.Drawing.Imaging.ImageFormat.Png);
                        entry.SetValue("image", ms.ToArray(), RegistryValueKind.Binary);
                        ms.Dispose();
                    }
                }
                catch (System.Exception)
                {
                }
            }
        }

        public String Id
        {
            get
            {
                return id.ToString();
            }
        }

        internal GalleryItem GalleryItem
        {
            get
            {
                // Built once and cached; both item images use the same thumbnail, and Data points
                // back to this entry.
                if (item != null)
                {
                    return item;
                }
                String name = Filename;
                if (id == 0)
                {
                    name = "transparent";
                }
                item = new GalleryItem(ThumbImage, ThumbImage, name, "category");
                item.Data = this;
                return item;
            }
        }
    }
}
