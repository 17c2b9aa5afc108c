using System;
using System.Windows.Forms;
using Alvavex.Service.IPC;

namespace Alvavex.EvteVia
{
    /// <summary>
    /// The start of the viewer program: parses the command line, hands it to a running instance
    /// in same-instance mode, or opens the main window.
    /// </summary>
    static class Program
    {
        private const string SharedMemoryName = "Local\\sharedMemoryEvteVia";

        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            ViewerSettings settings = new ViewerSettings();
            // -reg, -unreg, -lang, -i/-u and -ngen do their work in Parse and end the program.
            try
            {
                if (settings.Parse(args))
                    return;
            }
            catch (System.ComponentModel.Win32Exception e)
            {
                // -ngen/-ngenuninstall start the runtime's ngen.exe, which this system lacks.
                Console.Error.WriteLine(e.Message);
                Environment.ExitCode = 1;
                return;
            }

            IntPtr running;
            if (settings.SameInstance && !settings.ForceNewInstance && !settings.Print && !settings.Prefetch
                && (running = MemoryMappedFile.ReadHandle(SharedMemoryName)) != IntPtr.Zero)
            {
                MemoryMappedFile.WriteStringArgs(SharedMemoryName, args);
                User32Library.SendMessage(running, User32Library.RegisterWindowMessage("EvteViaRemote"), IntPtr.Zero, IntPtr.Zero);
                return;
            }

            ViewerFrame frame = new ViewerFrame(!settings.Print);
            settings.SetArgs(frame);
            if (settings.Print)
            {
                // -p / -pt: print once the document has loaded, then end. The viewer's handle makes the
                // converter hand the document's completion to this thread (as when the frame is shown).
                IntPtr viewerHandle = frame.Viewer.Handle;
                frame.Viewer.OnFileCompleted += delegate(object sender, ViewerEventArgs e)
                {
                    frame.BeginInvoke((MethodInvoker)delegate
                    {
                        frame.Viewer.CurrentDocument.PrintUI(false, frame.Viewer.PrinterName);
                        // ends once the calls the converter still waits on have run (it would block the exit)
                        Application.Idle += delegate { Application.Exit(); };
                    });
                };
            }
            if (settings.Filename.Length > 0)
                frame.Viewer.Open(settings.Filename);
            if (settings.Print)
                Application.Run();
            else
                Application.Run(frame);
        }
    }
}
