using System;
using System.Threading;
using WelvoZo;

// A host of the bridge form: BridgeExample.exe file.pdf [seconds]
// Shows the file at page width without the fax, options, signature and list items, prints the
// first form field, and closes the form from another thread after some seconds (default 5).
static class BridgeExample
{
    [STAThread]
    static int Main(string[] args)
    {
        if (args.Length < 1)
        {
            Console.Error.WriteLine("usage: BridgeExample.exe file.pdf [seconds]");
            return 1;
        }
        int seconds = args.Length > 1 ? int.Parse(args[1]) : 5;

        // hide Fax (128), Signature (2048), Options (4096), List (8192) and Next Signature (16384)
        AlvavexBridgeForm form = new AlvavexBridgeForm(128 | 2048 | 4096 | 8192 | 16384, 0, 0);
        form.SetFileName(args[0]);
        // the document is read in the background: page count and fields are there once it completed
        form.GetViewer().OnFileCompleted += delegate
        {
            form.BeginInvoke((Action)delegate
            {
                form.SetPageSize(3);
                Console.WriteLine("pages: " + form.GetViewer().PageCount);
                if (form.GetViewer().FormFieldsExist())
                    Console.WriteLine("form field 0: " + form.GetIndexedProperty("CVWFormField-Name.0") + " = " +
                        form.GetIndexedProperty("CVWFormField-Value.0"));
            });
        };
        form.Shown += delegate
        {
            new Thread(() => { Thread.Sleep(seconds * 1000); form.CloseForm(); }) { IsBackground = true }.Start();
        };
        form.ShowForm();
        return 0;
    }
}
