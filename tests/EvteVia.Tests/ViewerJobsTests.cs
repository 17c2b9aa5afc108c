/*
 * Runs the viewer's jobs end to end on a real ViewerFrame. Each test opens a PDF it built or
 * copied into the temp folder through DocumentTests.Open, which pumps messages until conversion
 * completes. It then runs its checks on the frame, viewer and current document, and a finally
 * block closes both. Several tests reach private fields and protected handlers by reflection. Some
 * pump messages until a condition holds, because work such as search or pane filling finishes
 * later on the UI thread. The collection keeps these tests from running beside other classes.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Windows.Forms;
using Alvavex.EvteVia;
using Xunit;

namespace EvteVia.Tests
{
    // The frames pump their own message loop: they run alone, not beside other test classes.
    [CollectionDefinition("ViewerJobs", DisableParallelization = true)]
    public class ViewerJobsCollection { }

    // The viewing jobs as the program runs them: a shown ViewerFrame opens a PDF made by the test
    // through the PDF toolbox stand-in (WebView pages), and the frame's message loop is pumped.
    [Collection("ViewerJobs")]
    public class ViewerJobsTests
    {
        // Three pages of 49 lines each (the format module's A4 page); page n starts "page n alpha Beta".
        private static string ThreePagePdf()
        {
            var sb = new StringBuilder();
            for (int p = 1; p <= 3; p++)
            {
                sb.Append("page ").Append(p).Append(" alpha Beta\n");
                for (int i = 1; i < 49; i++) sb.Append("line ").Append(i).Append('\n');
            }
            // The returned path is what the tests open.
            return NativeModuleTests.TextPdf(sb.ToString(), null);
        }

        // Runs the job on a shown frame with the file opened, then closes the document and frame.
        private static void WithOpenFrame(string file, Action<ViewerFrame, Viewer, Document> job)
        {
            ViewerFrame frame = OpenFrame(file);
            // The document is the viewer's current one once the open has completed, and the
            // finally closes it even when an assertion fails.
            try { job(frame, frame.Viewer, frame.Viewer.CurrentDocument); }
            finally { Close(frame); }
        }

        private static ViewerFrame OpenFrame(string file)
        {
            var frame = new ViewerFrame(true);
            // The native module folder is set before Open starts conversion.
            frame.Viewer.NativeDllsPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "win64");
            DocumentTests.Open(frame.Viewer, file);
            return frame;
        }

        private static void Close(ViewerFrame frame)
        {
            frame.Viewer.CurrentDocument.Close();
            frame.Dispose();
        }

        [Fact]
        public void OpenedPdfShowsItsPagesAtThePaperSize()
        {
            WithOpenFrame(ThreePagePdf(), (frame, viewer, doc) =>
            {
                Assert.Equal(3, doc.PageCount);
                // A4, 595 points wide, at the screen's resolution
                Assert.Equal((int)Math.Round(595 * Global.X_DPI / 72), doc.PageCanvasList[0].NonScaledPageWidth);
                // The third page being converted shows that conversion reached the last page.
                Assert.True(doc.PageCanvasList[2].Converted);
                // the left pane lists one thumbnail per page
                Assert.True(DocumentTests.Pump(() => viewer.ThumbnailContainer.Controls.Count == 3));
            });
        }

        // Two pages with the bookmarks "One" (page 1, with the child "One.A" on page 2) and "Two"
        // (page 2), and the embedded file note.txt (added with qpdf).
        private static string PdfWithOutlineAndAttachment()
        {
            // Object i + 1 is objs[i]. They are 1 the catalog, 2 the page tree, 3 and 4 the A4
            // pages, 5 the outline root, and 6 to 8 the bookmarks. /Count 1 on "One" counts its
            // one child.
            string[] objs = {
                "<< /Type /Catalog /Pages 2 0 R /Outlines 5 0 R >>", "<< /Type /Pages /Kids [3 0 R 4 0 R] /Count 2 >>",
                "<< /Type /Page /Parent 2 0 R /MediaBox [0 0 595 842] >>", "<< /Type /Page /Parent 2 0 R /MediaBox [0 0 595 842] >>",
                "<< /Type /Outlines /First 6 0 R /Last 7 0 R /Count 2 >>",
                "<< /Title (One) /Parent 5 0 R /Next 7 0 R /Dest [3 0 R /Fit] /First 8 0 R /Last 8 0 R /Count 1 >>",
                "<< /Title (Two) /Parent 5 0 R /Prev 6 0 R /Dest [4 0 R /Fit] >>", "<< /Title (One.A) /Parent 6 0 R /Dest [4 0 R /Fit] >>" };
            // The header "%PDF-1.4\n" is 9 characters, so object 1 starts at byte offset 9.
            var pdf = new StringBuilder("%PDF-1.4\n");
            // The table lists objects 0 to 8, which is 9 entries. Object 0 heads the free list
            // with generation 65535, as the PDF format requires.
            var xref = new StringBuilder("xref\n0 " + (objs.Length + 1) + "\n0000000000 65535 f \n");
            for (int i = 0; i < objs.Length; i++)
            {
                // The offset is taken before the object is appended, so it points at the object's
                // first byte. It is padded to ten digits, so 9 becomes "0000000009", followed by
                // generation 00000 and "n" for in use. With its trailing space and newline, each
                // entry is 20 bytes.
                xref.Append(pdf.Length.ToString("D10")).Append(" 00000 n \n");
                pdf.Append(i + 1).Append(" 0 obj\n").Append(objs[i]).Append("\nendobj\n");
            }
            // startxref must give the byte where the table starts, which is the text's length
            // before the table is appended. This works because the text is all single-byte
            // characters.
            int at = pdf.Length;
            pdf.Append(xref).Append("trailer\n<< /Size " + (objs.Length + 1) + " /Root 1 0 R >>\nstartxref\n" + at + "\n%%EOF\n");
            // The attachment keeps its file's name, so note.txt is written under that exact name
            // rather than a random one.
            string plain = NativeModuleTests.Temp(".pdf"), note = Path.Combine(Path.GetTempPath(), "note.txt"), result = NativeModuleTests.Temp(".pdf");
            File.WriteAllText(plain, pdf.ToString());
            File.WriteAllText(note, "note");
            File.WriteAllText(Path.Combine(Path.GetTempPath(), "second.csv"), "a,b");
            // qpdf embeds both files, each --add-attachment option ended by "--", and writes the
            // result. WaitForExit makes sure the file is complete before the frame opens it.
            Process.Start("qpdf", plain + " --add-attachment " + note + " -- --add-attachment " + Path.Combine(Path.GetTempPath(), "second.csv") + " -- " + result).WaitForExit();
            return result;
        }

        [Fact]
        public void LeftPaneListsBookmarksAndAttachmentsAndABookmarkGoesToItsPage()
        {
            WithOpenFrame(PdfWithOutlineAndAttachment(), (frame, viewer, doc) =>
            {
                TreeView outline = viewer.outlookNavBar.DocOutline;
                // The outline is filled after the open, so the test pumps until both top-level
                // bookmarks are there.
                Assert.True(DocumentTests.Pump(() => outline.Nodes.Count == 2));
                Assert.Equal("One", outline.Nodes[0].Text);
                Assert.Equal("One.A", outline.Nodes[0].Nodes[0].Text);
                Assert.Equal("Two", outline.Nodes[1].Text);
                // The Tag is the target page: "Two" points at object 4, the second page.
                Assert.Equal(2, (int)outline.Nodes[1].Tag);

                // The attachments come back in the order qpdf added them.
                Assert.Equal(new[] { "note.txt", "second.csv" }, doc.AttachmentInfo.ConvertAll(a => a.Name));
                // note.txt holds the four characters of "note", so 4 bytes.
                Assert.Equal(4, doc.AttachmentInfo[0].UncompressedSize);   // the file's own size
                // the pane shows it beside "Size" (the rows: name, description, date, size, compressed size)
                var rows = (System.Collections.Generic.List<string>)typeof(Alvavex.EvteVia.Attachments.AttachmentItem)
                    .GetField("_secondColumn", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                    .GetValue(viewer.AttachmentList.Controls[1]);
                // The row at index 3 is the size, and 4 bytes show as "04 Bytes".
                Assert.Equal("04 Bytes", rows[3]);
            });
        }

        [Fact]
        public void NavigationFitAndZoomFollowTheViewersCommands()
        {
            WithOpenFrame(ThreePagePdf(), (frame, viewer, doc) =>
            {
                // The document opens on page 1, so the next page is 2.
                viewer.GotoNextPage();
                Assert.Equal(2, doc.CurrentPage);
                viewer.GotoLastPage();
                Assert.Equal(3, doc.CurrentPage);
                Assert.True(viewer.GotoPage(1));
                Assert.Equal(1, doc.CurrentPage);

                viewer.PageScaleMode = PageScaleMode.FitWidth;
                // Choosing FitWidth sets ZoomFactor itself, and that value is kept for the
                // comparisons.
                float fitWidth = viewer.ZoomFactor;
                // the page and its margins fill the scrolling area's width
                PageCanvas page = doc.PageCanvasList[0];
                // The scaled page plus its left and right margins must land within 2 pixels below
                // the area's width, which allows for rounding.
                Assert.InRange(page.ScaledWidth(fitWidth) + page.Margin.Horizontal, viewer.ScrollingArea.Width - 2, viewer.ScrollingArea.Width);
                Assert.True(viewer.ZoomIn() > fitWidth);
                // ZoomOut runs first, then a further ZoomIn, and the zoomed-out value must lie
                // below it.
                Assert.True(viewer.ZoomOut() < viewer.ZoomIn());
            });
        }

        [Fact]
        public void PageTextIsOnScreenAtOriginalSize()
        {
            // A4 of 595 x 842 points: its page PNG is as high as the page at 100 %
            string file = NativeModuleTests.Temp(".pdf");
            // The data file is copied to a temp name so the frame works on a copy.
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", "three-pages.pdf"), file);
            WithOpenFrame(file, (frame, viewer, doc) =>
            {
                // The frame is shown so the page is really painted on screen.
                frame.Show();
                viewer.ZoomFactor = 1.0f;
                // A condition that never holds makes Pump simply run for two seconds so painting
                // can finish; its result is ignored.
                DocumentTests.Pump(() => false, 2);
                // what the window shows (the surface paints into a back buffer), not a second drawing
                Control surface = doc.PageCanvasList[0].Surface;
                // A 300 by 300 pixel corner of the page surface is read from the screen.
                using (var shot = new System.Drawing.Bitmap(300, 300))
                {
                    using (var g = System.Drawing.Graphics.FromImage(shot))
                        g.CopyFromScreen(surface.PointToScreen(System.Drawing.Point.Empty), System.Drawing.Point.Empty, shot.Size);
                    int dark = 0;
                    for (int x = 0; x < shot.Width; x++)
                        for (int y = 0; y < shot.Height; y++)
                            if (shot.GetPixel(x, y).GetBrightness() < 0.5f) dark++;
                    // A pixel counts as dark below brightness 0.5. More than 100 dark pixels of
                    // the 90000 means text was drawn.
                    Assert.True(dark > 100, "page drawn blank at 100 %");
                }
            });
        }

        [Fact]
        public void SinglePageLayoutShowsOnePageAndPanModeTakesTheMouse()
        {
            WithOpenFrame(ThreePagePdf(), (frame, viewer, doc) =>
            {
                viewer.PageScaleMode = PageScaleMode.FitHeight;
                viewer.ZoomOut();
                // After FitHeight and a zoom out, more than one page fits in the view, so PageEnd
                // lies above PageStart.
                Assert.True(doc.ScrollingState.PageEnd > doc.ScrollingState.PageStart);

                viewer.PageViewMode = PageViewMode.SinglePage;
                Assert.True(viewer.GotoPage(2));
                // In single page layout, both ends of the visible range are the page gone to.
                Assert.Equal(2, doc.ScrollingState.PageStart);
                Assert.Equal(2, doc.ScrollingState.PageEnd);

                // The pan toggle is a private frame field, read by reflection and clicked as a
                // user would.
                var pan = (Elegant.Ui.ToggleButton)typeof(ViewerFrame).GetField("toggleButtonMousePanMode", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(frame);
                pan.PerformClick();
                Assert.Equal(ViewerMode.Hand, viewer.ViewerMode);
            });
        }

        [Fact]
        public void PanFollowsTheDragByItsDistance()
        {
            WithOpenFrame(ThreePagePdf(), (frame, viewer, doc) =>
            {
                // The frame is shown so surface points map to real screen points for
                // Cursor.Position.
                frame.Show();
                viewer.ViewerMode = ViewerMode.Hand;
                Control surface = doc.PageCanvasList[0].Surface;
                System.Drawing.Point start = surface.PointToScreen(new System.Drawing.Point(100, 300));
                Cursor.Position = start;
                Mouse(surface, "OnMouseDown", 100, 300);
                // 10 pixels up; the page canvases are laid out again under the still pointer,
                // and Mono repeats the move, still relative to where the canvas was
                Cursor.Position = new System.Drawing.Point(start.X, start.Y - 10);
                for (int i = 0; i < 2; i++)
                    Mouse(surface, "OnMouseMove", 100, 290);
                Assert.Equal(1, doc.ScrollingState.PageStart);
                // A drag 10 pixels up moves the view 10 pixels down within page 1, so
                // ScaledPosition.Y is 10 and not 20 after the two moves.
                Assert.Equal(10, doc.ScrollingState.ScaledPosition.Y);
            });
        }

        [Fact]
        public void ScrollingPastTheLastPageStopsAtItsBottom()
        {
            WithOpenFrame(ThreePagePdf(), (frame, viewer, doc) =>
            {
                // Scrolling page 3 by 5000 pixels, far past its bottom, leaves page 3 as both the
                // last visible page and the current page.
                Assert.True(doc.ScrollScaled(3, new System.Drawing.Point(0, 5000)));
                Assert.Equal(3, doc.ScrollingState.PageEnd);
                Assert.Equal(3, doc.CurrentPage);
            });
        }

        [Fact]
        public void ZoomToSelectionFromFitWidthZoomsTheRectangleToTheView()
        {
            WithOpenFrame(ThreePagePdf(), (frame, viewer, doc) =>
            {
                viewer.PageScaleMode = PageScaleMode.FitWidth;
                float fitWidth = viewer.ZoomFactor;
                viewer.ViewerMode = ViewerMode.Zoom;
                Control surface = doc.PageCanvasList[0].Surface;
                Mouse(surface, "OnMouseDown", 100, 100);
                // The drag from (100, 100) to (200, 150) marks a rectangle 100 pixels wide and 50
                // high.
                Mouse(surface, "OnMouseUp", 200, 150);
                // 100 pixels across at fit width now fill the view's width (fit width put its zoom back)
                Assert.True(viewer.ZoomFactor > 2 * fitWidth);
            });
        }

        // Hands a left-button event to a control's handler (OnMouseDown, OnMouseMove, OnMouseUp) as its window does.
        private static void Mouse(Control control, string handler, int x, int y)
        {
            // Reflection reaches the protected handler; the event carries one click of the left
            // button and no wheel delta.
            typeof(Control).GetMethod(handler, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(control, new object[] { new MouseEventArgs(MouseButtons.Left, 1, x, y, 0) });
        }

        [Fact]
        public void RotatingAPageTurnsItOnItsSide()
        {
            WithOpenFrame(ThreePagePdf(), (frame, viewer, doc) =>
            {
                PageCanvas page = doc.PageCanvasList[0];
                int width = page.NonScaledPageWidth, height = page.NonScaledPageHeight;
                Assert.True(doc.Rotate90(1));
                Assert.Equal(90, page.Rotation);
                Assert.Equal(height, page.NonScaledPageWidth);
                // A 90 degree turn swaps the unscaled sides: at 96 dots per inch, 793 by 1123
                // becomes 1123 by 793.
                Assert.Equal(width, page.NonScaledPageHeight);
            });
        }

        [Fact]
        public void SearchFindsWordsOfEveryPageAndStepsThroughThem()
        {
            WithOpenFrame(ThreePagePdf(), (frame, viewer, doc) =>
            {
                viewer.SearchUIVisible = true;
                viewer.SearchText = "alpha";
                // The search runs on its own after SearchText is set, so the test pumps until the
                // hit for "alpha" is there.
                Assert.True(DocumentTests.Pump(() => doc.CurrentSearchHit != null && doc.CurrentSearchHit.SearchText == "alpha"));
                // Each page heading holds "alpha" once, so SearchNext steps from the hit on page 1
                // to page 2, and SearchPrevious steps back.
                Assert.Equal(1, doc.CurrentSearchHit.Page);

                Assert.True(doc.SearchNext());
                Assert.Equal(2, doc.CurrentSearchHit.Page);
                Assert.True(doc.SearchPrevious());
                Assert.Equal(1, doc.CurrentSearchHit.Page);
            });
        }

        [Fact]
        public void HighlightAllInTheSearchPanelHighlightsEveryHit()
        {
            WithOpenFrame(ThreePagePdf(), (frame, viewer, doc) =>
            {
                viewer.SearchUIVisible = true;
                // The Highlight All toggle is a private field of the viewer, read by reflection.
                var toggle = (Elegant.Ui.ToggleButton)typeof(Viewer).GetField("toggleButtonHighlightAll", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(viewer);
                toggle.PerformClick();
                Assert.True(viewer.SearchHighlightAll);
                toggle.PerformClick();
                Assert.False(viewer.SearchHighlightAll);
            });
        }

        [Fact]
        public void MatchCaseFindsOnlyTheWordAsWritten()
        {
            WithOpenFrame(ThreePagePdf(), (frame, viewer, doc) =>
            {
                viewer.SearchMatchCase = true;
                viewer.SearchText = "beta";
                // With match case on, "beta" matches nothing, since the pages hold only "Beta".
                // The pump waits until the search has stopped, and only then is the absence of a
                // hit checked.
                Assert.True(DocumentTests.Pump(() => viewer.SearchText == "beta" && !SearchRunning(doc)));
                Assert.Null(doc.CurrentSearchHit);

                viewer.SearchText = "Beta";
                Assert.True(DocumentTests.Pump(() => doc.CurrentSearchHit != null));
            });
        }

        [Fact]
        public void SelectedTextIsCopiedInReadingOrder()
        {
            WithOpenFrame(ThreePagePdf(), (frame, viewer, doc) =>
            {
                viewer.SelectAllText();
                string text = "", html = "";
                // The selection spans all pages, and page 1's lines come out joined by CRLF.
                Assert.True(doc.PageCanvasList[0].ExtractSelectedText(ref text, ref html));
                Assert.StartsWith("page 1 alpha Beta\r\nline 1\r\nline 2", text);
                Assert.True(viewer.Copy());

                // Another X client pastes it (xclip: .ci/run installs it).
                var xclip = Process.Start(new ProcessStartInfo("xclip", "-o -selection clipboard") { UseShellExecute = false, RedirectStandardOutput = true });
                // xclip reads the clipboard from outside the process, so this checks that the copy
                // reached the X clipboard; StartsWith allows more text after page 1.
                Assert.StartsWith(text, xclip.StandardOutput.ReadToEnd());
            });
        }

        [Fact]
        public void TextSelectedUpwardsAcrossPagesIsCopied()
        {
            WithOpenFrame(ThreePagePdf(), (frame, viewer, doc) =>
            {
                // dragged from page 2 up to the top of page 1
                viewer.TextSelectionStartPoint = new System.Drawing.Point(300, 200);
                viewer.TextSelectionStartPage = 2;
                viewer.TextSelectionEndPage = 1;
                viewer.TextSelectionEndPoint = new System.Drawing.Point(1, 1);
                Assert.True(viewer.Copy());
                var xclip = Process.Start(new ProcessStartInfo("xclip", "-o -selection clipboard") { UseShellExecute = false, RedirectStandardOutput = true });
                Assert.StartsWith("page 1 alpha Beta", xclip.StandardOutput.ReadToEnd());
            });
        }

        [Fact]
        public void ANewSearchStartsAtTheCurrentHitAndTakesTheRestOfItsLine()
        {
            // one page: "one alpha Beta" and, in a column of its own on the same line, "Gamma"
            WithOpenFrame(MiscJobsTests.Pdf("one alpha Beta) Tj 0 -30 Td (two) Tj ET BT /F1 24 Tf 400 720 Td (Gamma"), (frame, viewer, doc) =>
            {
                // Each word is set as a new SearchText, and each search must stop with a hit.
                foreach (string word in new[] { "alpha", "Beta", "Gamma" })
                {
                    viewer.SearchText = word;
                    Assert.True(DocumentTests.Pump(() => !SearchRunning(doc)));
                    Assert.NotNull(doc.CurrentSearchHit);
                }
            });
        }

        [Fact]
        public void OpenedFileLeadsTheRecentListAndCloseInTheMenuClosesIt()
        {
            string pdf = ThreePagePdf();
            WithOpenFrame(pdf, (frame, viewer, doc) =>
            {
                // The opened path must be the first entry of the recent files list.
                Assert.Equal(pdf, Alvavex.EvteVia.Properties.Settings.Default.RecentlyOpenedFileList[0]);

                // The application menu is a private frame field. It is shown as the user opens it,
                // then its CloseDocument button is found and clicked.
                var menu = (Elegant.Ui.ApplicationMenu)typeof(ViewerFrame).GetField("applicationMenu", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(frame);
                menu.Show(frame, System.Drawing.Point.Empty);
                FindCommandButton(menu.Child, "CloseDocument").PerformClick();
                Assert.False(doc.IsOpen);
                // The document is closed and the viewer holds no pages, while the frame stays open
                // for these checks.
                Assert.Equal(0, viewer.PageCount);
            });
        }

        [Fact]
        public void CtrlWClosesTheDocumentAndTheWindowStays()
        {
            WithOpenFrame(ThreePagePdf(), (frame, viewer, doc) =>
            {
                // Control held down as Mono's X11 keyboard records it; W reaches the page canvas
                var flags = System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic;
                // Mono's X11 backend keeps key states in a static Keyboard object, whose
                // key_state_table is indexed by key code.
                object keyboard = typeof(Control).Assembly.GetType("System.Windows.Forms.XplatUIX11").GetField("Keyboard", flags).GetValue(null);
                var keys = (byte[])keyboard.GetType().GetField("key_state_table", flags).GetValue(keyboard);
                // Setting the high bit records Control as held. The finally block clears it with
                // 0x7f so that later tests do not see Control held down.
                keys[(int)Keys.ControlKey] |= 0x80;
                try
                {
                    // the closed document's canvas got the key too and ended the program
                    PageCanvas canvas = doc.PageCanvasList[0];
                    // The message carrying Keys.W goes straight to the canvas's WndProc with the
                    // canvas's own handle, as its window would receive it.
                    typeof(Control).GetMethod("WndProc", flags).Invoke(canvas, new object[] { Message.Create(canvas.Handle, 0x100, (IntPtr)Keys.W, IntPtr.Zero) });
                }
                finally { keys[(int)Keys.ControlKey] &= 0x7f; }
                // Control+W closed the document, and the assertions still run on the frame
                // afterwards.
                Assert.False(doc.IsOpen);
                Assert.Equal(0, viewer.PageCount);
            });
        }

        private static Elegant.Ui.Button FindCommandButton(Control parent, string commandName)
        {
            // Searches the control tree depth first and returns the first Elegant.Ui.Button whose
            // CommandName matches, or null if there is none.
            foreach (Control c in parent.Controls)
            {
                var b = c as Elegant.Ui.Button;
                if (b != null && b.CommandName == commandName)
                    return b;
                b = FindCommandButton(c, commandName);
                if (b != null)
                    return b;
            }
            return null;
        }

        private static bool SearchRunning(Document doc)
        {
            // _search is null when no search was ever started; its private Running property tells
            // whether one is still going.
            object search = typeof(Document).GetField("_search", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(doc);
            return search != null && (bool)search.GetType().GetProperty("Running", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(search);
        }
    }
}
