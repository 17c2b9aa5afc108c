/*
 * Loads the resources of the viewer's forms and controls through ComponentResourceManager, the way
 * their designer code does. The first test reads every invariant-culture entry, which deserializes
 * images and image list streams, and checks that the option dialogs' image list holds six images.
 * The second reads German and French texts both from the project Resources and from a form's
 * resources.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;
using Alvavex.EvteVia;
using Alvavex.EvteVia.Annotation;
using Alvavex.EvteVia.Dialogs;
using Xunit;

namespace EvteVia.Tests
{
    public class ResourcesTests
    {
        [Fact]
        public void EveryFormFindsAndReadsItsOwnResources()
        {
            Type[] forms = { typeof(ViewerFrame), typeof(Viewer), typeof(PageCanvas), typeof(Layer), typeof(GlobalOptions),
                typeof(SendMailForm), typeof(SaveOverDialog), typeof(PrintingForm), typeof(ViewOptions), typeof(CreateXmlStampForm) };
            foreach (Type form in forms)
            {
                // ComponentResourceManager looks up resources named after the type's full name, so
                // a renamed or moved form fails here.
                var resources = new ComponentResourceManager(form);
                // Reading every entry also deserializes the images and image list streams.
                foreach (DictionaryEntry entry in resources.GetResourceSet(CultureInfo.InvariantCulture, true, true))
                    Assert.NotNull(entry.Value);
            }
            // The option dialogs name six images of their image list (SetKeyName(0..5)).
            var imageList = new ImageList();
            imageList.ImageStream = (ImageListStreamer)new ComponentResourceManager(typeof(ViewOptions)).GetObject("imageList.ImageStream");
            Assert.Equal(6, imageList.Images.Count);
        }

        [Fact]
        public void GermanAndFrenchTextsComeFromTheSatelliteAssemblies()
        {
            // Each entry holds a culture name, the expected Exit text and the expected Cancel
            // button text.
            foreach (var lang in new[] { new[] { "de", "Beenden", "Abbrechen" }, new[] { "fr", "Quitter", "Annuler" } })
            {
                var culture = new CultureInfo(lang[0]);
                Assert.Equal(lang[1], Alvavex.EvteVia.Properties.Resources.ResourceManager.GetString("Exit", culture));
                var button = new Button();
                // ApplyResources with an explicit culture sets the button from its m_Cancel
                // entries; a missing satellite text would fall back to the neutral one and fail
                // the comparison.
                new ComponentResourceManager(typeof(SendMailForm)).ApplyResources(button, "m_Cancel", culture);
                Assert.Equal(lang[2], button.Text);
            }
        }
    }
}
