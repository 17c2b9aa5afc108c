/*
 * Converts a temporary text file to PDF through the shared Viewer and checks the output bytes for
 * markers that the PdfConvert* settings should produce. Each test sets those settings first and
 * then calls Convert. Convert opens the text, listens for the viewer's UI events, starts the
 * conversion and pumps messages until a success event for the PDF conversion reports the output
 * path. The PDF is read back as ASCII so the asserts can search it for PDF keywords. xUnit creates
 * one instance per test, so Dispose closes the documents and the viewer after every test.
 */
using System;
using System.IO;
using System.Text;
using Alvavex.EvteVia;
using Xunit;

namespace EvteVia.Tests
{
    /// <summary>
    /// Convert to PDF (Convert tab, Create PDF) of an open text document, with the viewer's
    /// PdfConvert* settings.
    /// </summary>
    public class ConvertTests : IDisposable
    {
        private readonly Viewer _viewer = new Viewer();
        /// <summary>
        /// Only the UI event handler sets this, and it stays null until the conversion succeeds,
        /// which is the condition Convert pumps for.
        /// </summary>
        private string _converted;

        private string Convert(out Document doc)
        {
            string text = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".txt");
            File.WriteAllText(text, "converted text\r\n");
            doc = DocumentTests.Open(_viewer, text);
            _viewer.OnUIEvent += (s, e) =>
            {
                // The event also fires for other actions and outcomes, so only a success of the
                // PDF conversion is taken, and its Tag carries the output path.
                if (e.EventType == UIEvent.Success && (UIAction)e.PropertyValue == UIAction.PDFConversion)
                    _converted = (string)e.Tag;
            };
            // ConvertToPDF only starts the job, and the file path arrives later through the event
            // handled above.
            Assert.True(doc.ConvertToPDF());
            DocumentTests.Pump(() => _converted != null);
            // The PDF is expected beside the text with only the extension changed, so a temporary
            // abc.txt gives abc.pdf in the same folder.
            Assert.Equal(Path.ChangeExtension(text, ".pdf"), _converted);
            return Encoding.ASCII.GetString(File.ReadAllBytes(_converted));
        }

        [Fact]
        public void TextDocumentBecomesAPdfOfTheChosenVersionBesideIt()
        {
            _viewer.PdfConvertPDFVersion = PDFVersion.PDFv1_4;
            Document doc;
            string pdf = Convert(out doc);

            Assert.StartsWith("%PDF-1.4", pdf);
            Assert.Equal(MimeType.TEXT, doc.MimeType);   // the text document stays open
        }

        [Fact]
        public void OwnerPasswordEncryptsTheResult()
        {
            _viewer.PdfConvertOwnerPasswordActive = true;
            _viewer.PdfConvertOwnerPassword = "owner";
            Document doc;
            string pdf = Convert(out doc);

            Assert.Contains("/Encrypt", pdf);
        }

        [Fact]
        public void AllUsedFontsAreEmbedded()
        {
            _viewer.PdfConvertEmbedFonts = PDFFontEmbedding.AllUsedFonts;
            Document doc;
            string pdf = Convert(out doc);

            Assert.Contains("/FontFile", pdf);
        }

        public void Dispose()
        {
            _viewer.CloseOpenDocuments();
            _viewer.Dispose();
        }
    }
}
