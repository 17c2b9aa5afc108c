/*
 * Opens a test PDF in a shown Viewer, reloads it with ReloadAndRestoreScrollPositions and checks
 * two things: that the reloaded document still navigates, and that a pad signature field made
 * before the reload is listed afterwards. Every wait follows the same order: clear the completed
 * flag, start the open or reload, then pump the message loop until OnFileCompleted has set the
 * flag again. The signature test points COMOD_PAD at a temporary file of pen points and puts the
 * variable's old value back in finally.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Alvavex.EvteVia;
using Xunit;

namespace EvteVia.Tests
{
    /// <summary>
    /// Reloading a signed document and the signatures list, run through the viewer's classes.
    /// </summary>
    public class SignatureTests
    {
        [Fact]
        public void AReloadedDocumentScrollsOnItsNewPages()
        {
            using (var form = new Form())
            {
                Viewer viewer = DocumentTests.Shown(form);
                bool completed = false;
                viewer.OnFileCompleted += (s, e) => completed = true;
                viewer.Open(MiscJobsTests.Pdf("Signed"));
                DocumentTests.Pump(() => completed);

                // The flag is still true from the open, so it is cleared first; otherwise the next
                // Pump would end at once, before the reload finished.
                completed = false;
                viewer.ReloadAndRestoreScrollPositions();
                DocumentTests.Pump(() => completed);

                // Both checks run against viewer.CurrentDocument after the reload: the page before
                // page 1 must come back as 1, and GotoPage(1) must succeed.
                Assert.Equal(1, viewer.CurrentDocument.ScrollingState.GetPreviousVisiblePage(1));
                Assert.True(viewer.GotoPage(1));
                viewer.CloseOpenDocuments();
            }
        }

        [Fact]
        public void ASignatureMadeWithThePadIsListedAfterTheReload()
        {
            // The old COMOD_PAD value is kept so finally can restore it.
            string pen = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName()), pad = Environment.GetEnvironmentVariable("COMOD_PAD");
            // Three pen points, one "x y" pair per line, form the stroke the test supplies through
            // COMOD_PAD.
            File.WriteAllText(pen, "10 50\n40 20\n70 50\n");
            Environment.SetEnvironmentVariable("COMOD_PAD", pen);
            using (var form = new Form())
            try
            {
                Viewer viewer = DocumentTests.Shown(form);
                // Every message box the viewer raises is answered OK, so no dialog blocks the
                // test.
                viewer.OnMessageBoxShow += (s, e) => DialogResult.OK;
                bool completed = false;
                viewer.OnFileCompleted += (s, e) => completed = true;
                viewer.Open(MiscJobsTests.Pdf("Please sign here"));
                DocumentTests.Pump(() => completed);
                Document doc = viewer.CurrentDocument;
                viewer.PadConfiguration = PadConfigurationManager.GetConfiguration("signotec");
                // The field is on page 1 at 100,200 and is 200 wide and 60 high. It is rendered
                // once at scale 1 onto the first page's surface before it is switched to edit
                // mode.
                FormSignature field = doc.ViewerForm.CreatePadSignField(1, new Rectangle(100, 200, 200, 60));
                using (Graphics g = doc.PageCanvasList[0].Surface.CreateGraphics())
                    field.Render(doc.PageCanvasList[0].Surface, 1f, g, doc.FontCache);
                Assert.True(field.ChangeState(FormFieldMode.Edit));

                completed = false;
                viewer.ReloadAndRestoreScrollPositions();
                DocumentTests.Pump(() => completed);

                // Assert.Single fails both when the field is missing after the reload and when it
                // is listed twice. Pages holds the page list as text, "1" here.
                LogicalFormField signature = Assert.Single(viewer.CurrentDocument.ViewerForm.GetSignatureLogicalFields());
                Assert.Equal("1", signature.Pages);
                viewer.CloseOpenDocuments();
            }
            finally
            {
                Environment.SetEnvironmentVariable("COMOD_PAD", pad);
            }
        }
    }
}
