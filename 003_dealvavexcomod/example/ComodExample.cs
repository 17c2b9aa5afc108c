using System;
using de.alvavex.comod;

namespace de.alvavex.comod.example
{
    /// <summary>
    /// Joins PDF files into one with the PDF toolbox module through its ComodNet wrapper:
    /// ComodExample.exe output.pdf input1.pdf input2.pdf ...
    /// </summary>
    internal static class ComodExample
    {
        private static int Main(string[] args)
        {
            if (args.Length < 2)
            {
                Console.Error.WriteLine("usage: ComodExample.exe output.pdf input.pdf [input.pdf ...]");
                return 2;
            }
            AlvavexPdfToolbox toolbox = new AlvavexPdfToolbox();
            int job = toolbox.JobCreate();
            try
            {
                // several inputs go in one InputFilename, separated by ';' (a ';' or '\' in a name is escaped)
                string[] inputs = new string[args.Length - 1];
                for (int i = 1; i < args.Length; i++)
                    inputs[i - 1] = args[i].Replace(@"\", @"\\").Replace(";", @"\;");
                toolbox.JobSetProperty(job, "InputFilename", string.Join(";", inputs));
                toolbox.JobSetProperty(job, "OutputFormat", "FormatPdf");
                toolbox.JobSetProperty(job, "OutputFilename", args[0]);
                toolbox.JobJoin(job);
                Console.WriteLine("{0}: {1} pages joined from {2} files", args[0], toolbox.JobGetProperty(job, "PageCount"), inputs.Length);
                return 0;
            }
            catch (ComodException ex)
            {
                Console.Error.WriteLine("error {0}: {1}", ex.ErrorCode, ex.ErrorText);
                return 1;
            }
            finally
            {
                toolbox.JobFree(ref job);
            }
        }
    }
}
