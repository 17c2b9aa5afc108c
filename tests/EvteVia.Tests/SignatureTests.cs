using System;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Alvavex.EvteVia;
using Xunit;

namespace EvteVia.Tests
{
    /// <summary>
    /// Reloading a signed document and the signatures list, run through the viewer's classes.
    /// </summary>
    public class SignatureTests
    {
        private static void Pump(Func<bool> done, int seconds)
        {
            for (DateTime end = DateTime.Now.AddSeconds(seconds); !done() && DateTime.Now < end; Thread.Sleep(20))
                Application.DoEvents();
        }

        [Fact]
        public void AReloadedDocumentScrollsOnItsNewPages()
        {
            using (var form = new Form { Size = new Size(800, 900) })
            {
                var viewer = new Viewer { Dock = DockStyle.Fill };
                form.Controls.Add(viewer);
                form.Show();
                viewer.NativeDllsPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "win64");
                bool completed = false;
                viewer.OnFileCompleted += (s, e) => completed = true;
                viewer.Open(MiscJobsTests.Pdf("Signed"));
                Pump(() => completed, 30);

                completed = false;
                viewer.ReloadAndRestoreScrollPositions();
                Pump(() => completed, 30);

                Assert.Equal(1, viewer.CurrentDocument.ScrollingState.GetPreviousVisiblePage(1));
                Assert.True(viewer.GotoPage(1));
                viewer.CloseOpenDocuments();
            }
        }
    }
}
