/*
 * Drives the native format, PDF toolbox and OCR modules in the win64 folder next to the test
 * assembly through their managed wrappers. TextPdf turns plain text into a PDF with a format job,
 * and each toolbox test then feeds that PDF to a toolbox job. A toolbox job runs in a fixed order:
 * JobCreate, properties set by name, JobJoin to run it, JobGetProperty to read results, and
 * JobFree to release the handle. Native callbacks are passed either as delegates or as the decimal
 * text of a function pointer, and they receive output or page data while the join runs.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using de.alvavex.comod;
using Xunit;

namespace EvteVia.Tests
{
    // The 003 wrappers against the native stand-ins (stubs/native), which .ci/test builds into win64/.
    public class NativeModuleTests
    {
        /// <summary>
        /// Called once per web view page with a pointer to that page's data and the CallbackPointer
        /// value as userData; the test reads an int at byte offset 12 of the page data.
        /// </summary>
        delegate int ViewCallback(IntPtr startPage, IntPtr userData);
        /// <summary>
        /// Receives output in chunks, each a pointer plus a byte count; the collectors below copy
        /// every chunk into a stream and return 1.
        /// </summary>
        delegate int MemoryCallback(IntPtr data, UIntPtr length, IntPtr userData, IntPtr error);

        /// <summary>
        /// Resolves the module against the test's base directory, so the native DLLs must sit in
        /// its win64 subfolder; the backslash separator is fixed in the string.
        /// </summary>
        internal static string Module(string name) { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "win64\\" + name); }
        /// <summary>
        /// Only builds a random name with the given extension in the temp folder; the file is not
        /// created here, and nothing below deletes it.
        /// </summary>
        internal static string Temp(string ext) { return Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ext); }

        // RTF2PDF's path: text to PDF through the format module, optionally with a user password.
        internal static string TextPdf(string text, string userPassword)
        {
            string input = Temp(".txt"), pdf = Temp(".pdf");
            File.WriteAllText(input, text);
            // The using block disposes the format job once Save has run, so the returned path is
            // used only after the job is gone.
            using (var job = new AlvavexFormatJob(Module("cibprt64.dll")))
            {
                job.SetProperty("InputFilename", input);
                job.SetProperty("InputFormat", "FormatText");
                job.SetProperty("OutputFormat", "FormatPdf");
                job.SetProperty("OutputFilename", pdf);
                job.SetProperty("PaperWidth", 11906);
                job.SetProperty("PaperHeight", 16838);
                // A null password leaves the property unset and gives an unencrypted PDF;
                // ToolboxAsksForThePasswordOfAnEncryptedPdf passes "u" to get an encrypted one.
                if (userPassword != null) job.SetProperty("EncryptUserPassword", userPassword);
                job.Load();
                job.Save();
            }
            return pdf;
        }

        [Fact]
        public void ToolboxMakesWebViewPagesWithWordsOfATextPdf()
        {
            var sb = new StringBuilder("Quarterly report\n");
            for (int i = 0; i < 80; i++) sb.Append("line ").Append(i).Append('\n');
            // A heading plus 80 numbered lines, 81 lines in all, is the text the asserts below
            // expect to span two pages.
            string pdf = TextPdf(sb.ToString(), null), dest = Temp(".emf");
            var toolbox = new AlvavexPdfToolbox(Module("cibpdf64.dll"));
            int job = toolbox.JobCreate(), pages = 0, total = 0;
            // Counts each page, keeps the int at offset 12 of the page data, which the asserts
            // expect to equal the page total, and returns 1 only when userData points to the ANSI
            // string "42" set as CallbackPointer.
            ViewCallback callback = (page, userData) => { pages++; total = Marshal.ReadInt32(page, 12); return Marshal.PtrToStringAnsi(userData) == "42" ? 1 : 0; };
            toolbox.JobSetProperty(job, "OutputFormat", "FormatWebview");
            // Backslashes in the input path are doubled for this property, while OutputFilename is
            // passed as it stands.
            toolbox.JobSetProperty(job, "InputFilename", pdf.Replace(@"\", @"\\"));
            toolbox.JobSetProperty(job, "OutputFilename", dest);
            toolbox.JobSetProperty(job, "ViewCallback", callback);
            toolbox.JobSetPropertyIntPtr(job, "CallbackPointer", Marshal.StringToHGlobalAnsi("42"));
            toolbox.JobJoin(job);

            Assert.Equal("2", toolbox.JobGetProperty(job, "PageCount"));
            Assert.Equal(2, pages);
            Assert.Equal(2, total);
            // Cutting the four characters of ".emf" from dest gives the base name from which the
            // numbered page image and view document files are named.
            string baseName = dest.Substring(0, dest.Length - 4);
            Assert.True(File.Exists(baseName + "-image00002.png"));
            Assert.Contains("Quarterly", Encoding.UTF8.GetString(File.ReadAllBytes(baseName + "-doc00001.view")));
            toolbox.JobFree(ref job);
        }

        [Fact]
        public void ToolboxAsksForThePasswordOfAnEncryptedPdf()
        {
            // The PDF carries user password "u", so the first join, made without any password,
            // throws.
            string pdf = TextPdf("secret text", "u");
            var toolbox = new AlvavexPdfToolbox(Module("cibpdf64.dll"));
            int job = toolbox.JobCreate();
            toolbox.JobSetProperty(job, "InputFilename", pdf);
            var ex = Assert.Throws<AlvavexPdfToolboxException>(() => toolbox.JobJoin(job));
            Assert.Equal(324, ex.ErrorCode);

            // Setting the password on the same job and joining again succeeds, so a job whose join
            // threw can still be completed and freed.
            toolbox.JobSetProperty(job, "EncryptUserPassword", "u");
            toolbox.JobJoin(job);
            Assert.Equal("256", toolbox.JobGetProperty(job, "PdfEncryptionLevel"));
            toolbox.JobFree(ref job);
        }

        [Fact]
        public void ToolboxPropertiesRoundTripAndErrorsCarryTheirText()
        {
            var toolbox = new AlvavexPdfToolbox(Module("cibpdf64.dll"));
            int job = toolbox.JobCreate();
            // A 3000-character value checks that JobGetProperty returns long values whole; an
            // unknown name then reads back as an empty string instead of throwing.
            string longValue = new string('x', 3000);
            toolbox.JobSetProperty(job, "CallerApplicationname", longValue);
            Assert.Equal(longValue, toolbox.JobGetProperty(job, "CallerApplicationname"));
            Assert.Equal("", toolbox.JobGetProperty(job, "NoSuchProperty"));

            // Temp only builds a name, so this input file does not exist and the join throws with
            // an ErrorText that contains the path.
            string missing = Temp(".pdf");
            toolbox.JobSetProperty(job, "InputFilename", missing);
            var ex = Assert.Throws<AlvavexPdfToolboxException>(() => toolbox.JobJoin(job));
            Assert.Contains(missing, ex.ErrorText);
            toolbox.JobFree(ref job);
        }

        [Fact]
        public void OcrReadsTheWordsOfARenderedPage()
        {
            string pdf = TextPdf("Invoice Number Total", null);
            var image = new MemoryStream();
            // Appends each chunk of rendered PNG data to image; length is cast to int, so a single
            // chunk must stay below int.MaxValue bytes.
            MemoryCallback collect = (data, length, userData, error) =>
            {
                var bytes = new byte[(int)length];
                Marshal.Copy(data, bytes, 0, bytes.Length);
                image.Write(bytes, 0, bytes.Length);
                return 1;
            };
            var toolbox = new AlvavexPdfToolbox(Module("cibpdf64.dll"));
            int job = toolbox.JobCreate();
            // The input name carries a "{1};" prefix before the path; with TiffResolution 200 and
            // FormatPng the job renders PNG data, which reaches the memory callback as no
            // OutputFilename is set.
            toolbox.JobSetProperty(job, "InputFilename", "{1};" + pdf);
            toolbox.JobSetProperty(job, "TiffResolution", "200");
            toolbox.JobSetProperty(job, "OutputFormat", "FormatPng");
            // The callback goes in as the decimal text of its function pointer because this
            // JobSetProperty call takes a string value.
            toolbox.JobSetProperty(job, "MemoryOutputCallback", Marshal.GetFunctionPointerForDelegate(collect).ToString());
            toolbox.JobSetProperty(job, "MemoryOutputUserdata", "1");
            toolbox.JobJoin(job);
            toolbox.JobFree(ref job);

            // The collected PNG bytes are written to a file because the OCR job is given an
            // InputFilename to read.
            string png = Temp(".png");
            File.WriteAllBytes(png, image.ToArray());
            var hocr = new MemoryStream();
            MemoryCallback collectHocr = (data, length, userData, error) =>
            {
                var bytes = new byte[(int)length];
                Marshal.Copy(data, bytes, 0, bytes.Length);
                hocr.Write(bytes, 0, bytes.Length);
                return 1;
            };
            using (var ocr = new AlvavexOcrJob(Module("alvavexOcr64.dll")))
            {
                ocr.SetProperty("Language", "en");
                ocr.SetProperty("OutputFormat", "FormatHocr");
                ocr.SetProperty("InputFilename", png);
                ocr.SetProperty("MemoryOutputCallback", Marshal.GetFunctionPointerForDelegate(collectHocr).ToString());
                ocr.SetProperty("MemoryOutputUserdata", "1");
                ocr.Execute();
            }
            // hOCR marks each recognised word as a span of class ocr_word, so finding
            // ">Invoice</span>" shows the word of the rendered page was read back.
            string text = Encoding.ASCII.GetString(hocr.ToArray());
            Assert.Contains("class='ocr_word'", text);
            Assert.Contains(">Invoice</span>", text);
        }
    }
}
