/*
 * Opens sample files through DocumentTests.Open on a Viewer owned by the test class, then checks
 * the MIME type, page count and unscaled page width the document reports. xUnit builds a new
 * instance, and so a new Viewer, for each test. Dispose closes every open document before
 * disposing the viewer.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using Alvavex.EvteVia;
using Xunit;

namespace EvteVia.Tests
{
    /// <summary>
    /// Opens the other file types through Viewer.Open, as the viewer's Open command does.
    /// </summary>
    public class OpenTypesTests : IDisposable
    {
        private readonly Viewer _viewer = new Viewer();

        private static string Data(string name)
        {
            // Each test gets its own copy with the original extension and a random name, so no
            // test writes to the shared sample in the data folder.
            string file = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + Path.GetExtension(name));
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", name), file);
            return file;
        }

        [Fact]
        public void FaxTiffOpensWithAllItsPages()
        {
            Document doc = DocumentTests.Open(_viewer, Data("two-pages-fax.tif"));

            Assert.Equal(MimeType.TIF, doc.MimeType);
            Assert.Equal(2, doc.PageCount);
            Assert.Equal(850, doc.PageCanvasList[1].NonScaledPageWidth);
        }

        [Fact]
        public void ImageWithoutResolutionIsShownAtScreenResolution()
        {
            string bmp = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".bmp");
            // A 200 by 300 bitmap built in code; the expected width scales its 200 pixels from 96
            // to Global.X_DPI, so 96 gives 200 and 120 gives 250.
            using (var bitmap = new Bitmap(200, 300))
                bitmap.Save(bmp, ImageFormat.Bmp);

            Document doc = DocumentTests.Open(_viewer, bmp);

            Assert.Equal(1, doc.PageCount);
            Assert.Equal(200 * Global.X_DPI / 96, doc.PageCanvasList[0].NonScaledPageWidth);
        }

        [Fact]
        public void XfdfOpensTheDocumentItNamesRelativeToItself()
        {
            string tif = Data("three-pages.tif");
            // The XFDF goes beside the TIFF and names it by file name only, so a successful open
            // shows that the href is resolved against the XFDF's own folder.
            string xfdf = Path.ChangeExtension(tif, ".xfdf");
            File.WriteAllText(xfdf, "<?xml version=\"1.0\" encoding=\"UTF-8\"?><xfdf xmlns=\"http://ns.adobe.com/xfdf/\">"
                + "<f href=\"" + Path.GetFileName(tif) + "\"/><fields/></xfdf>");

            Document doc = DocumentTests.Open(_viewer, xfdf);

            Assert.Equal(MimeType.TIF, doc.MimeType);
            Assert.Equal(3, doc.PageCount);
            Assert.Equal(xfdf, doc.XfdfFilename);
        }

        public void Dispose()
        {
            _viewer.CloseOpenDocuments();
            _viewer.Dispose();
        }
    }
}
