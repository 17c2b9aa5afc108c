/*
 * Tests AlvavexBridgeForm, built from a flags integer and two zeros: flag bits hide toolbar items
 * and whole bars, SetPageSize maps 1, 2 and 3 to view modes and takes other values as zoom
 * percent, the column items size thumbnails, and indexed properties named prefix-attribute.index
 * read and write form fields. Item finds a ToolStrip by control name and one of its items by name,
 * so these tests depend on the form's control names. Tests that open a document call Show first
 * and CloseForm last.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Alvavex.EvteVia;
using Alvavex.EvteVia.AlvavexMetafile.Io.MetaObject;
using WelvoZo;
using Xunit;

namespace EvteVia.Tests
{
    public class BridgeFormTests
    {
        private static ToolStripItem Item(Form form, string bar, string name)
        {
            // A missing bar name gives a null control and then a NullReferenceException. A control
            // that is not a ToolStrip gives an InvalidCastException.
            return ((ToolStrip)form.Controls[bar]).Items[name];
        }

        [Fact]
        public void LayoutFlagsHideTheirItems()
        {
            // Open (32), Save (16), Search (4) and Go To (2) hidden; Next Signature (16384) hidden shows the signature button
            using (var form = new AlvavexBridgeForm(32 | 16 | 4 | 2 | 16384, 0, 0))
            {
                Assert.False(Item(form, "m_ToolStrip", "OpenButton").Available);
                Assert.False(Item(form, "m_ToolStrip", "SaveButton").Available);
                Assert.False(Item(form, "m_ToolStrip", "btnSearch").Available);
                Assert.True(Item(form, "m_ToolStrip", "toggleButtonSinglePage").Available);
                Assert.True(Item(form, "m_LeftToolBar", "toolStripDropDownButtonSignature").Available);
                // With these flags the fax button stays but is disabled.
                Assert.False(Item(form, "m_LeftToolBar", "FaxButton").Enabled);
            }
            // only Search hidden: the search button stays for Go To
            using (var form = new AlvavexBridgeForm(4, 0, 0))
            {
                // Without the Go To flag the search button stays available even though Search is
                // hidden.
                Assert.True(Item(form, "m_ToolStrip", "btnSearch").Available);
                // Without the Next Signature flag the signature drop-down is hidden.
                Assert.False(Item(form, "m_LeftToolBar", "toolStripDropDownButtonSignature").Available);
            }
        }

        [Fact]
        public void BarFlagsHideToolBarsStatusBarAndMenuBar()
        {
            // The three bits are the bar flags named in the test.
            using (var form = new AlvavexBridgeForm(32768 | 65536 | 262144, 0, 0))
            {
                // A child control reports Visible as false while its form is not shown, so without
                // Show these asserts would pass for any flags.
                form.Show();
                Assert.False(form.Controls["m_ToolStrip"].Visible);
                Assert.False(form.Controls["m_LeftToolBar"].Visible);
                Assert.False(form.Controls["statusStrip1"].Visible);
                Assert.False(form.Controls["menuStrip1"].Visible);
                form.CloseForm();
            }
        }

        [Fact]
        public void SetPageSizeSelectsTheNamedModes()
        {
            using (var form = new AlvavexBridgeForm(0, 0, 0))
            {
                Viewer viewer = form.GetViewer();
                // dual page and complete page keep the scrolling choice of the start layout
                form.SetPageSize(2);
                // 2 selects opposed pages, 1 selects a single page, and both keep scrolling.
                Assert.Equal(PageViewMode.OpposedPagesScrolling, viewer.PageViewMode);
                form.SetPageSize(1);
                Assert.Equal(PageViewMode.SinglePageScrolling, viewer.PageViewMode);
                form.SetPageSize(3);
                // 3 selects fit to width as the scale mode.
                Assert.Equal(PageScaleMode.FitWidth, viewer.PageScaleMode);
            }
        }

        [Fact]
        public void SetPageSizeTakesOtherValuesAsPercent()
        {
            // A 200x300 page is written to the temp folder for the viewer to open.
            string png = Path.Combine(Path.GetTempPath(), "bridge-page.png");
            using (var bitmap = new Bitmap(200, 300))
                bitmap.Save(png, ImageFormat.Png);
            using (var form = new AlvavexBridgeForm(0, 0, 0))
            {
                form.Show();
                Viewer viewer = form.GetViewer();
                DocumentTests.Open(viewer, png);
                Item(form, "m_ToolStrip", "toggleButtonFitHeight").PerformClick();   // a fit mode first: the zoom leaves it
                Assert.True(((ToolStripButton)Item(form, "m_ToolStrip", "toggleButtonFitHeight")).Checked);
                // 150 is taken as 150 percent, so ZoomFactor becomes 1.5.
                form.SetPageSize(150);
                Assert.Equal(1.5f, viewer.ZoomFactor);
                // 0 gives a factor of 1.0, not zero.
                form.SetPageSize(0);
                Assert.Equal(1.0f, viewer.ZoomFactor);
                form.CloseForm();   // closes the document
            }
        }

        [Fact]
        public void ColumnItemsSizeTheThumbnailsByColumns()
        {
            using (var form = new AlvavexBridgeForm(0, 0, 0))
            {
                form.Show();
                Viewer viewer = form.GetViewer();
                // A three-page TIFF from the test output's data folder gives more than one
                // thumbnail.
                DocumentTests.Open(viewer, Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "data", "three-pages.tif"));
                viewer.NavBarMode = NavBarMode.Thumbnails;
                ToolStripItemCollection items = ((ToolStripDropDownItem)Item(form, "m_LeftToolBar", "btn_ThumbColumns")).DropDownItems;
                // With one column the thumbnail width is recorded. Two columns must make it under
                // three quarters of that, for example under 150 when one column gives 200.
                items[0].PerformClick();
                int one = viewer.ThumbnailContainer.Controls[0].Width;
                items[1].PerformClick();
                Assert.True(viewer.ThumbnailContainer.Controls[0].Width < one * 3 / 4);
                form.CloseForm();
            }
        }

        [Fact]
        public void IndexedPropertiesReadAndWriteFormFields()
        {
            using (var form = new AlvavexBridgeForm(0, 0, 0))
            {
                // The DPI values are process-wide globals, set before fields are declared.
                Global.X_DPI = 96;
                Global.Y_DPI = 96;
                var document = form.GetViewer().CurrentDocument;
                var fields = new ViewerForm(document);
                // The States entry lists the values of the "State" options only, here "Off,Yes".
                // The "Value" option is left out.
                fields.DeclareField(new CmoLogicalFormField { m_Name = "Agree", Type = LogicalFormfieldType.Check,
                    m_OptionNames = new[] { "State", "State", "Value" }, m_OptionValues = new[] { "Off", "Yes", "Off" } });
                // The text field is declared second, so its index is 1.
                fields.DeclareField(new CmoLogicalFormField { m_Name = "Name", Type = LogicalFormfieldType.Text });
                // the form a PDF's fields are read into when the document opens
                typeof(Document).GetField("_viewerForm", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(document, fields);

                form.SetIndexedProperty("CVWFormField-Value.1", "Miller");
                // Writing the Name attribute is ignored, so the name stays "Name".
                form.SetIndexedProperty("CVWFormField-Name.1", "Other");   // only values are written

                Assert.Equal("Name", form.GetIndexedProperty("CVWFormField-Name.1"));
                Assert.Equal("Miller", form.GetIndexedProperty("CVWFormField-Value.1"));
                Assert.Equal("Off,Yes", form.GetIndexedProperty("CVWFormField-States.0"));
                // An unsupported attribute, an unknown prefix or a name without an index all read
                // as an empty string.
                Assert.Equal("", form.GetIndexedProperty("CVWFormField-Type.0"));
                Assert.Equal("", form.GetIndexedProperty("Other-Value.0"));
                Assert.Equal("", form.GetIndexedProperty("CVWFormField-Value"));
                // A non-numeric index throws FormatException instead of giving an empty string.
                Assert.Throws<System.FormatException>(() => form.GetIndexedProperty("CVWFormField-Value.x"));
            }
        }
    }
}
