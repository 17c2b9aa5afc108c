/*
 * Edits the pages of a three-page TIFF that the constructor opens anew for each test: inserting a
 * file, copying and pasting, moving, hiding, and selecting and dragging thumbnails in the viewer's
 * ThumbnailContainer. Origins lists each page's OriginPageNr in display order, so every edit shows
 * as a reordering or repetition of 1, 2, 3. Thumbnails asserts that the container holds exactly
 * PageCount thumbnails before a test relies on them. Dispose closes the document and then the
 * viewer.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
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
            // Runs before every test, so each starts from an unedited copy of three-pages.tif.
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
            // The inserted pages are checked only after DocumentTests.Pump has run until PageCount
            // reaches 5, three original pages plus the two fax pages.
            DocumentTests.Pump(() => _doc.PageCount >= 5);

            Assert.Equal(5, _doc.PageCount);
            Assert.Equal(850, _doc.PageCanvasList[1].NonScaledPageWidth);   // the fax pages follow page 1
            Assert.Equal(850, _doc.PageCanvasList[2].NonScaledPageWidth);
            // The original page 3 ends last, at index 4, behind the two fax pages and the original
            // page 2.
            Assert.Equal(3, _doc.PageCanvasList[4].OriginPageNr);
        }

        [Fact]
        public void CopiedPageIsPastedAfterTheTarget()
        {
            Assert.True(_doc.Select(1, true));
            Assert.True(_doc.CopySelected());
            // Pasting after page 3 of 3 appends a copy of page 1, giving origins 1, 2, 3, 1.
            _doc.ProcessInsert(3, false);

            Assert.Equal(4, _doc.PageCount);
            Assert.Equal(new List<int> { 1, 2, 3, 1 }, Origins());
        }

        [Fact]
        public void MovedPageLandsAfterTheTargetAndOnlyRealMovesCount()
        {
            // Moving page 1 after page 3 gives origins 2, 3, 1, and PageNr follows the new
            // position, so the moved page now reports 3.
            Assert.True(_doc.MovePage(1, 3, false));
            Assert.Equal(new List<int> { 2, 3, 1 }, Origins());
            Assert.Equal(3, _doc.PageCanvasList[2].PageNr);

            // Moving page 2 onto itself and moving page 1 to 4 of 3 pages both return false.
            Assert.False(_doc.MovePage(2, 2, true));
            Assert.False(_doc.MovePage(1, 4, true));
        }

        [Fact]
        public void HiddenSelectedPagesAreHandedToSaving()
        {
            _doc.Select(2, true);
            _doc.Select(3, SelectType.Control, true);   // Ctrl+click adds to the selection
            // Both selected pages end up in HiddenPages, which is the list the saving code is
            // handed.
            Assert.True(_doc.HideSelected(2));

            Assert.Equal(new List<int> { 2, 3 }, _doc.HiddenPages);
        }

        // the left pane's thumbnails, in page order
        private List<Thumbnail> Thumbnails()
        {
            var thumbs = new List<Thumbnail>();
            foreach (Thumbnail thumb in _viewer.ThumbnailContainer.Controls)
                thumbs.Add(thumb);
            Assert.Equal(_doc.PageCount, thumbs.Count);
            return thumbs;
        }

        private List<int> PressedThumbnails()
        {
            var pressed = new List<int>();
            foreach (Thumbnail thumb in Thumbnails())
                if (thumb.Pressed)
                    pressed.Add(thumb.PageNr);
            return pressed;
        }

        [Fact]
        public void ThumbnailClicksSelectOneAPageRangeOrToggleWithCtrl()
        {
            ThumbnailList list = _viewer.ThumbnailContainer;
            List<Thumbnail> thumbs = Thumbnails();

            // A plain click selects only page 1, Shift+click on page 3 extends to 1 to 3,
            // Ctrl+click on page 2 toggles it off, and a plain click on page 2 replaces the whole
            // selection in both the pressed thumbnails and SelectedPages.
            list.SelectThumbnail(thumbs[0], Keys.None, true);
            Assert.Equal(new List<int> { 1 }, _doc.SelectedPages);
            list.SelectThumbnail(thumbs[2], Keys.Shift, true);
            Assert.Equal(new List<int> { 1, 2, 3 }, PressedThumbnails());
            list.SelectThumbnail(thumbs[1], Keys.Control, true);
            Assert.Equal(new List<int> { 1, 3 }, PressedThumbnails());
            list.SelectThumbnail(thumbs[1], Keys.None, true);
            Assert.Equal(new List<int> { 2 }, PressedThumbnails());
            Assert.Equal(new List<int> { 2 }, _doc.SelectedPages);
        }

        [Fact]
        public void ThumbnailDroppedOnTheLowerHalfOfAnotherMovesItsPageAfterThatPage()
        {
            ThumbnailList list = _viewer.ThumbnailContainer;
            List<Thumbnail> thumbs = Thumbnails();
            list.SelectThumbnail(thumbs[0], Keys.None, true);
            DataObject data = list.BuildDragString(thumbs[0]);
            // The drop point is the third thumbnail's middle, three quarters down and so in its
            // lower half, converted to screen coordinates because drag events carry screen
            // positions.
            Point at = thumbs[2].PointToScreen(new Point(thumbs[2].Width / 2, thumbs[2].Height * 3 / 4));
            // Key state 1 with Move and Copy allowed; the effect starts as None, so DoDragOver
            // must choose Move itself.
            var drop = new DragEventArgs(data, 1, at.X, at.Y, DragDropEffects.Move | DragDropEffects.Copy, DragDropEffects.None);

            list.DoDragOver(drop);
            Assert.Equal(DragDropEffects.Move, drop.Effect);
            // Dropping page 1 after page 3 gives 2, 3, 1, and the thumbnail count staying at three
            // shows no thumbnail was added.
            Assert.True(list.DoDragDrop(drop));

            Assert.Equal(new List<int> { 2, 3, 1 }, Origins());
            Assert.Equal(3, Thumbnails().Count);
        }

        public void Dispose()
        {
            _viewer.CloseOpenDocuments();
            _viewer.Dispose();
        }
    }
}
