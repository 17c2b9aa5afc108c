/*
 * Builds ViewerForm instances directly from metafile form records and checks how logical fields,
 * their on-page widgets and their values fit together. NewForm declares the logical fields first
 * and then creates physical fields, which attach to a logical field by name and to the page given.
 * Tests read and write values by field number, which follows declaration order: 0 is Agree and 1
 * is Name. Values travel out and back through FormData, once via XFDF and once in the CSV layout
 * of one column per field.
 */
using System.IO;
using System.Linq;
using Alvavex.EvteVia;
using Alvavex.EvteVia.AlvavexMetafile.Io.MetaObject;
using Xunit;

namespace EvteVia.Tests
{
    public class FormFieldTests
    {
        // A form as Document.HandleMetaObjectFromCommentRecord builds it: a check box "Agree" with a
        // widget on pages 1 and 2, a text field "Name" and a push button, positions in twips.
        private static ViewerForm NewForm()
        {
            // Fixing the DPI makes the twip-to-pixel conversion predictable: at 96 dpi, 1440 twips
            // are one inch and therefore 96 pixels.
            Global.X_DPI = 96;
            Global.Y_DPI = 96;
            var form = new ViewerForm(new Document(null));
            // The two "State" entries give the states Off and Yes, which GetFieldStates later
            // reports as "Off,Yes".
            form.DeclareField(new CmoLogicalFormField { m_Name = "Agree", Type = LogicalFormfieldType.Check,
                m_OptionNames = new[] { "State", "State", "Value" }, m_OptionValues = new[] { "Off", "Yes", "Off" } });
            form.DeclareField(new CmoLogicalFormField { m_Name = "Name", Type = LogicalFormfieldType.Text });
            form.DeclareField(new CmoLogicalFormField { m_Name = "Send", Type = LogicalFormfieldType.Push });
            // The two Agree records land on pages 1 and 2 and give the one logical field its two
            // widgets and its Pages string "1,2".
            form.CreateField(new CmoPhysicalFormField { m_Name = "Agree", m_X1 = 1440, m_Y1 = 1440, m_X2 = 1680, m_Y2 = 1680 }, 1);
            form.CreateField(new CmoPhysicalFormField { m_Name = "Agree", m_X1 = 1440, m_Y1 = 2880, m_X2 = 1680, m_Y2 = 3120 }, 2);
            form.CreateField(new CmoPhysicalFormField { m_Name = "Name", m_X1 = 2880, m_Y1 = 1440, m_X2 = 5760, m_Y2 = 1680 }, 1);
            form.CreateField(new CmoPhysicalFormField { m_Name = "Send", m_X1 = 0, m_Y1 = 0, m_X2 = 720, m_Y2 = 240, Hidden = true }, 1);
            return form;
        }

        [Fact]
        public void PhysicalFieldRecordsBecomeFieldsOfTheirLogicalFieldOnTheirPages()
        {
            var form = NewForm();

            LogicalFormField agree = form.LogicalFields[0];
            Assert.Equal("1,2", agree.Pages);
            Assert.Equal(2, agree.PhysicalFormFields.Count());
            IFormField box = form.HitTest(100, 100, 1);
            Assert.IsType<FormFieldCheckbox>(box);
            Assert.Same(agree, box.LogicalFormField);
            // Trace: x1 1440 twips is 96 px, and the width 1680 - 1440 = 240 twips is 16 px, so
            // the widget is (96, 96, 16, 16) and the point (100, 100) falls inside it on page 1.
            Assert.Equal(new System.Drawing.Rectangle(96, 96, 16, 16), box.Pos);
            // The page-2 widget starts at y 2880 twips, which is 192 px, so the same point misses
            // it.
            Assert.Null(form.HitTest(100, 100, 2));
            // the hidden push button gets no widget
            Assert.Equal(2, form.GetPageFields(1).Count);
        }

        [Fact]
        public void TextRecordsReadAgainAfterReInitAreTheSameFields()
        {
            var form = new ViewerForm(new Document(null));
            // A CmoFormText record has no name, so one is generated. The same record read again
            // after ReInitLogicalFormfields must map to FormText1 rather than adding a second
            // field.
            form.CreateField(new CmoFormText { m_Text = "Note" }, 1);
            form.ReInitLogicalFormfields();
            form.CreateField(new CmoFormText { m_Text = "Note" }, 1);

            Assert.Equal("FormText1", Assert.Single(form.LogicalFields).Name);
        }

        [Fact]
        public void ValuesAreSetAndReadByFieldNumber()
        {
            var form = NewForm();
            string changed = null;
            form.FormChanged += (s, e) => changed = e.Name;

            form.SetFieldValue(1, "Miller");
            // The handler keeps only the last name it receives, so the assert at the end sees
            // Agree from this call.
            form.SetFieldValue(0, "Yes");

            Assert.Equal("Agree", form.GetFieldName(0));
            Assert.Equal(LogicalFormfieldType.Check, form.GetFieldType(0));
            Assert.Equal("Off,Yes", form.GetFieldStates(0));
            Assert.Equal("Yes", form.GetFieldValue(0));
            Assert.Equal("Miller", form.GetFieldValue(1));
            Assert.Equal("Agree", changed);
        }

        [Fact]
        public void ButtonReadsAnyValueButOffAsChecked()
        {
            var form = NewForm();
            // GetValue returns the on or off string passed in, and before any value is set the box
            // reads as off.
            Assert.Equal("Off", form.LogicalFields[0].GetValue(false, "Yes", "Off"));

            // "1" is neither "Off" nor one of the declared option values, yet it still counts as
            // checked.
            form.SetFieldValue(0, "1");

            Assert.Equal("Yes", form.LogicalFields[0].GetValue(false, "Yes", "Off"));
        }

        [Fact]
        public void SignedFormRefusesNewValues()
        {
            var form = NewForm();
            form.IsWriteDisabled = true;

            form.SetFieldValue(1, "Miller");

            // With writing disabled, the new value is dropped and the text field keeps its empty
            // value.
            Assert.Equal("", form.GetFieldValue(1));
        }

        [Fact]
        public void FormDataRoundTripsThroughXfdf()
        {
            var form = NewForm();
            form.SetFieldValue(0, "Yes");
            // Non-ASCII letters and an ampersand check that the XFDF escaping and decoding survive
            // the round trip.
            form.SetFieldValue(1, "Müller & Söhne");
            string file = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".xfdf");

            FormData[] data = form.FormData;
            // The hidden push button has no entry in the exported data.
            Assert.DoesNotContain(data, d => d.Name == "Send");
            Assert.True(new XFDF().Save(file, data, "form.pdf"));
            var back = NewForm();
            back.FormData = new XFDF().LoadFormData(file);

            Assert.Equal("Yes", back.GetFieldValue(0));
            Assert.Equal("Müller & Söhne", back.GetFieldValue(1));
            File.Delete(file);
        }

        [Fact]
        public void FormDataRoundTripsThroughCsv()
        {
            var form = NewForm();
            form.SetFieldValue(0, "Yes");
            form.SetFieldValue(1, "Miller; John");
            string file = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".csv");

            // the CSV layout of Document.SaveFormToFile/LoadFormFromFile: one column per field, row 0
            using (var csv = new CsvFile(file, "", ""))
            {
                foreach (var f in form.FormData)
                    csv.AddColumn(f.Name);
                foreach (var f in form.FormData)
                    csv.SetCell(f.Data, f.Name, 0);
                Assert.True(csv.WriteCsv());
            }
            var back = NewForm();
            using (var csv = new CsvFile(file, "", ""))
            {
                Assert.True(csv.ReadCells(0, -1));
                var fd = new FormData[csv.GetColumnCount()];
                for (int i = 0; i < fd.Length; i++)
                {
                    // Each column carries a field name in its header and that field's value in row
                    // 0, and the names decide which field of the new form each value fills.
                    fd[i].Name = csv.GetColumn(i);
                    fd[i].Data = csv.GetCell(i, 0);
                }
                back.FormData = fd;
            }

            Assert.Equal("Yes", back.GetFieldValue(0));
            Assert.Equal("Miller; John", back.GetFieldValue(1));
            File.Delete(file);
        }
    }
}
