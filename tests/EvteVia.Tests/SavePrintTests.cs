/*
 * Saves, prints and mails a copy of three-pages.pdf opened through AnnotationJobsTests.OpenCopy.
 * The save tests edit the document, call Viewer.SaveAs with a new file name and inspect the result
 * through FormJobsTests.Qpdf or by opening it again. The print tests steer printing through
 * environment variables, and the mail test runs a one-message SMTP server on a thread and drives
 * SendMailForm by reflection on its private fields and click handler.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using Alvavex.EvteVia;
using Xunit;

namespace EvteVia.Tests
{
    /// <summary>
    /// Save As, print and mail of a PDF opened through Viewer.Open.
    /// </summary>
    public class SavePrintTests
    {
        [Fact]
        public void SaveAsWritesThePagesTurnedInTheViewer()
        {
            Viewer viewer = AnnotationJobsTests.OpenCopy("three-pages.pdf", out Document doc);
            Assert.True(doc.GotoPage(2));
            Assert.True(doc.Rotate90Selected());
            // The target sits beside the copy, and after SaveAs the document's Filename points at
            // it.
            string target = doc.Filename + "-saved.pdf";

            Assert.True(viewer.SaveAs(target));
            doc.Close();

            // The page turned in the viewer must show a /Rotate of 90 in the JSON that
            // FormJobsTests.Qpdf returns for the saved file.
            Assert.Contains("\"/Rotate\": 90", FormJobsTests.Qpdf("--json=2 --json-key=qpdf " + target));
            Assert.Equal(target, doc.Filename);
        }

        [Fact]
        public void SaveAsWritesAPastedPageWhereItWasPasted()
        {
            Viewer viewer = AnnotationJobsTests.OpenCopy("three-pages.pdf", out Document doc);
            Assert.True(doc.Select(1, true));
            Assert.True(doc.CopySelected());
            doc.ProcessInsert(3, false);
            string target = doc.Filename + "-saved.pdf";

            Assert.True(viewer.SaveAs(target));
            doc.Close();

            // Three pages plus the pasted copy of page 1 make four.
            Assert.Equal("4", FormJobsTests.Qpdf("--show-npages " + target).Trim());
        }

        [Fact]
        public void PageHiddenBeforeSavingIsHiddenWhenTheSavedPdfIsOpened()
        {
            Viewer viewer = AnnotationJobsTests.OpenCopy("three-pages.pdf", out Document doc);
            Assert.True(doc.Select(2, true));
            Assert.True(doc.HideSelected(2));
            string target = doc.Filename + "-saved.pdf";

            Assert.True(viewer.SaveAs(target));
            doc.Close();

            AnnotationJobsTests.Open(target, out Document reopened);
            // Page 2, hidden before saving, comes back as the only hidden page after reopening.
            Assert.Equal(new System.Collections.Generic.List<int> { 2 }, reopened.HiddenPages);
            reopened.Close();
        }

        [Fact]
        public void PrintingWithoutAnnotationsSendsThePdfToThePrinter()
        {
            string spool = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            // Environment variables are process-wide, so this spool folder stays set for any later
            // test in the same process.
            Environment.SetEnvironmentVariable("COMOD_SPOOL_DIR", spool);
            Viewer viewer = AnnotationJobsTests.OpenCopy("three-pages.pdf", out Document doc);

            Assert.True(doc.PrintUI(false, "Office Printer"));
            doc.Close();

            // Exactly one file must be spooled, its name starting with the printer name with the
            // space turned into an underscore and its text starting with %PDF.
            string printed = Assert.Single(Directory.GetFiles(spool));
            Assert.StartsWith("Office_Printer-", Path.GetFileName(printed));
            Assert.StartsWith("%PDF", File.ReadAllText(printed));
        }

        [Fact]
        public void PrintingAnnotationsFromTheDialogWithoutAPrinterShowsThePrintError()
        {
            // no CUPS server, so no printer (Mono's PrinterSettings has no Windows device mode)
            Environment.SetEnvironmentVariable("CUPS_SERVER", "/nonexistent/cups.sock");
            Viewer viewer = AnnotationJobsTests.OpenCopy("three-pages.pdf", out Document doc);
            // Drawing a rectangle from (10,10) to (60,60) on the first page gives the document an
            // annotation for PrintUI(true, "") to print.
            var engine = new Alvavex.EvteVia.Annotation.AnnotationEngine(viewer) { PageCanvas = doc.PageCanvasList[0], AnnoTypeId = Alvavex.EvteVia.Annotation.AnnotationType.Rectangle };
            engine.OnMouseDown(new PageCanvasEventArgs(10, 10));
            engine.OnMouseUp(new PageCanvasEventArgs(60, 60));
            var shown = MessageBoxId.Unknown;
            // Records which message box the viewer asks for and answers OK, so no dialog blocks
            // the test.
            viewer.OnMessageBoxShow += (s, e) => { shown = e.Id; return System.Windows.Forms.DialogResult.OK; };

            Assert.False(doc.PrintUI(true, ""));
            Assert.Equal(MessageBoxId.PrintError, shown);
            doc.Close();
        }

        [Fact]
        public void MailCarriesTheDocumentToTheConfiguredServer()
        {
            // Listens on loopback port 25, the standard SMTP port, at the host that SMTPServer
            // names below; Start throws SocketException if the port is already in use.
            var listener = new TcpListener(IPAddress.Loopback, 25);
            listener.Start();
            string received = null;
            // AcceptTcpClient blocks until the form connects; if the 10-second Join below times
            // out, received may still be null and the asserts fail.
            var server = new Thread(() => received = Smtp(listener.AcceptTcpClient()));
            server.Start();
            // Settings.Default is shared, so these values stay set for the rest of the run; this
            // test does not call Save on them.
            var settings = Alvavex.EvteVia.Properties.Settings.Default;
            settings.SMTPServer = "127.0.0.1";
            settings.EMail = "viewer@example.org";
            settings.SMTPUseWinCredentials = false;
            Viewer viewer = AnnotationJobsTests.OpenCopy("three-pages.pdf", out Document doc);
            var form = new SendMailForm(doc.Filename, viewer);
            Set(form, "m_EMailAddress", "reader@example.org");
            Set(form, "m_Subject", "the document");

            // Invoking the private OK handler sends the mail as a click on OK would, without
            // showing the form.
            typeof(SendMailForm).GetMethod("m_OK_Click", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, new object[] { null, EventArgs.Empty });
            server.Join(10000);
            listener.Stop();
            doc.Close();

            Assert.Equal(System.Windows.Forms.DialogResult.OK, form.DialogResult);
            Assert.Contains("RCPT TO:<reader@example.org>", received);
            Assert.Contains("Subject: the document", received);
            // Quotes are stripped so the check passes whether the filename parameter is quoted or
            // not.
            Assert.Contains("filename=" + Path.GetFileName(doc.Filename), received.Replace("\"", ""));
        }

        /// <summary>
        /// Reaches a private designer field by name; a renamed field makes GetField return null and
        /// the cast line throw.
        /// </summary>
        private static void Set(SendMailForm form, string field, string text)
        {
            ((System.Windows.Forms.Control)typeof(SendMailForm).GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form)).Text = text;
        }

        // a minimal SMTP server for one message: what the client sent
        private static string Smtp(TcpClient client)
        {
            // Greets with 220, answers 354 to DATA, 250 to the lone dot that ends the message, 221
            // to QUIT and 250 to every other line, while keeping every line the client sent,
            // message body included.
            var all = new StringBuilder();
            using (client)
            using (var reader = new StreamReader(client.GetStream(), Encoding.ASCII))
            using (var writer = new StreamWriter(client.GetStream(), Encoding.ASCII) { NewLine = "\r\n", AutoFlush = true })
            {
                writer.WriteLine("220 localhost");
                bool data = false;
                for (string line; (line = reader.ReadLine()) != null; )
                {
                    all.AppendLine(line);
                    // Inside DATA each line is only recorded until the single "." line that ends
                    // the message.
                    if (data) { if (line == ".") { data = false; writer.WriteLine("250 queued"); } continue; }
                    if (line.StartsWith("DATA")) { data = true; writer.WriteLine("354 go on"); }
                    else if (line.StartsWith("QUIT")) { writer.WriteLine("221 bye"); break; }
                    else writer.WriteLine("250 ok");
                }
            }
            // If the client closes without QUIT, ReadLine returns null and whatever arrived until
            // then is returned.
            return all.ToString();
        }
    }
}
