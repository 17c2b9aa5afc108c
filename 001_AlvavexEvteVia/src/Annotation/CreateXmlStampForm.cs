/*
 * Builds a stamp definition from user input (display name, up to two text lines, font name, size
 * and colour, and an optional PNG image) and saves it as XML in a file with a .stamp extension, or
 * fills the fields from an existing stamp file. On save, the handler first asks for a target path,
 * then validates the inputs. CreateXml then turns the current control values into a UTF-8 string,
 * which is written to disk. The chosen font colour is kept in the BackColor of a read-only text
 * box: the colour button and the load button set it, and CreateXml reads it. Image bytes are
 * embedded as Base64 text inside the stamp_image element.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using System.IO;
using Alvavex.EvteVia.Archive;

namespace Alvavex.EvteVia.Annotation
{
    public class CreateXmlStampForm : Form
    {
        /// <summary>
        /// Owns the ErrorProvider created in InitializeComponent, so disposing it in Dispose
        /// releases that provider too.
        /// </summary>
        private IContainer components;
        private Label m_LblText1;
        private Label m_LblFilename;
        private Button m_BtnFileSelect;
        private Button m_BtnSave;
        private Button m_BtnCancel;
        private Label m_LblDisplay;
        private Button m_BtnLoad;
        private ErrorProvider m_ErrorProvider;
        private Label m_LblFontName;
        private Label m_LblFontSize;
        private Button m_BtnFontColor;
        private Label m_LblFontColor;
        private Label m_LblText2;
        private Elegant.Ui.FormFrameSkinner formFrameSkinner1;
        private TextBox m_TxtDisplay;
        private TextBox m_TxtText1;
        private TextBox m_TxtText2;
        /// <summary>
        /// Editable combo box; its Text, whether typed or picked from the resource items, is what
        /// gets written as the font name.
        /// </summary>
        private ComboBox m_TxtFontName;
        /// <summary>
        /// Text may carry a "pt" suffix, which CreateXml strips before writing the size.
        /// </summary>
        private ComboBox m_TxtFontSize;
        /// <summary>
        /// Read-only box whose BackColor, not its Text, holds the stamp font colour.
        /// </summary>
        private TextBox m_TxtFontColor;
        /// <summary>
        /// Read-only, so a path only arrives through the PNG picker or by loading a stamp.
        /// </summary>
        private TextBox m_TxtFilename;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Texts, positions and sizes come from the form's resources via ApplyResources. The code
        /// here wires the click handlers of four buttons. The cancel button's DialogResult closes
        /// the form when it is shown modally.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(CreateXmlStampForm));
            this.m_LblText1 = new Label();
            this.m_LblFilename = new Label();
            this.m_BtnFileSelect = new Button();
            this.m_BtnSave = new Button();
            this.m_BtnCancel = new Button();
            this.m_LblDisplay = new Label();
            this.m_BtnLoad = new Button();
            this.m_ErrorProvider = new ErrorProvider(this.components);
            this.m_LblFontName = new Label();
            this.m_LblFontSize = new Label();
            this.m_BtnFontColor = new Button();
            this.m_LblFontColor = new Label();
            this.m_LblText2 = new Label();
            this.formFrameSkinner1 = new Elegant.Ui.FormFrameSkinner();
            this.m_TxtDisplay = new TextBox();
            this.m_TxtText1 = new TextBox();
            this.m_TxtText2 = new TextBox();
            this.m_TxtFontName = new ComboBox();
            this.m_TxtFontSize = new ComboBox();
            this.m_TxtFontColor = new TextBox();
            this.m_TxtFilename = new TextBox();
            ((ISupportInitialize)(this.m_ErrorProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // m_LblText1
            // 
            resources.ApplyResources(this.m_LblText1, "m_LblText1");
            this.m_LblText1.Name = "m_LblText1";
            // 
            // m_LblFilename
            // 
            resources.ApplyResources(this.m_LblFilename, "m_LblFilename");
            this.m_LblFilename.Name = "m_LblFilename";
            // 
            // m_BtnFileSelect
            // 
            resources.ApplyResources(this.m_BtnFileSelect, "m_BtnFileSelect");
            this.m_BtnFileSelect.Name = "m_BtnFileSelect";
            this.m_BtnFileSelect.UseVisualStyleBackColor = true;
            this.m_BtnFileSelect.Click += new EventHandler(this.m_BtnFileSelect_Click);
            // 
            // m_BtnSave
            // 
            resources.ApplyResources(this.m_BtnSave, "m_BtnSave");
            this.m_BtnSave.Name = "m_BtnSave";
            this.m_BtnSave.UseVisualStyleBackColor = true;
            this.m_BtnSave.Click += new EventHandler(this.m_BtnSave_Click);
            // 
            // m_BtnCancel
            // 
            this.m_BtnCancel.DialogResult = DialogResult.Cancel;
            resources.ApplyResources(this.m_BtnCancel, "m_BtnCancel");
            this.m_BtnCancel.Name = "m_BtnCancel";
            this.m_BtnCancel.UseVisualStyleBackColor = true;
            // 
            // m_LblDisplay
            // 
            resources.ApplyResources(this.m_LblDisplay, "m_LblDisplay");
            this.m_LblDisplay.ForeColor = SystemColors.ControlText;
            this.m_LblDisplay.Name = "m_LblDisplay";
            // 
            // m_BtnLoad
            // 
            resources.ApplyResources(this.m_BtnLoad, "m_BtnLoad");
            this.m_BtnLoad.Name = "m_BtnLoad";
            this.m_BtnLoad.UseVisualStyleBackColor = true;
            this.m_BtnLoad.Click += new EventHandler(this.m_BtnLoad_Click);
            // 
            // m_ErrorProvider
            // 
            this.m_ErrorProvider.ContainerControl = this;
            // 
            // m_LblFontName
            // 
            resources.ApplyResources(this.m_LblFontName, "m_LblFontName");
            this.m_LblFontName.ForeColor = SystemColors.ControlText;
            this.m_LblFontName.Name = "m_LblFontName";
            // 
            // m_LblFontSize
            // 
            resources.ApplyResources(this.m_LblFontSize, "m_LblFontSize");
            this.m_LblFontSize.Name = "m_LblFontSize";
            // 
            // m_BtnFontColor
            // 
            resources.ApplyResources(this.m_BtnFontColor, "m_BtnFontColor");
            this.m_BtnFontColor.Name = "m_BtnFontColor";
            this.m_BtnFontColor.UseVisualStyleBackColor = true;
            this.m_BtnFontColor.Click += new EventHandler(this.m_BtnFontColor_Click);
            // 
            // m_LblFontColor
            // 
            resources.ApplyResources(this.m_LblFontColor, "m_LblFontColor");
            this.m_LblFontColor.Name = "m_LblFontColor";
            this.m_LblFontColor.UseMnemonic = false;
            // 
            // m_LblText2
            // 
            resources.ApplyResources(this.m_LblText2, "m_LblText2");
            this.m_LblText2.Name = "m_LblText2";
            // 
            // formFrameSkinner1
            // 
            this.formFrameSkinner1.Form = this;
            // 
            // m_TxtDisplay
            // 
            resources.ApplyResources(this.m_TxtDisplay, "m_TxtDisplay");
            this.m_TxtDisplay.Name = "m_TxtDisplay";
            // 
            // m_TxtText1
            // 
            resources.ApplyResources(this.m_TxtText1, "m_TxtText1");
            this.m_TxtText1.Name = "m_TxtText1";
            // 
            // m_TxtText2
            // 
            resources.ApplyResources(this.m_TxtText2, "m_TxtText2");
            this.m_TxtText2.Name = "m_TxtText2";
            // 
            // m_TxtFontName
            // 
            this.m_TxtFontName.FormattingEnabled = true;
            this.m_TxtFontName.Items.AddRange(new object[] {
            resources.GetString("m_TxtFontName.Items"),
            resources.GetString("m_TxtFontName.Items1"),
            resources.GetString("m_TxtFontName.Items2")});
            resources.ApplyResources(this.m_TxtFontName, "m_TxtFontName");
            this.m_TxtFontName.Name = "m_TxtFontName";
            // 
            // m_TxtFontSize
            // 
            this.m_TxtFontSize.FormattingEnabled = true;
            this.m_TxtFontSize.Items.AddRange(new object[] {
            resources.GetString("m_TxtFontSize.Items"),
            resources.GetString("m_TxtFontSize.Items1"),
            resources.GetString("m_TxtFontSize.Items2"),
            resources.GetString("m_TxtFontSize.Items3"),
            resources.GetString("m_TxtFontSize.Items4"),
            resources.GetString("m_TxtFontSize.Items5"),
            resources.GetString("m_TxtFontSize.Items6")});
            resources.ApplyResources(this.m_TxtFontSize, "m_TxtFontSize");
            this.m_TxtFontSize.Name = "m_TxtFontSize";
            // 
            // m_TxtFontColor
            // 
            resources.ApplyResources(this.m_TxtFontColor, "m_TxtFontColor");
            this.m_TxtFontColor.Name = "m_TxtFontColor";
            this.m_TxtFontColor.ReadOnly = true;
            // 
            // m_TxtFilename
            // 
            resources.ApplyResources(this.m_TxtFilename, "m_TxtFilename");
            this.m_TxtFilename.Name = "m_TxtFilename";
            this.m_TxtFilename.ReadOnly = true;
            // 
            // CreateXmlStampForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.m_TxtFilename);
            this.Controls.Add(this.m_TxtFontColor);
            this.Controls.Add(this.m_TxtFontSize);
            this.Controls.Add(this.m_TxtFontName);
            this.Controls.Add(this.m_TxtText2);
            this.Controls.Add(this.m_TxtText1);
            this.Controls.Add(this.m_TxtDisplay);
            this.Controls.Add(this.m_LblText2);
            this.Controls.Add(this.m_BtnFontColor);
            this.Controls.Add(this.m_LblFontColor);
            this.Controls.Add(this.m_LblFontSize);
            this.Controls.Add(this.m_LblFontName);
            this.Controls.Add(this.m_BtnLoad);
            this.Controls.Add(this.m_LblDisplay);
            this.Controls.Add(this.m_BtnCancel);
            this.Controls.Add(this.m_BtnSave);
            this.Controls.Add(this.m_BtnFileSelect);
            this.Controls.Add(this.m_LblFilename);
            this.Controls.Add(this.m_LblText1);
            this.Cursor = Cursors.Default;
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CreateXmlStampForm";
            this.ShowInTaskbar = false;
            ((ISupportInitialize)(this.m_ErrorProvider)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Last colour picked, as the ARGB integer in decimal text; only the colour button sets it.
        /// </summary>
        string m_FontColor = "";

        public CreateXmlStampForm()
        {
            InitializeComponent();
        }


        /// <summary>
        /// The save dialog runs before any validation, so cancelling it returns at once. All
        /// validation failures are collected into one message box.
        /// </summary>
        private void m_BtnSave_Click(object sender, EventArgs e)
        {
            SaveFileDialog saveFileDialog = new SaveFileDialog();
            saveFileDialog.Filter = Properties.Resources.StampFiles + String.Format(" (*.{0}) |*.{0}", "stamp");
            saveFileDialog.InitialDirectory = "";
            saveFileDialog.Title = "SAVESTAMP";
            string xmlname = "";
            if (saveFileDialog.ShowDialog() == DialogResult.OK) { xmlname = saveFileDialog.FileName; }
            else { return; }

            bool valid = true;
            string wrong = "";
            if (this.m_TxtDisplay.Text.Length == 0)
            {
                valid = false;
                wrong += Properties.Resources.DisplayTextIsEmpty + "\n";
            }
            // A stamp needs an image path or a first text line; text in the second line alone does
            // not satisfy this.
            if (this.m_TxtFilename.Text.Length == 0 && this.m_TxtText1.Text.Length == 0)
            {
                valid = false;
                wrong += Properties.Resources.StampImageAndTextIsEmpty + "\n";
            }
            if (xmlname.Length == 0)
            {
                valid = false;
                wrong += Properties.Resources.XmlStampFileIsEmpty + "\n";
            }

            if (!valid)
            {
                MessageBox.Show(wrong, Properties.Resources.Error); 
                return;
            }

            // The image must exist and end in .png, compared case-insensitively. Any exception
            // from FileInfo, such as an illegal path, counts as invalid.
            if (this.m_TxtFilename.Text.Length > 0)
            {
                valid = false;
                try
                {
                    FileInfo fileInfo = new FileInfo(this.m_TxtFilename.Text);
                    valid = fileInfo.Exists && fileInfo.Extension.ToLower() == ".png";
                }
                catch { }

                if (!valid)
                {
                    MessageBox.Show(Properties.Resources.FilenotExistOrNotPng, Properties.Resources.Error);
                    return;
                }
            }


            // CreateXml yields an empty string if any step fails, including reading the image.
            string xml = CreateXml();

            // Forces a .stamp extension. "b.txt" becomes "b.txt.stamp", "x.STAMP" is kept as is,
            // and names shorter than six characters simply get it appended.
            string defaultExt = ".stamp";
            if (xmlname.Length < defaultExt.Length)
            {
                xmlname += defaultExt;
            }
            else
            {
                int nIndex = xmlname.LastIndexOf(".");
                if (nIndex < 0)
                {
                    xmlname += defaultExt;
                }
                else
                {
                    string sExt = xmlname.Substring(nIndex);
                    if (sExt.ToLower() != defaultExt) { xmlname += defaultExt; }
                }
            }
            
            if (xml.Length > 0)
            {
                // FileMode.Create overwrites an existing file of the same name.
                using (FileStream fileStream = new FileStream(xmlname, FileMode.Create, FileAccess.Write))
                {
                    using (StreamWriter sw = new StreamWriter(fileStream))
                    {
                        sw.Write(xml);
                        sw.Close();
                    }
                    fileStream.Close();
                }
            }

            MessageBox.Show(string.Format(Properties.Resources.AnnoStampXmlCreated, xmlname));

            // Setting DialogResult closes a modally shown form and returns OK to its caller.
            DialogResult = DialogResult.OK;
            return;
        }

        /// <summary>
        /// Writes annotation_stamp(display_name) containing stamp_text(text), stamp_font(name,
        /// size, color) and stamp_image(format, file) with Base64 content, and returns the result
        /// as a string.
        /// </summary>
        string CreateXml()
        {
            string xml = "";
            try
            {
                using (MemoryStream memoryStream = new MemoryStream())
                {
                    using (XmlTextWriter xmlTextWriter = new XmlTextWriter(memoryStream, Encoding.UTF8))
                    {
                        xmlTextWriter.WriteStartDocument();
                        xmlTextWriter.WriteStartElement("annotation_stamp");
                        xmlTextWriter.WriteAttributeString("display_name", m_TxtDisplay.Text);
                        xmlTextWriter.WriteStartElement("stamp_text");
                        // The two lines are joined with '\n', so the saved text contains a newline
                        // even when the second line is empty. Loading splits on that same
                        // character.
                        xmlTextWriter.WriteAttributeString("text", m_TxtText1.Text + '\n' + m_TxtText2.Text);
                        xmlTextWriter.WriteEndElement();
                        xmlTextWriter.WriteStartElement("stamp_font");
                        xmlTextWriter.WriteAttributeString("name", m_TxtFontName.Text);
                        // "12pt" gives index 2, so "12" is written. "12" gives -1 and is written
                        // unchanged. A leading "pt" at index 0 is not stripped.
                        int size = m_TxtFontSize.Text.IndexOf("pt");
                        xmlTextWriter.WriteAttributeString("size", size > 0 ? m_TxtFontSize.Text.Remove(size) : m_TxtFontSize.Text);
                        // Signed ARGB integer as decimal text; opaque red, for example, becomes
                        // -65536.
                        xmlTextWriter.WriteAttributeString("color", m_TxtFontColor.BackColor.ToArgb().ToString());
                        xmlTextWriter.WriteEndElement();
                        xmlTextWriter.WriteStartElement("stamp_image");
                        xmlTextWriter.WriteAttributeString("format", "png");
                        xmlTextWriter.WriteAttributeString("file", m_TxtFilename.Text);
                        if (m_TxtFilename.Text.Length > 0)
                        {
                            Byte[] bytes = null;
                            // The whole image file is read into one buffer sized from the stream
                            // length, cast to int.
                            using (FileStream fileStream = new FileStream(m_TxtFilename.Text, FileMode.Open, FileAccess.Read))
                            {
                                using (BinaryReader binaryReader = new BinaryReader(fileStream))
                                {
                                    bytes = new Byte[fileStream.Length];
                                    binaryReader.Read(bytes, 0, (int)fileStream.Length);
                                    binaryReader.Close();
                                }
                                fileStream.Close();
                            }

                            xmlTextWriter.WriteValue(System.Convert.ToBase64String(bytes));
                        }

                        xmlTextWriter.WriteEndElement();
                        xmlTextWriter.WriteEndElement();

                        xmlTextWriter.Flush();
                        xmlTextWriter.Close();
                    }

                    Byte[] byteArray = memoryStream.ToArray();

                    // The UTF-8 bytes written to the memory stream are decoded back into a string
                    // for the caller.
                    xml = UTF8Encoding.UTF8.GetString(byteArray, 0, byteArray.Length);

                    memoryStream.Close();
                }
            }
            catch (Exception)
            {
                return "";
            }
            
            return xml;
        }

        /// <summary>
        /// Only a path chosen with OK replaces the current image path; cancelling keeps the old
        /// one.
        /// </summary>
        private void m_BtnFileSelect_Click(object sender, EventArgs e)
        {
            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.Filter = Properties.Resources.PngFiles + " (*.png) |*.png";
            openFileDialog.InitialDirectory = "";
            openFileDialog.Title = Properties.Resources.SelectAPngFile;
            if (openFileDialog.ShowDialog() == DialogResult.OK)
            { m_TxtFilename.Text = openFileDialog.FileName; }
            openFileDialog.Dispose();
        }

        /// <summary>
        /// Copies a loaded stamp into the controls. The size is shown as a plain number without
        /// "pt", and the colour goes into the colour box's BackColor.
        /// </summary>
        private void m_BtnLoad_Click(object sender, EventArgs e)
        {
            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.Filter = Properties.Resources.StampFiles + String.Format(" (*.{0}) |*.{0}", "stamp");
            openFileDialog.InitialDirectory = "";
            openFileDialog.Title = Properties.Resources.SelectStamp;
            if (openFileDialog.ShowDialog() == DialogResult.OK)
            {
                IStampData stampData = Viewer.LoadStampDataFromFile(openFileDialog.FileName);
                if (stampData != null)
                {
                    this.m_TxtDisplay.Text = stampData.Name;
                    this.m_TxtFontName.Text = stampData.Font.Name;
                    this.m_TxtFontSize.Text = stampData.Font.Size.ToString();
                    // If setting the colour throws, the error is logged and the remaining fields
                    // are still filled.
                    try { this.m_TxtFontColor.BackColor = stampData.FontColor; }
                    catch (Exception ex) { Logger.GetGUILogger().Error("AnnotationEngine.m_BtnLoad_Click", ex); }
                    this.m_TxtFilename.Text = stampData.ImagePath;
                    // The first line goes to the first text box and the second line to the second;
                    // any further lines are not shown.
                    string[] textLines = stampData.Text.Split(new char[] { '\n' });
                    this.m_TxtText1.Text = textLines.Length > 0 ? textLines[0] : stampData.Text;
                    this.m_TxtText2.Text = textLines.Length > 1 ? textLines[1] : "";
                }
            }
            openFileDialog.Dispose();
        }

        /// <summary>
        /// Cancelling the colour dialog leaves both the stored string and the box colour unchanged.
        /// </summary>
        private void m_BtnFontColor_Click(object sender, EventArgs e)
        {
            ColorDialog colorDialog = new ColorDialog();
            if (colorDialog.ShowDialog() == DialogResult.OK)
            {
                m_FontColor = colorDialog.Color.ToArgb().ToString();
                m_TxtFontColor.BackColor = colorDialog.Color;
            }
            colorDialog.Dispose();

        }
    }
}
