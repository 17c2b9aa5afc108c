/*
 * Drives the viewer's annotation features end to end. Each test opens a PDF or TIFF and draws
 * annotations by feeding mouse-down and mouse-up points to an AnnotationEngine bound to one page
 * canvas. It then saves, reopens or applies them and checks the outcome. Files are always
 * temporary copies or conversions under the temp folder, so saving never touches the data folder
 * beside the test assembly. Outcomes are read from the document model (layers, annotations,
 * status), from rendered pixels, or from the output of FormJobsTests.Qpdf and the command-line
 * tools pdftotext, convert and img2pdf, which must be found on the path. Tests that need real
 * focus or repaints show a form and pump its messages through the DocumentTests helpers.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Alvavex.EvteVia;
using Alvavex.EvteVia.Annotation;
using Xunit;

namespace EvteVia.Tests
{
    /// <summary>
    /// Annotation jobs on a PDF opened through Viewer.Open (pages from the toolbox stand-in).
    /// </summary>
    public class AnnotationJobsTests
    {
        // a copy of data/<name> opened the way the viewer opens a file; messages pumped until done
        internal static Viewer OpenCopy(string name, out Document doc)
        {
            // The random name keeps tests apart, so a sidecar such as file.xfdf written by one
            // test is never found by another; the source's extension is kept, so a .tif copy stays
            // a TIFF.
            string file = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + Path.GetExtension(name));
            // Copying matters because several tests save into the opened file or beside it; the
            // data folder under the test assembly stays unchanged.
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", name), file);
            return Open(file, out doc);
        }

        internal static Viewer Open(string file, out Document doc)
        {
            var viewer = new Viewer();
            // CreateControl makes the viewer a live control without placing it on any form, before
            // DocumentTests.Open loads the file into it.
            viewer.CreateControl();
            doc = DocumentTests.Open(viewer, file);
            return viewer;
        }

        [Fact]
        public void LayersPaneListsTheLayerOfTheOpenedDocument()
        {
            Viewer viewer = OpenCopy("three-pages.pdf", out Document doc);
            // The pane's entries are reached by fixed child indexes, so a change to the pane's
            // nesting breaks this line before any assertion runs.
            Control flow = viewer.outlookNavBar.LayersList.Controls[0].Controls[0];   // panelUI, flowLayout

            // Assert.Single fails unless exactly one entry is listed, and Assert.Same demands that
            // the entry wrap the very layer object of the document, not an equal copy.
            Assert.Same(doc.Layers[0], ((Layer)Assert.Single(flow.Controls)).AnnotationLayer);
            doc.Close();
        }

        [Fact]
        public void NoteDrawnOnAPageIsSavedBesideThePdfAndLoadedWithIt()
        {
            Viewer viewer = OpenCopy("three-pages.pdf", out Document doc);
            // The save type is chosen before drawing; with SaveIntoXfdf the test expects Save to
            // write a sidecar named after the PDF plus .xfdf, as checked below.
            viewer.AnnotationSaveType = AnnotationSaveType.SaveIntoXfdf;
            var engine = new AnnotationEngine(viewer) { PageCanvas = doc.PageCanvasList[0], AnnoTypeId = AnnotationType.Note };

            // The press at (100,100) and release at (200,160) on the first page canvas give the
            // note a box 100 wide and 60 high.
            engine.OnMouseDown(new PageCanvasEventArgs(100, 100));
            engine.OnMouseUp(new PageCanvasEventArgs(200, 160));
            // The note editor is closed before saving; the note itself is expected to stay in the
            // layer and be saved.
            engine.ClearNoteEditor();
            Assert.True(viewer.Save());
            string file = doc.Filename;
            doc.Close();

            Assert.True(File.Exists(file + ".xfdf"));
            // Open, not OpenCopy, reopens the same path, so the .xfdf beside it is the one read
            // back; no load call follows, so the sidecar must be picked up by opening alone.
            Open(file, out Document reopened);
            AnnotationElement note = Assert.Single(reopened.Layers[0].Annotations);
            Assert.Equal(AnnotationType.Note, note.Type);
            // The note was drawn on PageCanvasList[0], yet its Page is 1: the canvas list counts
            // from 0 and annotation pages count from 1.
            Assert.Equal(1, note.Page);
            reopened.Close();
        }

        [Fact]
        public void NoteInAHalfPointFontComesBackFromTheAnnoFile()
        {
            Viewer viewer = OpenCopy("three-pages.pdf", out Document doc);
            viewer.AnnotationSaveType = AnnotationSaveType.SaveIntoAnno;
            // 10.5 lies between whole sizes, so a round trip that truncated or rounded the size
            // would give 10 or 11 and fail the check below.
            viewer.NoteFontSize = 10.5f;
            var engine = new AnnotationEngine(viewer) { PageCanvas = doc.PageCanvasList[0], AnnoTypeId = AnnotationType.Note };

            engine.OnMouseDown(new PageCanvasEventArgs(100, 100));
            engine.OnMouseUp(new PageCanvasEventArgs(200, 160));
            engine.ClearNoteEditor();
            Assert.True(viewer.Save());
            string file = doc.Filename;
            doc.Close();

            // Unlike the xfdf case, the .anno file is loaded by an explicit LoadAnnoFromFile call
            // after opening. SelectMany over all layers lets the check pass whichever layer the
            // note lands in, while Assert.Single still demands exactly one annotation in total.
            Open(file, out Document reopened).LoadAnnoFromFile();
            Assert.Equal(10.5f, Assert.Single(reopened.Layers.SelectMany(l => l.Annotations)).Font.Size);
            reopened.Close();
        }

        [Fact]
        public void RectangleSavedIntoAnImagePdfJoinsThePageAndKeepsItsImage()
        {
            string file = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".pdf");
            // img2pdf turns the two-page TIFF into a PDF whose pages are images; WaitForExit makes
            // sure the file is complete before the viewer opens it.
            Process.Start("img2pdf", Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", "two-pages-fax.tif") + " -o " + file).WaitForExit();
            Viewer viewer = Open(file, out Document doc);
            viewer.AnnotationSaveType = AnnotationSaveType.SaveIntoPdf;
            var engine = new AnnotationEngine(viewer) { PageCanvas = doc.PageCanvasList[0], AnnoTypeId = AnnotationType.Rectangle };
            engine.OnMouseDown(new PageCanvasEventArgs(100, 100));
            engine.OnMouseUp(new PageCanvasEventArgs(200, 160));

            Assert.True(viewer.Save());
            doc.Close();

            string pages = FormJobsTests.Qpdf("--show-pages --with-images " + file);   // "page 1: 9 0 R\n  images:\n    /Im0: ..."
            // Splitting on "/Im0: " gives one piece more than there are occurrences, so 3 pieces
            // mean both pages still list their image after the save.
            Assert.Equal(2, pages.Split(new[] { "/Im0: " }, StringSplitOptions.None).Length - 1);
            // Splitting the first line "page 1: 9 0 R" on spaces gives "page", "1:", "9", …, so
            // index 2 is the object number of page 1; qpdf then shows that page object, which must
            // now carry /Annots.
            Assert.Contains("/Annots", FormJobsTests.Qpdf("--show-object=" + pages.Split(' ')[2] + " " + file));
        }

        [Fact]
        public void ChangingAnExistingAnnotationRecordsTheUserAsModifier()
        {
            Viewer viewer = OpenCopy("three-pages.pdf", out Document doc);
            var engine = new AnnotationEngine(viewer) { PageCanvas = doc.PageCanvasList[0], AnnoTypeId = AnnotationType.Rectangle };
            engine.OnMouseDown(new PageCanvasEventArgs(10, 10));
            engine.OnMouseUp(new PageCanvasEventArgs(60, 60));
            AnnotationElement rect = Assert.Single(doc.Layers[0].Annotations);
            // Status is reset to Unmodified, as for an annotation loaded unchanged, so the
            // assertions below can see that setting a property alone moves it to Modified.
            rect.Status = Alvavex.EvteVia.Archive.ArchiveStatus.Unmodified;

            rect.LineThickness = 4;

            // The modifier is compared with Environment.UserName, so the check holds under
            // whichever account runs the tests.
            Assert.Equal(Environment.UserName, rect.Modifier);
            Assert.Equal(Alvavex.EvteVia.Archive.ArchiveStatus.Modified, rect.Status);
            doc.Close();
        }

        [Fact]
        public void FreetextKeepsItsTextWhenItsEditorLosesFocusOrTheNextOneStarts()
        {
            using (var form = new Form())
            {
                // The viewer sits on a shown form because the freetext editor has to take and lose
                // real keyboard focus; the extra TextBox is where focus goes to end the first
                // edit.
                Viewer viewer = DocumentTests.Shown(form);
                var elsewhere = new TextBox();
                form.Controls.Add(elsewhere);
                string file = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".pdf");
                File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", "three-pages.pdf"), file);
                Document doc = DocumentTests.Open(viewer, file);
                var engine = new AnnotationEngine(viewer) { PageCanvas = doc.PageCanvasList[0], AnnoTypeId = AnnotationType.Freetext };

                engine.OnMouseDown(new PageCanvasEventArgs(100, 100));
                // Focus arrives through the message loop, not at once, so messages are pumped
                // until the editor reports it before any text is typed.
                DocumentTests.Pump(() => engine.FreetextEditor.Focused);
                engine.FreetextEditor.SelectedText = "H";   // typed key by key
                engine.FreetextEditor.SelectedText = "i";
                elsewhere.Focus();

                // Moving focus away must close the editor, so that FreetextEditor becomes null
                // within the Pump limit, and must leave the typed "Hi" in the first annotation.
                Assert.True(DocumentTests.Pump(() => engine.FreetextEditor == null, 5));
                Assert.Equal("Hi", doc.Layers[0].Annotations[0].Content);
                engine.OnMouseDown(new PageCanvasEventArgs(100, 300));
                DocumentTests.Pump(() => engine.FreetextEditor.Focused);
                engine.FreetextEditor.SelectedText = "H";
                engine.FreetextEditor.SelectedText = "o";
                engine.OnMouseDown(new PageCanvasEventArgs(300, 300));   // the focused editor is closed

                // The annotations are in creation order: the two typed ones, then the empty one
                // begun by the last press at (300,300). This shows that starting a new editor
                // commits the focused editor's text rather than dropping it.
                Assert.Equal(new[] { "Hi", "Ho", "" }, doc.Layers[0].Annotations.ConvertAll(a => a.Content));
                doc.Close();
            }
        }

            [Fact]
        public void StampMadeInTheStampEditorIsListedFromTheStampDirectory()
        {
            var editor = new CreateXmlStampForm();
            // Each entry is "field:value"; splitting at ':' gives the private TextBox field to
            // find by reflection and the text to put in it, e.g. m_TxtDisplay gets Approved.
            foreach (var field in new[] { "m_TxtDisplay:Approved", "m_TxtText1:APPROVED" })
                ((TextBox)typeof(CreateXmlStampForm).GetField(field.Split(':')[0], BindingFlags.Instance | BindingFlags.NonPublic).GetValue(editor)).Text = field.Split(':')[1];
            // CreateXml is private and takes no arguments; it returns the stamp's XML built from
            // the fields just filled.
            string xml = (string)typeof(CreateXmlStampForm).GetMethod("CreateXml", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(editor, null);
            string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
            File.WriteAllText(Path.Combine(folder, "approved.stamp"), xml);
            var viewer = new Viewer();

            viewer.StampDirectory = folder;

            // The expected name Approved differs in case from both the file name approved and the
            // text APPROVED, so it can only come from the display field. Setting StampDirectory
            // alone is enough for Stamps to list the file.
            Assert.Equal("Approved", Assert.Single(viewer.Stamps).Name);
        }
            [Fact]
        public void AppliedBlackeningLeavesNoTextUnderItInTheSavedPdf()
        {
            // Page index 0 is marked from (80,20) to (400,75); the trailing "-" makes pdftotext
            // write the saved PDF's text to standard output.
            string text = Output("pdftotext", SaveBlackened("three-pages.pdf", 0, 80, 20, 400, 75) + " -");
            // The text under the mark must be gone from the file, not merely covered, while the
            // unmarked second page keeps its text.
            Assert.DoesNotContain("page one", text);
            Assert.Contains("page two", text);
        }

        /// <summary>
        /// The mark covers (2,2) to (10,10) on page index 2, the third frame. For every frame,
        /// convert prints the intensity at (9,9), inside the mark, and at (12,12), outside it, with
        /// a space between them and ';' after them. Frames 1 and 2 therefore read the same at both
        /// points.
        /// </summary>
        [Fact]
        public void AppliedBlackeningIsBurntIntoItsPageOfTheSavedTiff()
        {
            // inside and outside the mark, per page: only page 3 is black where it was marked
            Assert.Equal("0.12549 0.12549;0.501961 0.501961;0 0.878431;", Output("convert",
                SaveBlackened("three-pages.tif", 2, 2, 2, 10, 10) + " -format \"%[fx:p{9,9}.intensity] %[fx:p{12,12}.intensity];\" info:"));
        }

        [Fact]
        public void AppliedBlackeningIsShownBlackOnItsPage()
        {
            var form = new Form();
            Viewer viewer = DocumentTests.Shown(form);
            string file = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".pdf");
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", "three-pages.pdf"), file);
            Document doc = DocumentTests.Open(viewer, file);
            PageCanvas page = doc.PageCanvasList[0];
            var engine = new AnnotationEngine(viewer) { PageCanvas = page, AnnoTypeId = AnnotationType.Blackening };
            // The mark runs from (80,20) to (400,75) in page coordinates; its centre, about
            // (240,47), is the point sampled below.
            engine.OnMouseDown(new PageCanvasEventArgs(80, 20));
            engine.OnMouseUp(new PageCanvasEventArgs(400, 75));
            AnnotationElement black = Assert.Single(doc.Layers[0].Annotations);

            Assert.True(viewer.BlackeningApply());
            // Applying completes after BlackeningApply returns, so the test waits until the
            // annotation's RedactType reads Applied.
            Assert.True(DocumentTests.Pump(() => black.RedactType == AnnotationRedactType.Applied));
            // The condition is never true, so this pumps messages for the whole limit of 2, giving
            // the page time to repaint.
            DocumentTests.Pump(() => false, 2);
            // the mark is hidden once applied: the page image itself comes from the blackened file
            Assert.True(Brightness(page.Surface, (int)(240 * viewer.ZoomFactor), (int)(47 * viewer.ZoomFactor)) < 0.2f);
            viewer.CloseOpenDocuments();
            form.Close();
        }

        /// <summary>
        /// Renders the surface control into a bitmap of its own size with DrawToBitmap and returns
        /// the HSL brightness of one pixel, from 0 for black to 1 for white. A point outside the
        /// surface makes GetPixel throw.
        /// </summary>
        private static float Brightness(Control surface, int x, int y)
        {
            using (var shown = new System.Drawing.Bitmap(surface.Width, surface.Height))
            {
                surface.DrawToBitmap(shown, new System.Drawing.Rectangle(0, 0, shown.Width, shown.Height));
                return shown.GetPixel(x, y).GetBrightness();
            }
        }

        [Fact]
        public void CutWithNoAnnotationSelectedCutsNothing()
        {
            Viewer viewer = OpenCopy("three-pages.pdf", out Document doc);
            // The document is freshly opened and nothing has been drawn, so no annotation can be
            // selected.
            Assert.False(viewer.Cut());
            doc.Close();
        }

        // marks the rectangle on a page of a copy of data/<name>, applies it and saves as a new file
        private static string SaveBlackened(string name, int page, int x1, int y1, int x2, int y2)
        {
            Viewer viewer = OpenCopy(name, out Document doc);
            var engine = new AnnotationEngine(viewer) { PageCanvas = doc.PageCanvasList[page], AnnoTypeId = AnnotationType.Blackening };
            engine.OnMouseDown(new PageCanvasEventArgs(x1, y1));
            engine.OnMouseUp(new PageCanvasEventArgs(x2, y2));
            // Assert.Single makes sure exactly one mark was drawn before it is applied.
            AnnotationElement black = Assert.Single(doc.Layers[0].Annotations);

            Assert.True(viewer.BlackeningApply());
            // Unlike the on-screen test, Pump's result is not asserted here; the save below runs
            // once the mark reads Applied or Pump gives up.
            DocumentTests.Pump(() => black.RedactType == AnnotationRedactType.Applied);
            // The target keeps the whole source name and appends -black plus the source extension,
            // e.g. x.pdf becomes x.pdf-black.pdf, so the TIFF case is saved as a TIFF again.
            string target = doc.Filename + "-black" + Path.GetExtension(name);
            Assert.True(viewer.SaveAs(target));
            doc.Close();
            return target;
        }

        private static string Output(string tool, string arguments)
        {
            // Redirecting standard output requires UseShellExecute to be false; ReadToEnd then
            // blocks until the tool closes its output, so the returned text is complete.
            return Process.Start(new ProcessStartInfo(tool, arguments) { RedirectStandardOutput = true, UseShellExecute = false }).StandardOutput.ReadToEnd();
        }
    }
}
