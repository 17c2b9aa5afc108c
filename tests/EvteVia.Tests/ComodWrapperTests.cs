/*
 * Drives the AlvavexView, Merge, JobJob, Dialog, Epdf, EpdfJob, TiffBrewerAPIJob and Job wrappers
 * against modules loaded by NativeModuleTests.Module. The input files come from its TextPdf and
 * Temp helpers, brought in with using static. Results are checked through the files the modules
 * write and, for PDFs, through the qpdf command line tool called by Tool. Most wrappers are
 * disposed by a using block, while the dialog is released with RemoveBrowser.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using de.alvavex.comod;
using Xunit;
using static EvteVia.Tests.NativeModuleTests;

namespace EvteVia.Tests
{
    // The 003 wrappers of the modules the viewer does not use, against their native stand-ins, and
    // ComodBase's property encoding and error paths.
    public class ComodWrapperTests
    {
        static string Tool(string args)
        {
            // qpdf must be on the PATH. Standard output is read to the end before WaitForExit, so
            // a large output cannot fill the pipe and block both processes.
            var p = Process.Start(new ProcessStartInfo("qpdf", args) { UseShellExecute = false, RedirectStandardOutput = true });
            string output = p.StandardOutput.ReadToEnd();
            p.WaitForExit();
            return output.Trim();
        }

        [Fact]
        public void ViewShowsAPdfAndPrintsItToTheSpool()
        {
            string pdf = TextPdf("Viewed page", null);
            using (var view = new AlvavexView(Module("cibvw32.dll")))
            {
                view.SetProperty("InputFilename", pdf);
                view.SetProperty("WindowTitle", "Report");
                view.View();
                Assert.Equal("1", view.GetStringProperty("PageCount"));
                Assert.Equal("Report", view.GetStringProperty("Title"));
                view.Print();
                // Printing writes a byte-for-byte copy of the input PDF to the spool file.
                Assert.Equal(File.ReadAllBytes(pdf), File.ReadAllBytes(view.GetStringProperty("SpoolFile")));
                // The window number is read as a string property and converted to int for Close.
                view.Close(Convert.ToInt32(view.GetStringProperty("ViewWindow")));
                Assert.Equal("closed", view.GetStringProperty("WindowState"));
            }
        }

        [Fact]
        public void MergeJoinsAndRotatesPdfs()
        {
            string a = TextPdf("first", null), b = TextPdf("second", null), output = Temp(".pdf");
            using (var merge = new AlvavexMerge(Module("cibmrg32.dll")))
            {
                // Several input files are joined with ';' in one property.
                merge.SetProperty("InputFilename", a + ";" + b);
                merge.SetProperty("OutputFilename", output);
                merge.SetProperty("Blkrotation", 90);
                Assert.True(merge.Merge());
            }
            Assert.Equal("2", Tool("--show-npages " + output));
            // With --qdf and object streams disabled, qpdf writes the page dictionaries as plain
            // text, so /Rotate 90 can be found by a string search.
            Assert.Contains("/Rotate 90", Tool("--qdf --object-streams=disable " + output + " -"));
        }

        [Fact]
        public void JobRecodesItsInputIntoTheOutputFile()
        {
            string output = Temp(".txt");
            using (var job = new AlvavexJobJob(Module("cibjob64.dll")))
            {
                // In UTF-8, ü and ß take two bytes each, so "Grüße" is 7 bytes. In ISO-8859-1 it
                // is 5 bytes, which OutputLength must show.
                job.SetProperty("InputData", "Grüße");
                job.SetProperty("InputCharset", "UTF-8");
                job.SetProperty("OutputCharset", "ISO-8859-1");
                job.SetProperty("OutputFilename", output);
                job.Execute();
                Assert.Equal("5", job.GetStringProperty("OutputLength"));
            }
            Assert.Equal("Grüße", Encoding.GetEncoding("ISO-8859-1").GetString(File.ReadAllBytes(output)));
        }

        [Fact]
        public void DialogFillsAFormFromCsvAndAnswersTheModalRun()
        {
            string html = Temp(".html"), csv = Temp(".csv"), saved = Temp(".csv");
            // The form has a required name field, a city field that defaults to Berlin, and a
            // submit button named Send.
            File.WriteAllText(html, "<html><title>Address</title><form><input name=\"name\" required><input name='city' value='Berlin'>"
                + "<input type=submit name=Send></form></html>");
            File.WriteAllBytes(csv, Encoding.GetEncoding("ISO-8859-1").GetBytes("name;city\r\nMüller;Köln\r\n"));
            var dialog = new AlvavexDialog(Module("cibdialg.dll"));
            int browser = dialog.NewBrowser();
            dialog.LoadHtml(browser, 0, html, "", 0, 0);
            // Values loaded from the CSV fill the form without counting as changes, as the next
            // assert shows.
            dialog.LoadCSV(browser, csv, 0, "ISO-8859-1");
            Assert.False(dialog.ChangedValues(browser));
            dialog.ExecuteAction(browser, "city=Bonn");
            Assert.True(dialog.ChangedValues(browser));
            var button = new StringBuilder(64);
            // DoModal writes the name of the pressed button into the buffer, with its capacity of
            // 64 passed as the limit.
            dialog.DoModal(browser, button, button.Capacity);
            Assert.Equal("Send", button.ToString());
            dialog.SaveCSV(browser, saved, "UTF-8");
            // The CSV is saved as UTF-8, which File.ReadAllText reads by default, with the
            // ISO-8859-1 input's umlauts kept and the changed city.
            Assert.Equal("name;city\r\nMüller;Bonn\r\n", File.ReadAllText(saved));

            dialog.RemoveData(browser);
            // With the data removed, the required name is empty, so the plausibility check throws
            // with the module's text.
            var ex = Assert.Throws<AlvavexDialogException>(() => dialog.DoPlausiCheck(browser));
            Assert.Contains("'name' is required", ex.ErrorText);
            dialog.RemoveBrowser(browser);
        }

        [Fact]
        public void EpdfListsAndExtractsTheEmbeddedFiles()
        {
            string attachment = Temp(".csv"), pdf = Temp(".pdf"), output = Temp(".csv");
            File.WriteAllText(attachment, "a;b\n1;2\n");
            // The TextPdf path is qpdf's input file. The attachment is added under key and file
            // name data.csv and written to pdf.
            Tool(TextPdf("carrier", null) + " --add-attachment " + attachment + " --key=data.csv --filename=data.csv -- " + pdf);
            using (var epdf = new AlvavexEpdfJob(Module("AlvavexEpdf32.dll")))
            {
                epdf.SetProperty("InputFilename", pdf);
                Assert.True(epdf.IsEpdf());
                var files = epdf.GetAttachmentInfoProperty();
                Assert.Equal("data.csv", Assert.Single(files).FileName);
                // "a;b\n1;2\n" is 8 bytes.
                Assert.Equal(8, files[0].FileSize);
                epdf.SetProperty("OutputFilename", output);
                // The first attachment is extracted to OutputFilename.
                epdf.GetEmbeddedFile(0);
            }
            Assert.Equal("a;b\n1;2\n", File.ReadAllText(output));
        }

        [Fact]
        public void EpdfJobListsNoFilesOfAPdfWithoutAttachments()
        {
            using (var epdf = new AlvavexEpdfJob(Module("AlvavexEpdf32.dll")))
            {
                epdf.SetProperty("InputFilename", TextPdf("no attachments", null));
                // A PDF without attachments gives an empty list, not null.
                Assert.Empty(epdf.GetAttachmentInfoProperty());
            }
        }

        [Fact]
        public void EpdfListsNoFilesOfAPdfWithoutAttachments()
        {
            using (var epdf = new AlvavexEpdf(Module("AlvavexEpdf32.dll")))
            {
                epdf.SetProperty("InputFilename", TextPdf("no attachments", null));
                // The non-job wrapper must do the same.
                Assert.Empty(epdf.GetAttachmentInfoProperty());
            }
        }

        [Fact]
        public void TiffPrinterPrintsATextFileToTiff()
        {
            string text = Temp(".txt"), tiff = Temp(".tif");
            File.WriteAllText(text, "printed to TIFF");
            // IsPrintAvailable is static and is given the module and the file, before any wrapper
            // instance exists.
            Assert.True(AlvavexTiffBrewerAPIJob.IsPrintAvailable(Module("CIBtifBrAPI64.dll"), text));
            using (var printer = new AlvavexTiffBrewerAPIJob(Module("CIBtifBrAPI64.dll")))
            {
                printer.SetProperty("InputFilename", text);
                printer.SetProperty("DestinationDirectoryOrFilename", tiff);
                printer.Start();
                printer.Print();
                // Start, Print and WaitFor are called in that order, and the status is read only
                // after the wait.
                printer.WaitFor(30000);
                Assert.Equal("JobPrinted", printer.GetStringProperty("JobStatus"));
            }
            // A little-endian TIFF file begins with "II" followed by the byte 42, which is '*'.
            Assert.Equal("II*", Encoding.ASCII.GetString(File.ReadAllBytes(tiff), 0, 3));
        }

        [Fact]
        public void ComodBaseRefusesPropertiesAndReportsModuleErrors()
        {
            using (var view = new AlvavexView(Module("cibvw32.dll")))
            {
                // refused by ComodBase before the module is asked
                Assert.Contains("not supported", Assert.Throws<AlvavexViewException>(() => view.SetProperty("DevMode", "x")).ErrorText);
                Assert.Contains("cannot be set with byte buffer", Assert.Throws<AlvavexViewException>(() => view.SetProperty("PrintCopies", new byte[4])).ErrorText);
                // Int32 properties go as a pointer to a pointer-sized integer and come back as Int32
                view.SetProperty("PrintCopies", "3");
                Assert.Equal(3, view.GetIntProperty("PrintCopies"));
                // the module's error code and text
                var ex = Assert.Throws<AlvavexViewException>(() => view.Close(4711));
                Assert.Equal(1400, ex.ErrorCode);
                Assert.Equal(1400, view.GetLastError());
                Assert.Equal(ex.ErrorText, view.GetLastErrorText());
                Assert.Equal("password needed or wrong", view.GetErrorText(324));
            }
            using (var merge = new AlvavexMerge(Module("cibmrg32.dll")))
            {
                // The merge parameter is built from '-', the property name and the value with
                // nothing between them, as the error text "-Colourred" shows.
                merge.SetProperty("Colour", "red");
                var ex = Assert.Throws<AlvavexMergeException>(() => merge.Merge());
                Assert.Equal(87, ex.ErrorCode);
                Assert.Contains("unknown merge parameter '-Colourred'", ex.ErrorText);
            }
            using (var job = new AlvavexJob(Module("cibjob64.dll")))
            {
                job.SetProperty("InputFilename", "missing.txt");
                job.SetProperty("WorkSpace", "/nonexistent");
                // The error text shows the input file name joined to the WorkSpace folder.
                Assert.Contains("/nonexistent/missing.txt", Assert.Throws<AlvavexJobException>(() => job.Execute()).ErrorText);
            }
        }

        [Fact]
        public void JobHandlesAreCreatedFreedAndCheckedByTheModule()
        {
            using (var epdf = new AlvavexEpdf(Module("AlvavexEpdf32.dll")))
            {
                // Each JobCreate returns a separate handle.
                int first = epdf.JobCreate(), second = epdf.JobCreate();
                Assert.NotEqual(first, second);
                epdf.JobSetProperty(first, "InputFilename", Temp(".pdf"));
                Assert.Throws<AlvavexEpdfException>(() => epdf.JobIsEpdf(first));
                // Properties belong to one handle, so the second handle has no input file set.
                Assert.Equal("", epdf.JobGetProperty(second, "InputFilename"));
                epdf.JobFree(ref first);
                // A handle that has been freed is refused with error code 6.
                var ex = Assert.Throws<AlvavexEpdfException>(() => epdf.JobGetProperty(first, "InputFilename"));
                Assert.Equal(6, ex.ErrorCode);
                epdf.JobFree(ref second);
            }
        }
    }
}
