using System;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Alvavex.EvteVia;
using Xunit;

namespace EvteVia.Tests
{
    /// <summary>
    /// Drives a document the way the viewer does: opened through Viewer.Open (a three-page TIFF,
    /// converted by the managed TiffConverter), then navigated, rotated, edited and saved.
    /// </summary>
    public class DocumentTests : IDisposable
    {
        private static readonly string SourceTiff =
            Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", "three-pages.tif");

        private Viewer _viewer;

        private Viewer OpenThreePages(out Document doc)
        {
            string file = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".tif");
            File.Copy(SourceTiff, file);
            _viewer = new Viewer();
            doc = Open(_viewer, file);
            Assert.Equal(3, doc.PageCount);
            return _viewer;
        }

        // Opens a file the way the viewer does and waits for its conversion. The converter hands
        // its pages to the viewer's thread (Invoke), so this thread keeps pumping messages.
        internal static Document Open(Viewer viewer, string file)
        {
            // answers every message box so none blocks the test
            viewer.OnMessageBoxShow += (s, e) => DialogResult.OK;
            bool completed = false;
            viewer.OnFileCompleted += (s, e) => completed = true;
            viewer.Open(file);
            Assert.True(Pump(() => completed), "conversion did not complete");
            return viewer.CurrentDocument;
        }

        // Docks a new viewer in the form and shows it, so that pages are painted; the native stand-ins
        // lie beside the tests.
        internal static Viewer Shown(Form form)
        {
            var viewer = new Viewer { Dock = DockStyle.Fill };
            form.Size = new Size(800, 900);
            form.Controls.Add(viewer);
            form.Show();
            viewer.NativeDllsPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "win64");
            return viewer;
        }

        // Pumps this thread's messages until done() holds or the time is up; tells whether it holds.
        internal static bool Pump(Func<bool> done, int seconds = 30)
        {
            for (DateTime end = DateTime.Now.AddSeconds(seconds); !done() && DateTime.Now < end; Thread.Sleep(10))
                Application.DoEvents();
            return done();
        }

        // Closes what the test opened, as the frame does on exit.
        public void Dispose()
        {
            _viewer.CloseOpenDocuments();
            _viewer.Dispose();
        }

        [Fact]
        public void NavigationMovesBetweenFirstAndLastPage()
        {
            Viewer viewer = OpenThreePages(out Document doc);

            viewer.GotoLastPage();
            Assert.Equal(3, doc.CurrentPage);
            viewer.GotoPreviousPage();
            Assert.Equal(2, doc.CurrentPage);
            viewer.GotoFirstPage();
            Assert.Equal(1, doc.CurrentPage);
            Assert.False(viewer.GotoPage(4));
        }

        [Fact]
        public void PageLaidOutAgainFollowsThePageBeforeIt()
        {
            Viewer viewer = OpenThreePages(out Document doc);
            PageCanvas third = doc.PageCanvasList[2];
            int y = third.LocationY;

            third.LocationY = 0;   // as a page newly inserted there
            Assert.True(doc.UpdatePageCanvasLocations(3, doc.ScrollingState.ZoomFactor));
            Assert.Equal(y, third.LocationY);
        }

        [Fact]
        public void RotatingTheSelectedPageIsHandedToSaving()
        {
            Viewer viewer = OpenThreePages(out Document doc);

            Assert.True(doc.GotoPage(2));
            Assert.True(doc.Rotate90Selected());
            Assert.Equal("2,90", doc.BuildPropertyPageRotation());

            Assert.True(doc.Rotate270(2));
            Assert.Equal("", doc.BuildPropertyPageRotation());
        }

        [Fact]
        public void DeletingPagesKeepsAtLeastOnePage()
        {
            Viewer viewer = OpenThreePages(out Document doc);

            Assert.True(viewer.DeletePage(1, true));
            Assert.Equal(2, doc.PageCount);
            Assert.Equal(2, doc.PageCanvasList[0].OriginPageNr);
            Assert.Equal(1, doc.PageCanvasList[0].PageNr);

            Assert.False(viewer.DeletePages(new System.Collections.Generic.List<int> { 1, 2 }, true, false));
            Assert.Equal(2, doc.PageCount);
        }

        [Fact]
        public void AChangedDocumentLeftOpenIsNeitherAskedAboutNorClosedByTheFinalizerThread()
        {
            Viewer viewer = OpenThreePages(out Document doc);
            Assert.True(viewer.DeletePage(1, true));
            bool asked = false;
            viewer.OnMessageBoxShow += (s, e) => { asked = true; return DialogResult.No; };

            // as at the program's exit (-p), when the runtime finalizes the open document
            var finalizer = new Thread(() =>
            {
                try { typeof(Document).GetMethod("Finalize", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(doc, null); }
                catch (Exception) { }
            });
            finalizer.Start();
            finalizer.Join();

            Assert.False(asked);
            Assert.True(doc.IsOpen);
        }

        [Fact]
        public void SaveAsWritesTheDocumentUnderTheNewName()
        {
            Viewer viewer = OpenThreePages(out Document doc);
            string target = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".tif");

            Assert.True(viewer.SaveAs(target));
            Assert.Equal(File.ReadAllBytes(doc.Filename), File.ReadAllBytes(target));
        }
    }
}
