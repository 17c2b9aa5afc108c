using System;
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
    public class DocumentTests
    {
        private static readonly string SourceTiff =
            Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", "three-pages.tif");

        private static Viewer OpenThreePages(out Document doc)
        {
            string file = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".tif");
            File.Copy(SourceTiff, file);
            var viewer = new Viewer();
            // answers every message box so none blocks the test
            viewer.OnMessageBoxShow += (s, e) => DialogResult.OK;
            var completed = new ManualResetEvent(false);
            viewer.OnFileCompleted += (s, e) => completed.Set();
            viewer.Open(file);
            Assert.True(completed.WaitOne(30000), "conversion did not complete");
            doc = viewer.CurrentDocument;
            Assert.Equal(3, doc.PageCount);
            return viewer;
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
        public void SaveAsWritesTheDocumentUnderTheNewName()
        {
            Viewer viewer = OpenThreePages(out Document doc);
            string target = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".tif");

            Assert.True(viewer.SaveAs(target));
            Assert.Equal(File.ReadAllBytes(doc.Filename), File.ReadAllBytes(target));
        }
    }
}
