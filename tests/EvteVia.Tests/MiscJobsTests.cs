/*
 * Runs larger viewer jobs through public and private members. These cover text recognition of
 * image pages and image-only PDFs, saving the options dialog into user settings, stationery under
 * saved and shown pages, keeping an encrypted stationery file out of the gallery, and signing a
 * field with a pad. Inputs are generated on the fly: a PNG with known words, minimal PDFs from
 * Pdf, and copies made with the img2pdf and qpdf tools. Results are checked by searching page
 * text, counting dark pixels or extracting text with pdftotext. Private fields and methods are
 * reached through reflection.
 */
using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Alvavex.EvteVia;
using Xunit;

namespace EvteVia.Tests
{
    /// <summary>
    /// Text recognition of image pages and the options dialog, run through the viewer's classes.
    /// </summary>
    public class MiscJobsTests
    {
        static MiscJobsTests()
        {
            // see StartTests: PluginsInstaller needs the entry assembly
            if (Assembly.GetEntryAssembly() == null)
                AppDomain.CurrentDomain.ExecuteAssembly(typeof(ViewerFrame).Assembly.Location, new[] { "-u", "none" });
        }

        // A 150 dpi page image with the words "Invoice number 4711".
        private static string WordsPng()
        {
            string png = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".png");
            // 1240 x 1754 pixels at 150 dpi is about 8.27 x 11.69 inches, the size of an A4 page.
            using (var bmp = new Bitmap(1240, 1754))
            using (Graphics g = Graphics.FromImage(bmp))
            {
                bmp.SetResolution(150, 150);
                g.Clear(Color.White);
                g.DrawString("Invoice number 4711", new Font(FontFamily.GenericSansSerif, 40), Brushes.Black, 150, 300);
                bmp.Save(png, System.Drawing.Imaging.ImageFormat.Png);
            }
            return png;
        }

        [Fact]
        public void AnImagePageGetsASearchableTextLayerFromTheOcr()
        {
            string png = WordsPng();
            var form = new Form();
            Viewer viewer = DocumentTests.Shown(form);
            viewer.OcrFirstCheck = false;
            viewer.OcrEnabled = true;
            Document doc = DocumentTests.Open(viewer, png);

            // painting the page without text queues it for recognition
            DocumentTests.Pump(() => doc.PageCanvasList[0].TextViewBaseList.Count > 0, 60);
            Assert.True(viewer.OcrInstalled);
            int hits = 0;
            // Search reports hits through the ref argument, and the one occurrence of 4711 on the
            // page gives 1.
            Assert.True(doc.PageCanvasList[0].Search("4711", false, 0, ref hits, PointF.Empty, true));
            Assert.Equal(1, hits);
            viewer.CloseOpenDocuments();
            form.Close();
        }

        [Fact]
        public void AnImageOnlyPdfGetsASearchableTextLayerFromTheOcr()
        {
            string png = WordsPng();
            // img2pdf receives the same PNG twice, so both pages of the PDF hold the same words.
            System.Diagnostics.Process.Start("img2pdf", png + " " + png + " -o " + png + ".pdf").WaitForExit();
            var form = new Form();
            Viewer viewer = DocumentTests.Shown(form);
            viewer.OcrFirstCheck = false;
            viewer.OcrEnabled = true;
            Document doc = DocumentTests.Open(viewer, png + ".pdf");

            // page 2 is never painted: its record's image flag alone queues it for recognition
            Assert.True(DocumentTests.Pump(() => doc.PageCanvasList[1].TextViewBaseList.Count > 0, 60));
            int hits = 0;
            Assert.True(doc.PageCanvasList[1].Search("4711", false, 0, ref hits, PointF.Empty, true));
            viewer.CloseOpenDocuments();
            form.Close();
        }
    
        private static T Field<T>(object o, string name)
        {
            // GetField returns null for an unknown name, so a wrong name fails here with a
            // NullReferenceException.
            return (T)o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
        }

        [Fact]
        public void OkInTheOptionsDialogSavesItsTabsToTheUserSettings()
        {
            var settings = Alvavex.EvteVia.Properties.Settings.Default;
            // The current language, e-mail and registry path are saved first so that the finally
            // block can restore them.
            string language = settings.Language, mail = settings.EMail, registry = Environment.GetEnvironmentVariable("MONO_REGISTRY_PATH");
            // Points the Mono registry path at a new temporary location for the duration of the
            // test.
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(Path.GetTempPath(), Path.GetRandomFileName()));
            try
            {
                settings.Language = "de";
                var dialog = new GlobalOptions(new Viewer());
                Field<Elegant.Ui.TextBox>(dialog, "m_Email").Text = "me@example.org";
                // The radio button is named rbFrensh as it stands, and selecting it is expected to
                // store the language "fr".
                Field<Elegant.Ui.RadioButton>(dialog, "rbFrensh").Checked = true;

                // The private OK handler is invoked directly with a null sender, so the dialog is
                // never shown.
                typeof(GlobalOptions).GetMethod("btnOK_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(dialog, new object[] { null, EventArgs.Empty });

                // Reload rereads the stored settings, so the asserts check what OK saved rather
                // than values still in memory.
                settings.Reload();
                Assert.Equal("me@example.org", settings.EMail);
                Assert.Equal("fr", settings.Language);
                Assert.True(dialog.LanguageChanged());
            }
            finally
            {
                // Restoring and saving the old values keeps later runs from starting with the
                // test's settings.
                settings.Language = language;
                settings.EMail = mail;
                settings.Save();
                Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", registry);
            }
        }
    
        // A one-page PDF with the given text (a content stream with one text line).
        internal static string Pdf(string text)
        {
            string file = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".pdf");
            // BT and ET enclose a text object, Tf selects font F1 at 24 points, Td moves to (72,
            // 720) and Tj shows the string.
            string content = "BT /F1 24 Tf 72 720 Td (" + text + ") Tj ET";
            string[] objects = { "<< /Type /Catalog /Pages 2 0 R >>", "<< /Type /Pages /Kids [3 0 R] /Count 1 >>",
                "<< /Type /Page /Parent 2 0 R /MediaBox [0 0 595 842] /Contents 4 0 R /Resources << /Font << /F1 5 0 R >> >> >>",
                "<< /Length " + content.Length + " >>\nstream\n" + content + "\nendstream",
                "<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica >>" };
            var pdf = new System.Text.StringBuilder("%PDF-1.4\n");
            var offsets = new int[objects.Length];
            for (int i = 0; i < objects.Length; i++)
            {
                // Offsets count characters, which match bytes here because the generated PDF is
                // plain ASCII.
                offsets[i] = pdf.Length;
                pdf.Append(i + 1).Append(" 0 obj\n").Append(objects[i]).Append("\nendobj\n");
            }
            int xref = pdf.Length;
            // Entry 0 is the free head entry with generation 65535, and each object adds a 20-byte
            // line of a 10-digit offset, generation 00000 and n. Five objects therefore give 6
            // entries and /Size 6.
            pdf.Append("xref\n0 ").Append(objects.Length + 1).Append("\n0000000000 65535 f \n");
            foreach (int o in offsets)
                pdf.Append(o.ToString("D10")).Append(" 00000 n \n");
            // startxref points at the offset where the xref section begins, captured before it was
            // appended.
            pdf.Append("trailer\n<< /Size ").Append(objects.Length + 1).Append(" /Root 1 0 R >>\nstartxref\n").Append(xref).Append("\n%%EOF\n");
            File.WriteAllText(file, pdf.ToString());
            return file;
        }

        [Fact]
        public void ChosenStationeryLiesUnderTheSavedPage()
        {
            string paper = Pdf("LETTERHEAD"), second = Pdf("SECOND PAPER"), target = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".pdf");
            Viewer viewer = AnnotationJobsTests.OpenCopy("three-pages.pdf", out Document doc);
            viewer.NativeDllsPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "win64");

            viewer.StationeryManager.RequestStationeryMetafile(paper, 1, 1);
            viewer.StationeryManager.RequestStationeryMetafile(second, 1, 2);
            // The property groups target pages per paper file: two files on pages 1 and 2 give
            // "{1};paper;{2};second", and the next test shows one file on pages 1 and 2 as
            // "{1;2};paper".
            Assert.Equal("{1};" + paper + ";{2};" + second, viewer.StationeryManager.BuildProperty());
            Assert.True(viewer.SaveAs(target));

            // pdftotext with -f n -l n extracts only page n, and "-" sends the text to standard
            // output.
            Func<int, string> page = nr => System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo("pdftotext", "-f " + nr + " -l " + nr + " " + target + " -")
                { UseShellExecute = false, RedirectStandardOutput = true }).StandardOutput.ReadToEnd();
            Assert.Contains("LETTERHEAD", page(1));
            Assert.Contains("page one text", page(1));
            Assert.Contains("SECOND PAPER", page(2));
            viewer.CloseOpenDocuments();
        }
    
        [Fact]
        public void EachPageOfATwoPagePaperLiesUnderItsOwnPage()
        {
            string paper = NativeModuleTests.TextPdf("PAPER ONE" + new string('\n', 49) + "PAPER TWO", null);
            string target = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".pdf");
            Viewer viewer = AnnotationJobsTests.OpenCopy("three-pages.pdf", out Document doc);
            viewer.NativeDllsPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "win64");

            viewer.StationeryManager.RequestStationeryMetafile(paper, 1, 1);
            viewer.StationeryManager.RequestStationeryMetafile(paper, 2, 2);
            Assert.Equal("{1;2};" + paper, viewer.StationeryManager.BuildProperty());
            Assert.True(viewer.SaveAs(target));
            Assert.Contains("PAPER TWO", System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo("pdftotext", "-f 2 -l 2 " + target + " -")
                { UseShellExecute = false, RedirectStandardOutput = true }).StandardOutput.ReadToEnd());
            viewer.CloseOpenDocuments();
        }

        private static int DarkPixels(Control surface)
        {
            int dark = 0;
            using (var shown = new Bitmap(surface.Width, surface.Height))
            {
                surface.DrawToBitmap(shown, new Rectangle(Point.Empty, shown.Size));
                // Every second pixel is sampled in both directions, a quarter of the surface, and
                // a brightness below 0.5 counts as dark.
                for (int y = 0; y < shown.Height; y += 2)
                    for (int x = 0; x < shown.Width; x += 2)
                        if (shown.GetPixel(x, y).GetBrightness() < 0.5f)
                            dark++;
            }
            return dark;
        }

        [Fact]
        public void ChosenStationeryIsShownUnderThePage()
        {
            var form = new Form();
            Viewer viewer = DocumentTests.Shown(form);
            // Answering No to every message box keeps a prompt from blocking the test.
            viewer.OnMessageBoxShow += (s, e) => DialogResult.No;
            bool completed = false;
            viewer.OnFileCompleted += (s, e) => completed = true;
            viewer.Open(Pdf("Dear customer"));
            DocumentTests.Pump(() => completed);
            PageCanvas page = viewer.CurrentDocument.PageCanvasList[0];
            int withoutPaper = DarkPixels(page.Surface);

            viewer.StationeryManager.RequestStationeryMetafile(Pdf("LETTERHEAD OF THE COMPANY"), 1, 1);
            // The stationery appears on the page only later, so messages are pumped until the page
            // holds its metafile.
            DocumentTests.Pump(() => page.StationeryMetafile != null);

            // More dark pixels than before means the letterhead text is now painted on the page.
            Assert.True(DarkPixels(page.Surface) > withoutPaper);
            viewer.CloseOpenDocuments();
            form.Close();
        }

        [Fact]
        public void APasswordProtectedPdfAddedAsStationeryIsLeftOutOfTheGallery()
        {
            string paper = Pdf("LETTERHEAD"), locked = paper + ".locked.pdf";
            // qpdf encrypts the copy with the user password "user", the owner password "owner" and
            // a 256-bit key.
            System.Diagnostics.Process.Start("qpdf", "--encrypt user owner 256 -- " + paper + " " + locked).WaitForExit();
            var frame = new ViewerFrame(true);
            frame.Viewer.NativeDllsPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "win64");
            DocumentTests.Open(frame.Viewer, Pdf("Dear customer"));
            var gallery = Field<Elegant.Ui.Gallery>(frame, "galleryStationeryPaper");
            int items = gallery.Items.Count;

            // AddStationery is private and receives a list holding only the locked file, so an
            // unchanged item count means the file was left out.
            typeof(ViewerFrame).GetMethod("AddStationery", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(frame, new object[] { new System.Collections.Generic.List<string> { locked } });

            Assert.Equal(items, gallery.Items.Count);
            frame.Viewer.CloseOpenDocuments();
            frame.Dispose();
        }

        [Fact]
        public void ASignatureFieldTakenIntoEditModeIsSignedWithThePad()
        {
            string pen = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            File.WriteAllText(pen, "10 50\n40 20\n70 50\n\n20 60\n60 60\n");
            string pad = Environment.GetEnvironmentVariable("COMOD_PAD");
            // The previous COMOD_PAD value is kept in pad and restored in finally, so later tests
            // see the environment unchanged.
            Environment.SetEnvironmentVariable("COMOD_PAD", pen);
            var form = new Form();
            try
            {
                Viewer viewer = DocumentTests.Shown(form);
                Document doc = DocumentTests.Open(viewer, Pdf("Please sign here"));
                // The unsigned bytes are kept to show later that signing rewrote the document's
                // file.
                byte[] unsigned = File.ReadAllBytes(doc.Filename);
                // signotec captures on the field itself (other pads open the name/reason dialog)
                viewer.PadConfiguration = PadConfigurationManager.GetConfiguration("signotec");
                FormSignature field = doc.ViewerForm.CreatePadSignField(1, new Rectangle(100, 200, 200, 60));
                // The field is rendered once on the page surface before it is switched to edit
                // mode.
                using (Graphics g = doc.PageCanvasList[0].Surface.CreateGraphics())
                    field.Render(doc.PageCanvasList[0].Surface, 1f, g, doc.FontCache);

                // Switching to edit mode must succeed, and the asserts that follow show it signed
                // the file and flagged the viewer for a reload.
                Assert.True(field.ChangeState(FormFieldMode.Edit));

                Assert.True(viewer.NeedReload);
                Assert.NotEqual(unsigned, File.ReadAllBytes(doc.Filename));
                viewer.CloseOpenDocuments();
            }
            finally
            {
                form.Close();
                Environment.SetEnvironmentVariable("COMOD_PAD", pad);
            }
        }
    }
}
