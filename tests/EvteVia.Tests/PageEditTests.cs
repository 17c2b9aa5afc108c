using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Alvavex.EvteVia;
using Xunit;

namespace EvteVia.Tests
{
    /// <summary>
    /// Page editing of an open three-page TIFF, through the calls the thumbnails' menu and drag and
    /// drop make.
    /// </summary>
    public class PageEditTests : IDisposable
    {
        private readonly Viewer _viewer = new Viewer();
        private readonly Document _doc;

        public PageEditTests()
        {
            _doc = DocumentTests.Open(_viewer, Copy("three-pages.tif"));
        }

        private static string Copy(string name)
        {
            string file = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".tif");
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", name), file);
            return file;
        }

        private List<int> Origins()
        {
            var origins = new List<int>();
            foreach (PageCanvas page in _doc.PageCanvasList)
                origins.Add(page.OriginPageNr);
            return origins;
        }

        [Fact]
        public void FileDroppedAfterAPageIsInsertedThere()
        {
            Assert.True(_doc.InsertFile(1, Copy("two-pages-fax.tif"), MimeType.TIF, false, false));
            DateTime end = DateTime.Now.AddSeconds(30);
            while (_doc.PageCount < 5 && DateTime.Now < end)
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }

            Assert.Equal(5, _doc.PageCount);
            Assert.Equal(850, _doc.PageCanvasList[1].NonScaledPageWidth);   // the fax pages follow page 1
            Assert.Equal(850, _doc.PageCanvasList[2].NonScaledPageWidth);
            Assert.Equal(3, _doc.PageCanvasList[4].OriginPageNr);
        }

        [Fact]
        public void CopiedPageIsPastedAfterTheTarget()
        {
            Assert.True(_doc.Select(1, true));
            Assert.True(_doc.CopySelected());
            _doc.ProcessInsert(3, false);

            Assert.Equal(4, _doc.PageCount);
            Assert.Equal(new List<int> { 1, 2, 3, 1 }, Origins());
        }

        [Fact]
        public void MovedPageLandsAfterTheTargetAndOnlyRealMovesCount()
        {
            Assert.True(_doc.MovePage(1, 3, false));
            Assert.Equal(new List<int> { 2, 3, 1 }, Origins());
            Assert.Equal(3, _doc.PageCanvasList[2].PageNr);

            Assert.False(_doc.MovePage(2, 2, true));
            Assert.False(_doc.MovePage(1, 4, true));
        }

        [Fact]
        public void HiddenSelectedPagesAreHandedToSaving()
        {
            _doc.Select(2, true);
            _doc.Select(3, SelectType.Control, true);   // Ctrl+click adds to the selection
            Assert.True(_doc.HideSelected(2));

            Assert.Equal(new List<int> { 2, 3 }, _doc.HiddenPages);
        }

        public void Dispose()
        {
            _viewer.CloseOpenDocuments();
            _viewer.Dispose();
        }
    }
}
