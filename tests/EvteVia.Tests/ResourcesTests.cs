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
    }
}
