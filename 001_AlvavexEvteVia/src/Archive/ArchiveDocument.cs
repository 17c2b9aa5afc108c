/*
 * Holds one archive document in memory (raw bytes, MIME type, status, annotation layers and file
 * naming data) behind the IArchiveDocument interface. Most values sit in protected fields exposed
 * through read-only properties, so only derived classes can set filename, filePath,
 * originalFilename, pageCount or loaded. Data, MimeType, Status and AnnotationLayers have public
 * setters. Load only resets a few fields and Save does nothing, and both report failure by
 * returning false.
 */
using System.Collections.Generic;
using Alvavex.EvteVia.AlvavexMetafile.Io.Metafile;
using Alvavex.EvteVia.Annotation;
using Alvavex.EvteVia.AlvavexMetafile.Io.MetaObject;


namespace Alvavex.EvteVia.Archive
{
    public class ArchiveDocument : IArchiveDocument
    {
        /// <summary>
        /// Raw document bytes; null until Data is set and put back to null by Load.
        /// </summary>
        protected byte[] data;
        protected MimeType mimeType;
        /// <summary>
        /// Nothing in this class sets this, so Loaded stays false unless a derived class changes
        /// it.
        /// </summary>
        protected bool loaded;
        protected int pageCount;
        protected ArchiveStatus status;
        /// <summary>
        /// Starts as an empty list, but the AnnotationLayers setter accepts any value, including
        /// null.
        /// </summary>
        protected List<AnnotationLayer> layers = new List<AnnotationLayer>();
        protected string filename = "";
        protected string filePath = "";
        protected string originalFilename = "";
        protected string name = "";

        #region Deklaration


        public ArchiveDocument(){

        }


        /// <summary>
        /// returns the document property value
        /// </summary>
        /// <param name="key">the name of the property</param>
        /// <returns>the value of the property</returns>
        public System.Collections.Generic.List<string> GetPropertyValues(string key) { return null; }

        /// <summary>
        /// returns the document property keys
        /// </summary>
        /// <returns>a list of property strings</returns>
        public System.Collections.Generic.List<string> GetPropertyKeys() { return null; }


        /// <summary>
        /// Resets the document to default values; loading is not supported here
        /// </summary>
        /// <returns>always false</returns>
        public bool Load()
        {
            // Only filename, name, data and MIME type are reset; filePath, originalFilename,
            // pageCount, status, layers and loaded keep their previous values.
            this.filename = "";
            this.name = "Test Document";
            this.data = null;
            // Assigned through the property, which writes the same mimeType field as the getter
            // reads.
            this.MimeType = MimeType.UNKNOWN;
            return false;
        }


        /// <summary>
        /// Saving is not supported here
        /// </summary>
        /// <returns>always false</returns>
        public bool Save()
        {
            // Performs no work and never persists Data.
            return false;
        }


        #endregion

        #region Eigenschaften

        /// <summary>
        /// gets layers
        /// </summary>
        public List<AnnotationLayer> AnnotationLayers { get { return this.layers; } set { layers = value; } }


        /// <summary>
        /// Filename with extension eg. "abs.gif"
        /// </summary>
        public string Filename
        {
            get { return this.filename; }
        }

        /// <summary>
        /// gets mimetype
        /// </summary>
        public MimeType MimeType
        {
            get { return this.mimeType; }
            set { mimeType = value; }
        }

        /// <summary>
        /// checks if the archiveobject already loaded (usefull after connection pooling)
        /// </summary>
        public bool Loaded
        {
            get { return this.loaded; }
        }

        /// <summary>
        /// gets filename without extension "abs"
        /// </summary>
        public string Name
        {
            get { return this.name; }
        }

        /// <summary>
        /// gets original file name
        /// </summary>
        public string OriginalFilename
        {
            get { return this.originalFilename; }
        }

        /// <summary>
        /// gets pagecount
        /// </summary>
        public int PageCount
        {
            get { return this.pageCount; }
        }

        /// <summary>
        /// gets file path
        /// </summary>
        public string FilePath
        {
            get { return this.filePath; }
        }

        /// <summary>
        /// gets data
        /// </summary>
        public byte[] Data
        {
            get { return this.data; }
            set { this.data = value; }
        }


        /// <summary>
        /// gets document status
        /// </summary>
        public ArchiveStatus Status
        {
            get { return status; }
            set { status = value; }
        }
        #endregion
    }
}
