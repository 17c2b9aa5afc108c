/*
 * Converts lists of annotation layers to and from XML by passing the work to AnnotationEngine.
 * Reading passes the page limit and offset through unchanged. Writing skips the engine when the
 * list is empty.
 */
using System.Collections.Generic;

using Alvavex.EvteVia.Annotation;
using Alvavex.EvteVia.Archive;
using System.Windows;

namespace Alvavex.EvteVia.Archive
{
    public class AnnotationLayerXmlConverter
    {
        #region Constructor

        public AnnotationLayerXmlConverter()
        {
        }

        #endregion

        #region Methods

        public bool LayersFromXml(string xml, int maxPage, int pageOffset, out List<AnnotationLayer> layerData)
        {
            layerData = null;
            return AnnotationEngine.ReadFromXml(xml, maxPage, pageOffset, out layerData, null);
        }

        public bool LayersToXml(List<AnnotationLayer> list, out string xml)
        {
            xml = "";
            // A null or empty list counts as success and leaves xml as an empty string.
            if (list == null || list.Count == 0) {
                return true;
            }

            xml = AnnotationEngine.CreateXml(0, 0, list);

            // An empty result from CreateXml is reported as failure.
            return string.IsNullOrEmpty(xml) ? false : true;
        }

        #endregion
    }
}
