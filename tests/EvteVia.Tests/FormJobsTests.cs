/*
 * Exercises form fields end to end on data/form.pdf opened in a viewer. Values set through the
 * viewer or through field objects are saved, and the saved PDF is inspected through the JSON
 * output of the external qpdf tool. Other tests export and import field data as XFDF or CSV, add
 * ALVAVEX-format fields to page 1, check the Windows Forms controls that painting puts on the page
 * surface, and move focus with Tab handling. Files are opened with helpers from
 * AnnotationJobsTests and DocumentTests.
 */
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Alvavex.EvteVia;
using Alvavex.EvteVia.AlvavexMetafile.Io.MetaObject;
using Xunit;

namespace EvteVia.Tests
{
    /// <summary>
    /// Form jobs on data/form.pdf (a text field "Name" and a check box "Agree"), opened through
    /// Viewer.Open: the toolbox stand-in reports the fields in the pages' .view records.
    /// </summary>
    public class FormJobsTests
    {
        internal static string Qpdf(string args)
        {
            // Redirecting standard output requires UseShellExecute false. Reading all output
            // before WaitForExit avoids a hang when the child fills the pipe buffer.
            var p = Process.Start(new ProcessStartInfo("qpdf", args) { RedirectStandardOutput = true, UseShellExecute = false });
            string output = p.StandardOutput.ReadToEnd();
            p.WaitForExit();
            return output;
        }

        [Fact]
        public void FieldsFilledInTheViewerAreSavedIntoThePdf()
        {
            Viewer viewer = AnnotationJobsTests.OpenCopy("form.pdf", out Document doc);
            Assert.Equal("Name", viewer.GetFieldName(0));
            // Field 1 is the check box, and its states read "Off,Yes".
            Assert.Equal("Off,Yes", viewer.GetFieldStates(1));

            viewer.SetFieldValue(0, "Miller");
            viewer.SetFieldValue(1, "Yes");
            Assert.True(viewer.Save());
            doc.Close();

            string json = Qpdf("--json --json-key=acroform " + doc.Filename);
            // In the acroform JSON, the text value appears as the string u:Miller and the check
            // box value as the name /Yes, which shows that both values were written into the file.
            Assert.Contains("\"value\": \"u:Miller\"", json);
            Assert.Contains("\"value\": \"/Yes\"", json);
        }

        [Fact]
        public void ATickedCheckBoxIsExportedAndSavedInItsOnState()
        {
            string file = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".pdf");
            // The fixture is taken from the data folder beside the test assembly and copied, so
            // saving changes only the temporary copy.
            File.Copy(Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "data", "form.pdf"), file);
            var form = new System.Windows.Forms.Form();
            Viewer viewer = DocumentTests.Shown(form);
            Document doc = DocumentTests.Open(viewer, file);
            IFormField box = doc.ViewerForm.GetPageFields(1).Find(f => f is FormFieldCheckbox);
            // painted, the box has read its appearance states
            Assert.True(DocumentTests.Pump(() => box.IsInited));
            // Pressing the mouse on the box ticks it from its initial off state, which the XFDF
            // export and the saved /AS value then show.
            box.OnMouseDown(0, 0);

            Assert.True(doc.SaveFormToFile(file + ".xfdf", FormFieldFileType.XFDF));
            Assert.Contains("<value>Yes</value>", File.ReadAllText(file + ".xfdf"));
            Assert.True(viewer.Save());
            doc.Close();
            form.Close();
            // /AS is the widget's appearance state in the PDF, and /Yes means the box is saved
            // ticked.
            Assert.Contains("\"/AS\": \"/Yes\"", Qpdf("--json=2 --json-key=qpdf " + file));
        }

        [Fact]
        public void FormDataExportedAsCsvFillsTheFormOfAnotherCopy()
        {
            Viewer viewer = AnnotationJobsTests.OpenCopy("form.pdf", out Document doc);
            viewer.SetFieldValue(0, "Miller");
            string csv = doc.Filename + ".csv";
            Assert.True(doc.SaveFormToFile(csv, FormFieldFileType.CSV));
            doc.Close();

            Viewer other = AnnotationJobsTests.OpenCopy("form.pdf", out Document copy);
            // The second copy starts with an empty Name, so "Miller" after loading can only have
            // come from the CSV file.
            Assert.Equal("", other.GetFieldValue(0));
            Assert.True(copy.LoadFormFromFile(csv, FormFieldFileType.CSV));
            Assert.Equal("Miller", other.GetFieldValue(0));
            copy.Close();
        }
            [Fact]
        public void AnnotationsSavedIntoTheFormPdfKeepItsFields()
        {
            Viewer viewer = AnnotationJobsTests.OpenCopy("form.pdf", out Document doc);
            // SaveIntoPdf writes annotations into the PDF itself, and the last assert checks that
            // no separate .xfdf file appears.
            viewer.AnnotationSaveType = AnnotationSaveType.SaveIntoPdf;
            var engine = new Alvavex.EvteVia.Annotation.AnnotationEngine(viewer) { PageCanvas = doc.PageCanvasList[0], AnnoTypeId = Alvavex.EvteVia.Annotation.AnnotationType.Rectangle };
            // A press at (300, 300) and a release at (400, 350) draw a rectangle annotation, whose
            // PDF subtype is Square.
            engine.OnMouseDown(new PageCanvasEventArgs(300, 300));
            engine.OnMouseUp(new PageCanvasEventArgs(400, 350));

            Assert.True(viewer.Save());
            doc.Close();

            Assert.Contains("\"/Subtype\": \"/Square\"", Qpdf("--json=2 --json-key=qpdf " + doc.Filename));
            // The AcroForm must still list Agree after the annotation was saved into the same
            // file.
            Assert.Contains("\"fullname\": \"Agree\"", Qpdf("--json --json-key=acroform " + doc.Filename));
            Assert.False(File.Exists(doc.Filename + ".xfdf"));
        }

        [Fact]
        public void HighlightSwitchedOffGivesTheTextFieldItsBackgroundBack()
        {
            AnnotationJobsTests.OpenCopy("form.pdf", out Document doc);
            PageCanvas canvas = doc.PageCanvasList[0];
            using (var g = Graphics.FromImage(new Bitmap(10, 10)))
            {
                // The fields are drawn with highlighting on and then off, and afterwards the text
                // box must show the system window color again.
                canvas.DrawFormFields(new Rectangle(0, 0, 2000, 2000), g, true, 1);
                canvas.DrawFormFields(new Rectangle(0, 0, 2000, 2000), g, false, 1);
            }
            Assert.Equal(SystemColors.Window, canvas.Surface.Controls.OfType<TextBox>().Single().BackColor);
            doc.Close();
        }

        // Adds a field of the ALVAVEX form format to page 1 of the opened form.pdf with the value
        // given, paints the page's fields and returns its number.
        private static int AddChoiceField(Document doc, CmoAlvavexFormfieldType type, string options, int readOnly, string value)
        {
            // The count before creation is the number the new field receives, because numbers
            // follow the order of the logical fields.
            int n = doc.ViewerForm.LogicalFields.Count;
            doc.ViewerForm.CreateField(new CmoAlvavexFormfield { m_Name = "Choice", m_FieldType = type, m_FieldOptions = options, m_Readonly = readOnly,
                m_Left = 1440, m_Top = 4320, m_Right = 4320, m_Bottom = 5760 }, 1);
            doc.ViewerForm.SetFieldValue(n, value);
            using (var g = Graphics.FromImage(new Bitmap(10, 10)))
                doc.PageCanvasList[0].DrawFormFields(new Rectangle(0, 0, 2000, 2000), g, false, 1);
            return n;
        }

        [Fact]
        public void DropDownShowsTheOptionOfItsValueAndStaysLockedWhenReadOnly()
        {
            AnnotationJobsTests.OpenCopy("form.pdf", out Document doc);
            // Among the options "Apple pie" and "Apple", the value "Apple" must show the exact
            // option rather than the first one starting with it, and the read-only flag 1 must
            // disable the combo box.
            AddChoiceField(doc, CmoAlvavexFormfieldType.DropDown, "Apple pie;Apple", 1, "Apple");

            ComboBox combo = doc.PageCanvasList[0].Surface.Controls.OfType<ComboBox>().Single();
            Assert.Equal("Apple", combo.Text);
            Assert.False(combo.Enabled);
            doc.Close();
        }

        [Fact]
        public void ListBoxShowsEveryValueOfItsFieldAndANewValueReplacesThem()
        {
            AnnotationJobsTests.OpenCopy("form.pdf", out Document doc);
            // "Red|Green" selects two options, with '|' separating the values of one list box
            // field.
            int n = AddChoiceField(doc, CmoAlvavexFormfieldType.ListBox, "Red;Blue;Green", 0, "Red|Green");

            IFormField list = doc.ViewerForm.GetPageFields(1).Find(f => f is FormFieldListbox);
            Assert.Equal("Red|Green", list.GetValue());
            // A new value replaces the whole selection rather than adding to it.
            doc.ViewerForm.SetFieldValue(n, "Blue");
            Assert.Equal("Blue", list.GetValue());
            doc.Close();
        }

        [Fact]
        public void SpaceTicksTheCheckBoxReachedWithReturn()
        {
            Viewer viewer = AnnotationJobsTests.OpenCopy("form.pdf", out Document doc);
            doc.ViewerForm.HandleTabKey(true);
            doc.ViewerForm.HandleTabKey(true);   // Name, then Agree

            viewer.DoFieldClick();   // the frame's Space

            // CurrentEditField is the field reached by the second Tab, and the cast requires it to
            // be a button-type field.
            Assert.True(((FormFieldButtonBase)doc.ViewerForm.CurrentEditField).Checked);
            doc.Close();
        }
    }
}
