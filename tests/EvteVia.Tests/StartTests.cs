/*
 * Drives the start-up paths of the program. ViewerSettings.Parse reads the argument array. The
 * tests expect it to return true for the one-shot options they run (-lang, -reg, -unreg, -i),
 * which are handled inside Parse, and false when a window should follow. In that case SetArgs
 * copies the parsed options onto a ViewerFrame and its Viewer. Other tests run the built program
 * as its own mono process to print, and imitate a second start by writing arguments into shared
 * memory and sending the frame the registered remote message. Tests that change process-wide state
 * (user settings, thread cultures, the registry path variable) restore it in finally.
 */
using System;
using System.Globalization;
using System.IO;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Alvavex.EvteVia;
using Alvavex.EvteVia.Annotation;
using Alvavex.Service.IPC;
using Xunit;

namespace EvteVia.Tests
{
    /// <summary>
    /// The program's start: the command line through ViewerSettings, handed to a ViewerFrame,
    /// the one-shot options, and a second start's arguments reaching the running window.
    /// </summary>
    public class StartTests
    {
        private static readonly string Tiff =
            Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", "three-pages.tif");

        static StartTests()
        {
            // PluginsInstaller (asked by Parse whether the user is an administrator) finds its
            // folder through the entry assembly: the program's Main is run once in this domain,
            // with a one-shot option that ends at once.
            if (System.Reflection.Assembly.GetEntryAssembly() == null)
                AppDomain.CurrentDomain.ExecuteAssembly(typeof(ViewerFrame).Assembly.Location, new[] { "-u", "none" });
        }

        [Fact]
        public void FileOptionsAndPrintAreParsedAndSetArgsHandsTheOptionsToTheFrame()
        {
            var settings = new ViewerSettings();
            // SameInstance=false keeps the frame from claiming the single-instance slot.
            Assert.False(settings.Parse(new[] { Tiff, "-a", "ReadOnly=true", "AnnotationSaveType=SaveIntoXfdf",
                "SearchText=\"needle\"", "ForceNewInstance=true", "SameInstance=false", "-p" }));
            // The file name comes first, and the -a pairs and -p after it are still read. Parse
            // returns false because none of these options ends the program.
            Assert.Equal(Tiff, settings.Filename);
            Assert.True(settings.Print);

            var frame = new ViewerFrame(false);
            // SetArgs reports success; the options then appear on frame.Viewer and on the frame
            // itself.
            Assert.True(settings.SetArgs(frame));

            Assert.True(frame.Viewer.ReadOnly);
            Assert.Equal(AnnotationSaveType.SaveIntoXfdf, frame.Viewer.AnnotationSaveType);
            // The quotes around the value in the argument are not part of the search text.
            Assert.Equal("needle", frame.Viewer.SearchText);
            Assert.True(frame.ForceNewInstance);
            Assert.False(frame.Viewer.SameInstance);
        }

        [Fact]
        public void AWordThatIsNoPairEndsTheOptionsAndBecomesTheFileName()
        {
            var settings = new ViewerSettings();
            // -a reads Name=Value words until one has no '='. That word, report.pdf, becomes the
            // file name, and -prefetch after it is still parsed.
            Assert.False(settings.Parse(new[] { "-a", "ReadOnly=true", "report.pdf", "-prefetch" }));
            Assert.Equal("report.pdf", settings.Filename);
            Assert.True(settings.Prefetch);
        }

        [Fact]
        public void LangIsSavedAndTheNextFrameStartsInThatLanguage()
        {
            // The saved language and both thread cultures are captured first, because Parse stores
            // -lang in the user settings and the frame changes the thread's UI culture. finally
            // restores all of them and saves the settings.
            string language = Alvavex.EvteVia.Properties.Settings.Default.Language;
            CultureInfo ui = Thread.CurrentThread.CurrentUICulture, culture = Thread.CurrentThread.CurrentCulture;
            try
            {
                // -lang is one-shot: Parse returns true once "de" has been saved.
                Assert.True(new ViewerSettings().Parse(new[] { "-lang", "de" }));
                Assert.Equal("de", Alvavex.EvteVia.Properties.Settings.Default.Language);

                // Constructing the frame is enough: the test expects its constructor to apply the
                // saved language to the current thread.
                new ViewerFrame(false);
                Assert.Equal("de", Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName);
            }
            finally
            {
                Alvavex.EvteVia.Properties.Settings.Default.Language = language;
                Alvavex.EvteVia.Properties.Settings.Default.Save();
                Thread.CurrentThread.CurrentUICulture = ui;
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        [Fact]
        public void RegAndUnregKeepTheReplacedFileTypeAndTheSettings()
        {
            string store = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            // Mono keeps its registry in the folder named by MONO_REGISTRY_PATH. A random
            // temporary folder keeps these file types out of the user's registry, and finally
            // restores the old value.
            string old = Environment.GetEnvironmentVariable("MONO_REGISTRY_PATH");
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", store);
            try
            {
                // another program owns .pdf before the viewer registers itself
                Assert.Equal(1, RegistryUtils.RegShellFileTypes(".pdf", "Reader.Document", "Reader", "/opt/reader"));

                Assert.True(new ViewerSettings().Parse(new[] { "-reg", ".pdf" }));
                var undo = new StringBuilder(100);
                // The undo id is the file type that owned .pdf before -reg replaced it, here
                // "Reader.Document".
                Assert.Equal(1, RegistryUtils.GetShellFileTypesUndoId(undo, ".pdf", "EvteVia.Document", false));
                Assert.Equal("Reader.Document", undo.ToString());
                Assert.True(Alvavex.EvteVia.Properties.Settings.Default.PDFFileAssociation);

                Assert.True(new ViewerSettings().Parse(new[] { "-unreg" }));
                // After -unreg the extension maps back to the earlier program and the association
                // setting is cleared.
                Assert.Equal(1, RegistryUtils.IsShellFileTypesReg(".pdf", "Reader.Document", "reader", false));
                Assert.False(Alvavex.EvteVia.Properties.Settings.Default.PDFFileAssociation);
            }
            finally
            {
                Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", old);
            }
        }

        [Fact]
        public void NgenStartsTheRuntimesNgenTool()
        {
            // the Windows ngen.exe is not on this system: starting it fails (Program reports it)
            Assert.Throws<System.ComponentModel.Win32Exception>(() => new ViewerSettings().Parse(new[] { "-ngen" }));
        }

        [Fact]
        public void InstallingTheIEPluginWithoutItsDllEndsWithoutInstalling()
        {
            // Parse still reports the option as handled, but without the plug-in's library nothing
            // ends up installed.
            Assert.True(new ViewerSettings().Parse(new[] { "-i", "ieplugin" }));
            Assert.False(PluginsInstaller.IsIEPluginInstalled());
        }

        [Fact]
        public void PrintOptionSpoolsTheDocumentAndEnds()
        {
            string spool = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            // The program runs from the test output folder, so the relative path
            // data/three-pages.pdf resolves there.
            var start = new System.Diagnostics.ProcessStartInfo("mono", "EvteVia.exe -p data/three-pages.pdf")
                { UseShellExecute = false, WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory };
            // COMOD_SPOOL_DIR sends print output to a new temporary folder; exactly one file found
            // there shows that one job was written.
            start.EnvironmentVariables["COMOD_SPOOL_DIR"] = spool;
            using (var program = System.Diagnostics.Process.Start(start))
            {
                // Waits at most 30000 ms. A process still running is killed so it cannot outlive
                // the test, and the assertion then fails.
                bool ended = program.WaitForExit(30000);
                if (!ended)
                    program.Kill();
                Assert.True(ended);
            }
            Assert.Single(Directory.GetFiles(spool));
        }

        [Fact]
        public void ASecondStartsFileIsOpenedByTheRunningWindow()
        {
            var frame = new ViewerFrame(true);
            // Any message box is answered OK, so opening the remote file cannot stop at a dialog.
            frame.Viewer.OnMessageBoxShow += (s, e) => DialogResult.OK;

            // what Program.Main does in the second process
            MemoryMappedFile.CreateMMF("Local\\sharedMemoryEvteVia", Kernel32Library.FileMapProtection.PageReadWrite, 1024);
            MemoryMappedFile.WriteStringArgs("Local\\sharedMemoryEvteVia", new[] { Tiff, "-a", "SameInstance=false" });
            // Both sides register the same message name, so the sender and the window agree on its
            // number. SendMessage returns only after the frame's window procedure has handled it.
            User32Library.SendMessage(frame.Handle, User32Library.RegisterWindowMessage("EvteViaRemote"), IntPtr.Zero, IntPtr.Zero);

            // The loop is pumped until the frame's current document is the file passed through
            // shared memory.
            DocumentTests.Pump(() => frame.CurrentDocument != null && frame.CurrentDocument.Filename == Tiff, 10);
            Assert.Equal(Tiff, frame.CurrentDocument.Filename);
            frame.Close();
        }
    }
}
