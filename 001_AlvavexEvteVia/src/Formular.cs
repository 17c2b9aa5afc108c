/*
 * Keeps letter paper profiles, each pairing a background file with a page rule, and stores them as
 * XML in the user's documents folder. It also holds an editable flag that refreshes a viewer, and
 * a set of pad provider names. LetterPaperProfileList.Load rebuilds the list from the file and
 * Save writes it back. Each LetterPaperProfile turns its rule into a prefixed filename string
 * through GetBackgroundFilenameProperty, given a page number.
 */
using Alvavex.AlvavexGlobal;
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.IO;

namespace Alvavex.EvteVia
{
    /// <summary>
    /// Editable state for a form shown by a Viewer; it starts as editable.
    /// </summary>
    public class Formular : IFormular
    {
        private Viewer _viewer;
        private bool _editable = true;

        internal Formular(Viewer viewer)
        {
            _viewer = viewer;
        }

        public bool Editable
        {
            get { return _editable; }
            // Every assignment refreshes the viewer, even when the value does not change.
            set
            {
                _editable = value;
                _viewer.Refresh();
            }
        }
    }

    /// <summary>
    /// Named background profile. At most one of the four rule flags is set by Method, but the bool
    /// properties can set several at once.
    /// </summary>
    public class LetterPaperProfile
    {
        private string name;
        private string backgroundFilename;

        //Background-Methode (deckt sich umstandshalber nicht mit den Optionen von signotec
        private bool allFirstPage;
        private bool firstPageAllNextPage;
        private bool justFirstPage;
        private bool everyPageCorrespondingPage;

        /// <summary>
        /// Method is assigned through its property, so an unknown rule string leaves all four flags
        /// false.
        /// </summary>
        public LetterPaperProfile(string name, string filename, string method)
        {
            this.backgroundFilename = filename;
            this.Method = method;
            this.name = name;
        }

        public string Name
        {
            set { name = value; }
            get { return name; }
        }

        public string Method
        {
            // Exact, case-sensitive comparisons set one flag and clear the others; any other
            // string clears all four.
            set
            {
                this.allFirstPage = value.CompareTo("allFirstPage") == 0 ? true : false;
                this.firstPageAllNextPage = value.CompareTo("firstPageAllNextPage") == 0 ? true : false;
                this.justFirstPage = value.CompareTo("justFirstPage") == 0 ? true : false;
                this.everyPageCorrespondingPage = value.CompareTo("everyPageCorrespondingPage") == 0 ? true : false;
            }
            // Flags are checked in this order, so when several are true the first one wins; with
            // none set the result is an empty string.
            get
            {
                if (this.allFirstPage)
                    return "allFirstPage";
                if (this.firstPageAllNextPage)
                    return "firstPageAllNextPage";
                if (this.justFirstPage)
                    return "justFirstPage";
                if (this.everyPageCorrespondingPage)
                    return "everyPageCorrespondingPage";

                return "";
            }
        }

        public string BackgroundFilename
        {
            set { backgroundFilename = value; }
            get { return backgroundFilename; }
        }

        /// <summary>
        /// True only if the file exists at that path right now; the profile itself never checks
        /// this.
        /// </summary>
        public bool BackgroundFileExists()
        {
            return File.Exists(backgroundFilename);
        }

        /// <summary>
        /// Prefixes the filename with a page selector. firstPageAllNextPage is tested before
        /// allFirstPage here, which is the reverse of the Method getter. With no flag set, the bare
        /// filename is returned.
        /// </summary>
        public string GetBackgroundFilenameProperty(int pageNum)
        {
            string ret = this.backgroundFilename;
            if (firstPageAllNextPage)
            {
                ret = "{First;All};" + this.backgroundFilename;
            }
            else if (allFirstPage)
            {
                ret = "{All};" + this.backgroundFilename;
            }
            else if (justFirstPage)
            {
                ret = "{First};" + this.backgroundFilename;
            }
            else if (everyPageCorrespondingPage)
            {
                // Lists every page up to pageNum, e.g. pageNum 3 gives "{1;2;3};" plus the
                // filename. pageNum 1 or less skips the loop, so 0 gives "{0};".
                string strPageNumbers = "{";
                for (int i = 1; i < pageNum; ++i)
                    strPageNumbers = strPageNumbers + i.ToString() + ";";
                strPageNumbers = strPageNumbers + pageNum.ToString() + "};";

                ret = strPageNumbers + this.backgroundFilename;
            }
            return ret;
        }

        public bool AllFirstPage
        {
            set { this.allFirstPage = value; }
            get { return this.allFirstPage; }
        }

        public bool FirstPageAllNextPage
        {
            set { this.firstPageAllNextPage = value; }
            get { return this.firstPageAllNextPage; }
        }

        public bool JustFirstPage
        {
            set { this.justFirstPage = value; }
            get { return this.justFirstPage; }
        }

        public bool EveryPageCorrespondingPage
        {
            set { this.everyPageCorrespondingPage = value; }
            get { return this.everyPageCorrespondingPage; }
        }

        public override string ToString()
        {
            return this.Name;
        }
    }

    /// <summary>
    /// Profile list backed by a single XML file named LetterPaper, with no extension, in the user's
    /// Personal folder.
    /// </summary>
    public class LetterPaperProfileList : List<LetterPaperProfile>
    {
        private string path;
        private System.Xml.XmlDocument doc = new System.Xml.XmlDocument();

        public LetterPaperProfileList()
        {
            this.path = Environment.GetFolderPath(Environment.SpecialFolder.Personal)
                + "\\LetterPaper";
        }

        /// <summary>
        /// Replaces the contents with one profile per LetterPaper element and returns how many
        /// there were. Any exception, such as a missing file or attribute, returns 0, and the
        /// profiles added before the failure stay in the list.
        /// </summary>
        public int Load()
        {
            try
            {
                this.Clear();

                System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
                // With no resolver, loading does not fetch external resources such as DTDs.
                doc.XmlResolver = null;

                doc.Load(this.path);
                System.Xml.XmlNodeList Knoten = doc.GetElementsByTagName("LetterPaper");
                for (int i = 0; i < Knoten.Count; ++i)
                {
                    // Indexing a missing attribute yields null, so the .Value access throws and
                    // control reaches the catch.
                    this.Add(new LetterPaperProfile(Knoten[i].Attributes["Name"].Value,
                        Knoten[i].Attributes["BackgroundFilename"].Value,
                        Knoten[i].Attributes["Method"].Value));
                }
                return Knoten.Count;
            }
            catch
            {
            }
            return 0;
        }

        /// <summary>
        /// Overwrites the file: it first writes an empty root, then reloads it and appends one
        /// LetterPaper element per profile.
        /// </summary>
        public void Save()
        {
            System.Xml.XmlTextWriter xWriter = new System.Xml.XmlTextWriter(this.path, Encoding.UTF8);
            xWriter.Formatting = System.Xml.Formatting.Indented;
            xWriter.WriteProcessingInstruction("xml", "version='1.0' encoding='UTF-8'");
            xWriter.WriteStartElement("LetterPaperList");

            // Closing the writer ends the still-open LetterPaperList element, leaving a file with
            // an empty root that doc.Load can parse.
            xWriter.Close();

            System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
            doc.Load(this.path);

            System.Xml.XmlNode wurzel = doc.DocumentElement;
            foreach (LetterPaperProfile item in this)
            {
                System.Xml.XmlElement neuelement = doc.CreateElement("LetterPaper");
                neuelement.SetAttribute("Name", item.Name);
                neuelement.SetAttribute("BackgroundFilename", item.BackgroundFilename);
                neuelement.SetAttribute("Method", item.Method);
                wurzel.AppendChild(neuelement);
            }
            doc.Save(this.path);
        }
    }

    /// <summary>
    /// Provider name string constants; instances carry no state.
    /// </summary>
    public class PadProviders
    {
        public const string Kein = "Kein";
        public const string Signotec = "signotec";
        public const string Stepover = "StepOver";
        public const string SigmaOmega = "signotec-signpad";
        public const string Softpro = "softpro";

        public PadProviders()
        {
        }
    }
}
