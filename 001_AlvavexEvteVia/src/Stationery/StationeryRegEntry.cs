namespace Alvavex.EvteVia.Stationery
{
    using System;
    using Elegant.Ui;
    using System.Drawing;
    using Microsoft.Win32;
    using System.IO;
    using System.Drawing.Imaging;

    /// <summary>
    /// An entry of the registry, containing name of the stationary pager, page number and thumb image
    /// </summary>
    class StationeryRegEntry
    {
        #region member variables

        /// <summary>
        /// The base keyname under which the items of this class are stored in the registry.
        /// </summary>
        internal const string BasicKeyname = @"SOFTWARE\ALVAVEX software GmbH\ALVAVEX image\Stationery Papers";

        /// <summary>
        /// The full sized thumb image of the stationery paper, used in the <see cref="GalleryItem"/> element.
        /// <para>Is stored in the registry</para>
        /// </summary>
        internal Bitmap thumbImage;
        /// <summary>
        /// The thumb image of the stationery paper, half the size of the image saved in the registry, used in the <see cref="GalleryItem"/> element.
        /// <para>Is not stored in the registry.</para>
        /// </summary>
        internal Bitmap thumbImageSmall;
        /// <summary>
        /// The corresponding registry object
        /// </summary>
        private RegistryKey entry;
        /// <summary>
        /// The corresponding gallery item
        /// </summary>
        private GalleryItem item;
        /// <summary>
        /// The gallery widget
        /// </summary>
        private Gallery gallery;

        /// <summary>
        /// -1 in the int fields means "not yet read from the registry"; the getters fill them from
        /// the registry on first access.
        /// </summary>
        private string filename = "";
        private int id = -1;
        private int sorting = -1;
        private int pageNr = -1;

        #endregion

        #region constructor/destructor

        /// <summary>
        /// Constructor, used by the property editor in <see cref="AlvavexDialog.btnAdd_Click"/> to create a dummy entry.
        /// <para>
        /// It is not stored (registry or gallery), because the page selection dialog can be canceled. 
        /// In this case the dummy is simply released.
        /// </para>
        /// </summary>
        /// <param name="id">a unique id having at least 1 digit</param>
        /// <param name="gallery">the gallery where the entry is to be added</param>
        internal StationeryRegEntry(int id, Gallery gallery)
        {
            this.id = id;
            this.gallery = gallery;
        }

        /// <summary>
        /// Detaches the image from the gallery item before freeing the bitmap, so the item does not
        /// keep a disposed image.
        /// </summary>
        ~StationeryRegEntry()
        {
            if (this.item != null)
                item.Image = null;
            if (this.thumbImage != null)
                this.thumbImage.Dispose();
        }

        /// <summary>
        /// Constructor, called (from within method <see cref="AlvavexDialog.btnAdd_Click"/>) after the scan thread created a valid thumb image.
        /// Registry entry and gallery item are created.
        /// </summary>
        /// <param name="gallery">the gallery where the entry is to be added</param>
        internal StationeryRegEntry(Gallery gallery)
        {
            this.gallery = gallery;
        }

        /// <summary>
        /// Open a registry entry, be it a new one or an existing one.
        /// </summary>
        internal bool Open()
        {
            RegistryKey subKey;

            // Positive ids must already exist; the key is checked read-only first, so an unknown
            // id returns false instead of creating an empty key.
            if (this.id > 0)
            {
                // The requested entry, that is, the registry key across its ID, is identified by an ID.
                // This procedure should not be necessary, because only existing IDs are passed.
                subKey = Registry.CurrentUser.OpenSubKey(BasicKeyname + @"\" + this.id.ToString());
                if (subKey == null)
                    return false;
                else
                {
                    subKey.Close();
                }

                subKey = Registry.CurrentUser.CreateSubKey(BasicKeyname + @"\" + this.id.ToString());
                this.entry = subKey;
                if (this.entry == null)
                    return false;
            }
            // NEE Button "no stationary paper" hat keine Picture
            else if (this.id == 0)
            {
                this.Sorting = 0;
                this.ThumbImage = null;
                return true;
            }
            else
            {
                // A negative id means a new entry; the smallest unused positive number is used.
                int newID = 1;

                // The Registry key is to be created. Find the lowest unused ID.
                // This was assumed to be performed by the method Registry.CurrentUser.CreateSubKey.
                // However, the entries were assigned strange ids like "2". So a procedure has to be 
                // used 'manually'.

                try
                {
                    // If the base key does not exist, subKey is null, the exception is swallowed,
                    // and the new id stays 1.
                    subKey = Registry.CurrentUser.OpenSubKey(StationeryRegEntry.BasicKeyname);

                    String[] names = subKey.GetSubKeyNames();
                    subKey.Close();
                    while (true)
                    {
                        bool isUsed = false;
                        foreach (String s in names)
                        {
                            if (s == newID.ToString())
                            {
                                isUsed = true;
                                break;
                            }
                        }
                        if (!isUsed)
                            break;
                        newID++;
                    }

                }
                catch (Exception)
                {
                }
                this.id = newID;

                this.entry = Registry.CurrentUser.CreateSubKey(BasicKeyname + @"\" + this.id.ToString());
                if (this.entry == null)
                    return false;
            }


            return true;
        }

        #endregion

        #region member properties

        /// <summary>
        /// The name of the stationary paper
        /// </summary>
        internal string Filename
        {
            // A value of "" counts as not cached, so every read of an empty name queries the
            // registry again.
            get
            { // registry stuff moved from Microsoft.Win32.Registry to Microsoft.Win32.RegistryKey
                try
                {
                    if (String.IsNullOrEmpty(this.filename) && this.entry != null)
                    {
                        string fname = (string)this.entry.GetValue("filename");
                        if (!string.IsNullOrEmpty(fname))
                            this.filename = fname;
                    }
                }
                catch (Exception)
                {
                }
                return this.filename;
            }
            set
            {
                try
                {
                    if (this.entry != null)
                        this.entry.SetValue("filename", value);
                    this.filename = value;
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// The sorting index in the <see cref="Gallery"/> widget.
        /// </summary>
        internal int Sorting
        {
            get
            {
                try
                {
                    if (this.sorting == -1 && this.entry != null)
                        this.sorting = (int)this.entry.GetValue("sorting");
                }
                catch (Exception)
                {
                }
                return this.sorting;
            }
            set
            {
                try
                {
                    if (this.entry != null)
                        this.entry.SetValue("sorting", value);
                    this.sorting = value;
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// The page number in multipage TIFFs
        /// </summary>
        internal int PageNr
        {
            get
            {
                try
                {
                    if (this.pageNr == -1 && this.entry != null)
                        this.pageNr = (int)this.entry.GetValue("pagenr");
                }
                catch (Exception)
                {
                    // A missing or non-integer page number falls back to page 1.
                    this.pageNr = 1;
                }
                return this.pageNr;
            }
            set
            {
                try
                {
                    if (this.entry != null)
                        this.entry.SetValue("pagenr", value);
                    this.pageNr = value;
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// The full size thumb image of the stationery paper used in the <see cref="GalleryItem"/> widget.
        /// <para>Is stored in the registry.</para> 
        /// </summary>
        internal Bitmap ThumbImage
        {
            get
            {
                try
                {
                    if (this.thumbImage == null && this.entry != null)
                    {
                        byte[] bytes = (byte[])this.entry.GetValue("image");
                        MemoryStream stream = new MemoryStream(bytes);
                        using (Bitmap loaded = new Bitmap(stream))
                            this.thumbImage = new Bitmap(loaded);
                        stream.Dispose();
                    }
                }
                catch (Exception)
                {
                }
                return this.thumbImage;
            }
            set
            {
                try
                {
                    // Add a frame to the bitmap; the thumb bitmaps of the other entries in the register also have a frame.
                    Bitmap source = new Bitmap(this.gallery.ItemWidth * 3, (this.gallery.ItemHeight + 3) * 3);
                    using (Graphics gr = Graphics.FromImage(source))
                    {
                        Brush backGround = new SolidBrush(this.gallery.BackColor);
                        Pen pen = new Pen(Brushes.Black);
                        gr.FillRectangle(backGround, 0, 0, source.Width - 1, source.Height - 1);
                        if (value == null)
                        {
                            // A null image draws the transparency pattern, as used for the id 0
                            // entry.
                            TextureBrush textureBrush = new TextureBrush(Alvavex.EvteVia.Properties.Resources.TransparencyBackground);
                            gr.FillRectangle(textureBrush, new Rectangle(0, 0, source.Width - 1, source.Height - 1));
                            textureBrush.Dispose();
                        }
                        else
                            gr.DrawImage(value, 0, 0, source.Width - 1, source.Height - 1);
                        gr.DrawRectangle(pen, 0, 0, source.Width - 1, source.Height - 1);
                        backGround.Dispose();
                        pen.Dispose();
                    }
                    this.thumbImage = source;

                    if (this.entry != null)
                    {
                        MemoryStream stream = new MemoryStream();
                        // Stored as PNG bytes; both getters read the bytes back with new Bitmap.
                        this.thumbImage.Save(stream, ImageFormat.Png);
                        this.entry.SetValue("image", stream.ToArray(), RegistryValueKind.Binary);
                        stream.Dispose();
                    }
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// The half-sized thumb image of the stationery paper used in the <see cref="GalleryItem"/> widget.
        /// <para>Is not stored in the registry.</para>
        /// </summary>
        internal Bitmap ThumbImageSmall
        {
            get
            {
                try
                {
                    // Gallery: use half sized bitmaps, because of the huge width of the gallery strip
                    if (this.thumbImageSmall == null && this.thumbImage == null && this.entry != null)
                    {
                        byte[] bytes = (byte[])this.entry.GetValue("image");
                        MemoryStream stream = new MemoryStream(bytes);
                        using (Bitmap loaded = new Bitmap(stream))
                            this.thumbImage = new Bitmap(loaded);
                        stream.Dispose();
                    }
                    // Integer halving; a 120x99 thumb becomes 60x49.
                    this.thumbImageSmall = new Bitmap(this.thumbImage.Width / 2, this.thumbImage.Height / 2);
                    using (Graphics gr = Graphics.FromImage(this.thumbImageSmall))
                    {
                        gr.DrawImage(this.thumbImage, 0, 0, this.thumbImageSmall.Width - 1,
                            this.thumbImageSmall.Height - 1);
                    }
                }
                catch (Exception)
                {
                }
                return this.thumbImageSmall;
            }
        }

        /// <summary>
        /// The id of the registry entry (used as subkey name).
        /// </summary>
        internal string Id
        {
            get { return this.id.ToString(); }
        }

        /// <summary>
        /// The corresponding gallery item widget.
        /// Gallery = Vertical narrow column seperated by lines, <see cref="Gallery"/>.
        /// GalleryItem = The single item within the galery.
        /// </summary>
        internal GalleryItem GalleryItem
        {
            get
            {
                if (this.item != null)
                    return this.item;
                string name = Filename;
                // The id 0 entry is shown under the fixed name "transparent".
                if (this.id == 0)
                    name = "transparent";
                this.item = new GalleryItem(ThumbImageSmall, ThumbImageSmall, name, "");
                this.item.Data = this;
                return this.item;
            }
        }

        #endregion

        #region methods

        /// <summary>
        /// Delete the corresponding registry entry.
        /// </summary>
        internal bool CleanupRegistry()
        {
            bool ret = true;
            RegistryKey parent = Registry.CurrentUser.OpenSubKey(BasicKeyname, true);
            if (parent == null)
                return false;
            try
            {
                // Deletion fails if the key has subkeys or does not exist; either case returns
                // false.
                parent.DeleteSubKey(this.id.ToString());
            }
            catch (Exception)
            {
                ret = false;
            }
            parent.Close();
            return ret;
        }

        #endregion
    }
}
