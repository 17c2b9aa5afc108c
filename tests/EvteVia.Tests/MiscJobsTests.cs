using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Alvavex.EvteVia;
using Xunit;

namespace EvteVia.Tests
{
    /// <summary>
    /// Text recognition of image pages and the options dialog, run through the viewer's classes.
    /// </summary>
    public class MiscJobsTests
    {
        static MiscJobsTests()
        {
            // see StartTests: PluginsInstaller needs the entry assembly
            if (Assembly.GetEntryAssembly() == null)
                AppDomain.CurrentDomain.ExecuteAssembly(typeof(ViewerFrame).Assembly.Location, new[] { "-u", "none" });
        }

        private static void Pump(Func<bool> done, int seconds)
        {
            for (DateTime end = DateTime.Now.AddSeconds(seconds); !done() && DateTime.Now < end; Thread.Sleep(20))
                Application.DoEvents();
        }

        [Fact]
        public void AnImagePageGetsASearchableTextLayerFromTheOcr()
        {
            string png = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".png");
            using (var bmp = new Bitmap(1240, 1754))
            using (Graphics g = Graphics.FromImage(bmp))
            {
                bmp.SetResolution(150, 150);
                g.Clear(Color.White);
                g.DrawString("Invoice number 4711", new Font(FontFamily.GenericSansSerif, 40), Brushes.Black, 150, 300);
                bmp.Save(png, System.Drawing.Imaging.ImageFormat.Png);
            }
            var form = new Form { Size = new Size(800, 900) };
            var viewer = new Viewer { Dock = DockStyle.Fill };
            form.Controls.Add(viewer);
            form.Show();
            viewer.NativeDllsPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "win64");
            viewer.OcrFirstCheck = false;
            viewer.OcrEnabled = true;
            viewer.OnMessageBoxShow += (s, e) => DialogResult.OK;
            bool completed = false;
            viewer.OnFileCompleted += (s, e) => completed = true;
            viewer.Open(png);
            Pump(() => completed, 30);
            Document doc = viewer.CurrentDocument;

            // painting the page without text queues it for recognition
            Pump(() => doc.PageCanvasList[0].TextViewBaseList.Count > 0, 60);
            Assert.True(viewer.OcrInstalled);
            int hits = 0;
            Assert.True(doc.PageCanvasList[0].Search("4711", false, 0, ref hits, PointF.Empty, true));
            Assert.Equal(1, hits);
            viewer.CloseOpenDocuments();
            form.Close();
        }
    
        private static T Field<T>(object o, string name)
        {
            return (T)o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
        }

        [Fact]
        public void OkInTheOptionsDialogSavesItsTabsToTheUserSettings()
        {
            var settings = Alvavex.EvteVia.Properties.Settings.Default;
            string language = settings.Language, mail = settings.EMail, registry = Environment.GetEnvironmentVariable("MONO_REGISTRY_PATH");
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(Path.GetTempPath(), Path.GetRandomFileName()));
            try
            {
                settings.Language = "de";
                var dialog = new GlobalOptions(new Viewer());
                Field<Elegant.Ui.TextBox>(dialog, "m_Email").Text = "me@example.org";
                Field<Elegant.Ui.RadioButton>(dialog, "rbFrensh").Checked = true;

                typeof(GlobalOptions).GetMethod("btnOK_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(dialog, new object[] { null, EventArgs.Empty });

                settings.Reload();
                Assert.Equal("me@example.org", settings.EMail);
                Assert.Equal("fr", settings.Language);
                Assert.True(dialog.LanguageChanged());
            }
            finally
            {
                settings.Language = language;
                settings.EMail = mail;
                settings.Save();
                Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", registry);
            }
        }
    }
}
