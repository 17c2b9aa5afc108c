/*
 * Moves form field values and page annotations between the program's in-memory model and XFDF XML.
 * Form values go out through the FormData overload of Save and come back through LoadFormData,
 * which also records the referenced PDF file name for HRefFileName. The annotation overload of
 * Save serialises annotations into an XFDF string. LoadAnnotations streams such XML with one
 * forward-only XmlTextReader and builds one AnnotationElement per recognised element, handing
 * nested content to ParseGesture, ParseStyle and ParseAppearance. Coordinates in the XML are
 * points, mostly counted from the page bottom, and are converted to and from the canvas's unscaled
 * units through the twips helpers in Global.
 */
using System;
using System.Xml;
using System.IO;
using System.Collections.Generic;
using System.Drawing;
using System.IO.Packaging;
using System.Text;
using System.Globalization;

using Alvavex.EvteVia.Annotation;

namespace Alvavex.EvteVia
{
    /// <summary>
    /// XFDF-Support (external storage of form field values)
    /// </summary>
    class XFDF
    {
        /// <summary>
        /// Holds the href of the f element seen by the most recent LoadFormData call. It stays null
        /// until then and is only read through HRefFileName.
        /// </summary>
        String m_OriginalFileName;

        internal XFDF() { }

        /// <summary>
        /// Gives callers the PDF file reference found in the last loaded form-data file, so they
        /// can locate the document the values belong to.
        /// </summary>
        internal string HRefFileName
        {
            get
            {
                return m_OriginalFileName;
            }
        }
        /// <summary>
        /// Writes the given field values as an XFDF file at fileName. The file holds an f element
        /// whose href is fileReference, then one field element per FormData in array order, with
        /// its Data in a value child. The writer uses Encoding.Default and closes the file before
        /// returning. The return value is true whenever no exception escapes. LoadFormData reads
        /// this layout back.
        /// </summary>
        internal bool Save(String fileName, FormData[] formData, string fileReference)
        {
            XmlTextWriter xmlOut = new XmlTextWriter(fileName, System.Text.Encoding.Default);
            xmlOut.WriteStartDocument();
            xmlOut.WriteComment("ALVAVEX image PDF FormField Export");
            xmlOut.WriteStartElement("xfdf");
            // The namespace is written as a plain xmlns attribute on the root, and
            // xml:space=preserve keeps whitespace in values as written.
            xmlOut.WriteAttributeString("xmlns", "http://ns.adobe.com/xfdf/");
            xmlOut.WriteAttributeString("xml:space", "preserve");

            // The f element comes before fields. LoadFormData finds its href wherever it appears,
            // because it matches elements by name anywhere in the document.
            xmlOut.WriteStartElement("f");
            xmlOut.WriteAttributeString("href", fileReference);
            xmlOut.WriteEndElement();

            xmlOut.WriteStartElement("fields");

            foreach (FormData fe in formData)
            {
                xmlOut.WriteStartElement("field");
                xmlOut.WriteAttributeString("name", fe.Name);
                xmlOut.WriteElementString("value", fe.Data);
                xmlOut.WriteEndElement();
            }

            // These two calls close fields and then the xfdf root. WriteEndDocument closes
            // anything still open.
            xmlOut.WriteEndElement();
            xmlOut.WriteEndElement();
            xmlOut.WriteEndDocument();
            xmlOut.Close();
            return true;
        }

        /// <summary>
        /// Reads annotations from XFDF that arrives either as a ready stream or, when stream is
        /// null, as the xfdf string. Each annotation that has a page canvas is added to that
        /// canvas's active layer, replacing an existing annotation with the same ID in the
        /// document's layers. The orientation argument, together with an ID marker, decides how
        /// rect Y values are read. sendAnnoAddEvent is passed on to AddAnnotation. An exception
        /// stops parsing at that point and is logged; annotations added before it stay in place.
        /// The return value is always true.
        /// </summary>
        internal static bool LoadAnnotations(string xfdf, Stream stream, List<PageCanvas> pageCanvasList, Document document, bool sendAnnoAddEvent, XfdfOrientation orientation)
        {
            bool result = true;

            byte[] file;
            // Without a stream, the string is encoded as UTF-8 and wrapped in a MemoryStream, so
            // both inputs share the reading code below. The string returned by the annotation Save
            // overload fits this path.
            if (stream == null)
            {  
                file = System.Text.Encoding.UTF8.GetBytes(xfdf);
                stream = new MemoryStream(file);
            }

            XmlTextReader xmlIn = new XmlTextReader(stream);
            // A null XmlResolver stops the reader from fetching external resources, such as DTDs
            // referenced by the document.
            xmlIn.XmlResolver = null;
            try
            {
            // One pass over the whole document. Each element whose name matches an annotation tag
            // starts a new annotation. The type-specific parts below read ahead inside that
            // element, so the outer loop resumes after whatever they consumed.
            while (xmlIn.Read())
            {
                // Reset for every node, so the add step after the element test only sees an
                // annotation created in this iteration.
                AnnotationElement a = null;
                if (xmlIn.NodeType == XmlNodeType.Element)
                {
                    // Element names map to annotation types. Any other element, including the
                    // containers xfdf, annots and f, leaves a null and is skipped.
                    if (xmlIn.Name == "square")
                    {
                        a = new AnnotationElement(AnnotationType.Rectangle);
                    }
                    else if (xmlIn.Name == "circle")
                    {
                        a = new AnnotationElement(AnnotationType.Ellipse);

                    }
                    else if (xmlIn.Name == "line")
                    {
                        a = new AnnotationElement(AnnotationType.Line);
                    }
                    else if (xmlIn.Name == "ink")
                    {
                        a = new AnnotationElement(AnnotationType.Freehand);
                    }
                    else if (xmlIn.Name == "freetext")
                    {
                        a = new AnnotationElement(AnnotationType.Note);
                    }
                    else if (xmlIn.Name == "link")
                    {
                        a = new AnnotationElement(AnnotationType.Hyperlink);
                    }
                    else if (xmlIn.Name == "redact")
                    {
                        a = new AnnotationElement(AnnotationType.Blackening);
                    }
                    else if (xmlIn.Name == "stamp") //Stamp is not backwards compatible to adobe till now
                    {
                        a = new AnnotationElement(AnnotationType.Stamp);
                    }

                    if (a != null) // New Annotation is found
                    {
                        // Loading marks the element as being filled from storage. It becomes
                        // Unmodified once all attributes and children have been read.
                        a.Status = Alvavex.EvteVia.Archive.ArchiveStatus.Loading;
                        // Get basic parameters (apply to all types)

                        // Set correct Drawing type (used before reading coordinates)
                        string intent = xmlIn.GetAttribute("intent");
                        string IT = xmlIn.GetAttribute("IT");
                        // The intent and IT attributes both signal a typewriter free text. A
                        // freetext element with either set to FreeTextTypeWriter is rebuilt as
                        // Freetext before any other attribute is applied, so the later settings
                        // land on the replacement. Other intents, such as the FreeTextCallout
                        // written by Save, leave the annotation a Note.
                        if ((!String.IsNullOrEmpty(intent)) || (!String.IsNullOrEmpty(IT)))
                        {
                            if (a.Type == AnnotationType.Note)
                            {
                                if ((intent == "FreeTextTypeWriter") || (IT == "FreeTextTypeWriter"))
                                {
                                    a.Dispose();
                                    a = null;
                                    a = new AnnotationElement(AnnotationType.Freetext);
                                }
                            }
                        }

                        // The name attribute becomes the ID, which is used at the end to find and
                        // replace an existing annotation with the same ID.
                        string name = xmlIn.GetAttribute("name");
                        if (!String.IsNullOrEmpty(name))
                        {

                            // A square whose name begins with the 14-character prefix
                            // ALVAVEXMarker- is read as a Marker, the type Save writes as a
                            // square. The length test keeps Substring from throwing on shorter
                            // names. The new element replaces the Rectangle before the ID is
                            // assigned.
                            if ((a.Type == AnnotationType.Rectangle) && (name.Length >= 14) && (name.Substring(0, 14) == "ALVAVEXMarker-"))
                            {
                                a = new AnnotationElement(AnnotationType.Marker);
                            }
                            a.ID = name;
                        }

                        // For Note and Freetext, the color attribute is the fill, matching what
                        // Save writes for them. For every other type it is the outline colour.
                        string color = xmlIn.GetAttribute("color");
                        if (!String.IsNullOrEmpty(color))
                        {
                            switch (a.Type)
                            {
                                case AnnotationType.Note:
                                case AnnotationType.Freetext:
                                    a.BackColor = Global.HtmlStringToColor(color);
                                    break;
                                default:
                                    a.LineColor = Global.HtmlStringToColor(color);
                                    break;
                            }
                        }

                        // interior-color is read after color, so when both are present it decides
                        // the background, even for Note and Freetext.
                        string interiorColor = xmlIn.GetAttribute("interior-color");
                        if (!String.IsNullOrEmpty(interiorColor))
                        {
                            a.BackColor = Global.HtmlStringToColor(interiorColor);
                        }

                        // opacity is a fraction from 0 to 1 that becomes the background alpha,
                        // keeping the RGB of the colour set above. It must come after color and
                        // interior-color, or they would replace the alpha. Adding 0.5 before the
                        // cast rounds to the nearest value: 0.5 gives 127.5 + 0.5 = 128, and 1
                        // gives 255. A value above 1 gives an alpha over 255, which FromArgb
                        // rejects with an exception that ends the load.
                        string opacity = xmlIn.GetAttribute("opacity");
                        if (!String.IsNullOrEmpty(opacity))
                        {
                            float op = float.Parse(opacity, System.Globalization.CultureInfo.InvariantCulture);
                            // Alles in int mit ".5" bekommt bei +.5 den nächst größeren Wert
                            a.BackColor = Color.FromArgb((int)((op * 255) + .5), a.BackColor);
                        }

                        // Both dates use the PDF date string format, the same one Save writes
                        // through Global.DateToPdfDateString.
                        string creationdate = xmlIn.GetAttribute("creationdate");
                        if (!String.IsNullOrEmpty(creationdate))
                        {
                            a.CreationTime = Global.PdfDateStringtoDate(creationdate);
                        }

                        string date = xmlIn.GetAttribute("date");
                        if (!String.IsNullOrEmpty(date))
                        {
                            a.ModificationTime = Global.PdfDateStringtoDate(date);
                        }

                       // width must be an integer string. Convert.ToInt32 throws on a value such
                       // as 1.5, which ends the whole load in the outer catch.
                       string width = xmlIn.GetAttribute("width");
                        if (!String.IsNullOrEmpty(width))
                        {
                            a.LineThickness = Convert.ToInt32(width);
                        }

                        // XFDF pages are zero-based, while AnnotationElement.Page is one-based, so
                        // page 0 becomes Page 1 and selects pageCanvasList[0]. A page outside the
                        // list assigns no canvas here. Without a canvas, the coordinates are not
                        // parsed and the annotation is not added at the end.
                        string page = xmlIn.GetAttribute("page");
                        if (!String.IsNullOrEmpty(page))
                        {
                            a.Page = Convert.ToInt32(page) + 1;
                            if (a.Page > 0 && a.Page <= pageCanvasList.Count)
                            {
                                a.Renderer.PageCanvas = pageCanvasList[a.Page - 1];
                            }
                        }

                        // Only the locked flag is interpreted: it sets Locked and switches off
                        // editing, moving and deleting. Other flags, such as the print flag
                        // written for redactions, are ignored.
                        string flags = xmlIn.GetAttribute("flags");
                        if (!String.IsNullOrEmpty(flags))
                        {
                            if (flags.Contains("locked"))
                            {
                                a.Locked = true;
                                a.EditEnabled = false;
                                a.MoveEnabled = false;
                                a.DeleteEnabled = false;
                            }
                        }

                        // Coordinates are read per type: box-shaped types from rect, Line from
                        // start and end, and Freehand from the child inklist.
                        switch (a.Type)
                        {
                            case AnnotationType.Note:
                            case AnnotationType.Stamp:
                            case AnnotationType.Marker:
                            case AnnotationType.Rectangle:
                            case AnnotationType.Ellipse:
                            case AnnotationType.Freetext:
                            case AnnotationType.Blackening:
                            case AnnotationType.Hyperlink:
                                // rect holds four comma-separated numbers x1,y1,x2,y2 in points.
                                // Anything other than four parts leaves the annotation without a
                                // path.
                                string rectange = xmlIn.GetAttribute("rect");
                                if (!String.IsNullOrEmpty(rectange))
                                {
                                    string[] xy = rectange.Split(',');
                                    if (xy.GetLength(0) == 4)
                                    {
                                        float fTmp1 = float.Parse(xy[0], NumberFormatInfo.InvariantInfo);
                                        float fTmp2 = float.Parse(xy[1], NumberFormatInfo.InvariantInfo);
                                        float fTmp3 = float.Parse(xy[2], NumberFormatInfo.InvariantInfo);
                                        float fTmp4 = float.Parse(xy[3], NumberFormatInfo.InvariantInfo);
                                        // The conversion needs the canvas height, so with no
                                        // canvas the path stays empty.
                                        if (a.Renderer.PageCanvas != null)
                                        {
                                            System.Drawing.Point start = new System.Drawing.Point();
                                            System.Drawing.Point end = new System.Drawing.Point();
                                            bool flipRectY = false;
                                            // By default, rect Y values count up from the bottom
                                            // of the page and are subtracted from the canvas
                                            // height. TopLeft orientation and the
                                            // _ALVAVEX_FLIP_RECTY marker in the ID each toggle
                                            // that choice, so having both cancels out. The marker
                                            // is also stripped from the ID, so it never takes part
                                            // in the ID match below.
                                            if(orientation == XfdfOrientation.TopLeft)
                                            {
                                                flipRectY = !flipRectY;
                                            }
                                            if (a.ID.Contains("_ALVAVEX_FLIP_RECTY"))
                                            {
                                                a.ID = a.ID.Replace("_ALVAVEX_FLIP_RECTY", "");
                                                flipRectY = !flipRectY;
                                            }
                                            // Each value is multiplied by 20 to go from points to
                                            // twips before the Global helpers convert it to canvas
                                            // units. In the bottom-up case, the subtraction from
                                            // NonScaledPageHeight turns PDF Y values into top-down
                                            // canvas values. This can leave the start point below
                                            // the end point.
                                            if (!flipRectY)
                                            {
                                                start = new System.Drawing.Point((int)(Global.CalcXFromTwips(fTmp1 * 20, (int)PDFDisplayUnits.Twips)), a.Renderer.PageCanvas.NonScaledPageHeight - (int)Global.CalcYFromTwips(fTmp2 * 20, (int)PDFDisplayUnits.Twips));
                                                end = new System.Drawing.Point((int)(Global.CalcXFromTwips(fTmp3 * 20, (int)PDFDisplayUnits.Twips)), a.Renderer.PageCanvas.NonScaledPageHeight - (int)Global.CalcYFromTwips(fTmp4 * 20, (int)PDFDisplayUnits.Twips));
                                            }
                                            else
                                            {
                                                start = new System.Drawing.Point((int)(Global.CalcXFromTwips(fTmp1 * 20, (int)PDFDisplayUnits.Twips)), (int)(Global.CalcYFromTwips(fTmp2 * 20, (int)PDFDisplayUnits.Twips)));
                                                end = new System.Drawing.Point((int)(Global.CalcXFromTwips(fTmp3 * 20, (int)PDFDisplayUnits.Twips)), (int)(Global.CalcYFromTwips(fTmp4 * 20, (int)PDFDisplayUnits.Twips)));

                                            }
                                            // The conversion can leave the corners in either
                                            // order, so X and Y are swapped independently until
                                            // start is the top-left corner and end the
                                            // bottom-right. Path then holds exactly those two
                                            // points.
                                            if (start.Y > end.Y)
                                            {
                                                int temp = start.Y;
                                                start.Y = end.Y;
                                                end.Y = temp;
                                            }
                                            if (start.X > end.X)
                                            {
                                                int temp = start.X;
                                                start.X = end.X;
                                                end.X = temp;
                                            }
                                            a.Path.Add(start);
                                            a.Path.Add(end);
                                        }
                                    }
                                }
                                break;
                            case AnnotationType.Line:
                                // start and end are each an x,y pair in points. The locals are
                                // filled crosswise: fTmp1 and fTmp3 are the start x and y, and
                                // fTmp2 and fTmp4 are the end x and y.
                                string start2 = xmlIn.GetAttribute("start");
                                string end2 = xmlIn.GetAttribute("end");
                                string head = xmlIn.GetAttribute("head");
                                string tail = xmlIn.GetAttribute("tail");
                                if (!String.IsNullOrEmpty(start2))
                                {
                                    if (!String.IsNullOrEmpty(end2))
                                    {
                                        string[] xy1 = start2.Split(',');
                                        string[] xy2 = end2.Split(',');
                                        if (xy1.GetLength(0) == 2)
                                        {
                                            if (xy2.GetLength(0) == 2)
                                            {
                                                float fTmp1 = float.Parse(xy1[0], NumberFormatInfo.InvariantInfo);
                                                float fTmp2 = float.Parse(xy2[0], NumberFormatInfo.InvariantInfo);
                                                float fTmp3 = float.Parse(xy1[1], NumberFormatInfo.InvariantInfo);
                                                float fTmp4 = float.Parse(xy2[1], NumberFormatInfo.InvariantInfo);
                                                if (a.Renderer.PageCanvas != null)
                                                {
                                                    // Unlike rect, line coordinates are always read as
                                                    // bottom-up, and they are first rounded to whole
                                                    // twips. For example, 10.03 points times 20 is
                                                    // 200.6; adding 0.5 gives 201.1, which casts to 201.
                                                    // Path keeps start then end without reordering, so
                                                    // the line's direction and its head and tail ends
                                                    // stay as stored.
                                                    System.Drawing.Point p1 = new System.Drawing.Point((int)(Global.CalcXFromTwips((int)((fTmp1 * 20) + 0.5), (int)PDFDisplayUnits.Twips)), a.Renderer.PageCanvas.NonScaledPageHeight - (int)Global.CalcYFromTwips((int)((fTmp3 * 20) + 0.5), (int)PDFDisplayUnits.Twips));
                                                    System.Drawing.Point p2 = new System.Drawing.Point((int)(Global.CalcXFromTwips((int)((fTmp2 * 20) + 0.5), (int)PDFDisplayUnits.Twips)), a.Renderer.PageCanvas.NonScaledPageHeight - (int)Global.CalcYFromTwips((int)((fTmp4 * 20) + 0.5), (int)PDFDisplayUnits.Twips));
                                                    a.Path.Add(p1);
                                                    a.Path.Add(p2);
                                                }
                                            }
                                        }
                                    }
                                }
                                // head and tail name the line endings at the start and end points.
                                // Save writes them with the enum's ToString, and
                                // Global.StringToLineEndingType maps them back.
                                if (!String.IsNullOrEmpty(head))
                                {
                                    a.LineBeginningType = Global.StringToLineEndingType(head);
                                }
                                if (!String.IsNullOrEmpty(tail))
                                {
                                    a.LineEndingType = Global.StringToLineEndingType(tail);
                                }

                                break;
                            // The ink element's points live in child gesture elements, so this
                            // case reads ahead until the inklist end tag. The text of a gesture is
                            // accumulated because it can be split into several text nodes, for
                            // example around a comment. Each closed gesture is parsed into its own
                            // point list by ParseGesture.
                            case AnnotationType.Freehand:
                                string gesture = "";
                                bool inInklist = false;
                                bool inGesture = false;
                                while (xmlIn.Read())
                                {
                                    // The inklist start and end tags bound this read-ahead. The
                                    // break at the end tag hands control back so the second switch
                                    // and the add step can run.
                                    if ((xmlIn.NodeType == XmlNodeType.Element) && (xmlIn.Name == "inklist"))
                                    {
                                        inInklist = true;
                                    }
                                    else if ((xmlIn.NodeType == XmlNodeType.EndElement) && (xmlIn.Name == "inklist"))
                                    {
                                        inInklist = false;
                                        break;
                                    }
                                    if (inInklist)
                                    {
                                        if ((xmlIn.NodeType == XmlNodeType.Element) && (xmlIn.Name == "gesture"))
                                        {
                                            // Clearing at each gesture start keeps the points of
                                            // one stroke out of the next.
                                            gesture = "";
                                            inGesture = true;
                                        }
                                        else if ((xmlIn.NodeType == XmlNodeType.EndElement) && (xmlIn.Name == "gesture"))
                                        {
                                            ParseGesture(gesture, a);
                                            inGesture = false;
                                        }
                                        if (inGesture && xmlIn.NodeType == XmlNodeType.Text)
                                        {
                                            gesture += xmlIn.Value;
                                        }
                                    }
                                }
                                break;
                        }

                        // A second pass reads the child content that follows the attributes: rich
                        // text for Note and Freetext, actions for Hyperlink, and the embedded
                        // appearance for Stamp. No child content is read here for the other types.
                        switch (a.Type)
                        {
                            case AnnotationType.Note:
                            case AnnotationType.Freetext:
                                // Reads forward until the closing contents-richtext tag. Text
                                // inside span elements is appended to Content, so several spans
                                // join into one string without separators; text outside spans is
                                // dropped. Each span's style is applied in turn, so the last
                                // styled span decides the font and colour.
                                bool inRichText = false;
                                bool inSpan = false;
                                while (xmlIn.Read())
                                {
                                    if ((xmlIn.NodeType == XmlNodeType.Element) && (xmlIn.Name == "contents-richtext"))
                                    {
                                        inRichText = true;
                                    }
                                    if (inRichText)
                                    {
                                        if ((xmlIn.NodeType == XmlNodeType.EndElement) && (xmlIn.Name == "contents-richtext"))
                                        {
                                            break;
                                        }
                                        if ((xmlIn.NodeType == XmlNodeType.Element) && (xmlIn.Name == "span"))
                                        {
                                            inSpan = true;
                                            string style = xmlIn.GetAttribute("style");
                                            if (!String.IsNullOrEmpty(style))
                                            {
                                                ParseStyle(style, a);
                                            }
                                        }                                      
                                        if ((xmlIn.NodeType == XmlNodeType.EndElement) & (xmlIn.Name == "span"))
                                        {
                                            inSpan = false;
                                        }
                                        if ((inSpan) && xmlIn.NodeType == XmlNodeType.Text)
                                        {
                                            a.Content += xmlIn.Value;
                                        }
                                    }
                                }
                                break;
                            // Reads to the closing link tag. Inside OnActivation, an Action may
                            // hold a URI or Named element whose Name attribute becomes Content,
                            // with the matching LinkType. A BorderStyleAlt element outside
                            // OnActivation supplies the border width, which must again be an
                            // integer.
                            case AnnotationType.Hyperlink:
                                bool inActivation = false;
                                bool inAction = false;
                                bool externalLink = false;
                                while (xmlIn.Read())
                                {
                                    // Significant whitespace nodes are skipped, so they never take
                                    // part in the tag checks.
                                    if (xmlIn.NodeType != XmlNodeType.SignificantWhitespace)
                                    {
                                        if ((xmlIn.NodeType == XmlNodeType.EndElement) && (xmlIn.Name == "link"))
                                        {
                                            break;
                                        }
                                        if ((xmlIn.NodeType == XmlNodeType.Element) && (xmlIn.Name == "OnActivation"))
                                        {
                                            inActivation = true;
                                        }
                                        else if (inActivation)
                                        {
                                            if ((xmlIn.NodeType == XmlNodeType.EndElement) && (xmlIn.Name == "OnActivation"))
                                            {
                                                inActivation = false;
                                            }
                                            else if ((xmlIn.NodeType == XmlNodeType.Element) && (xmlIn.Name == "Action"))
                                            {
                                                // An Action can wrap a GoTo element. While
                                                // externalLink is set, everything up to the GoTo end
                                                // tag is passed over, so only URI and Named elements
                                                // outside it set the link target.
                                                inAction = true;
                                            }
                                            else if (inAction)
                                            {
                                                if (externalLink)
                                                {
                                                    if ((xmlIn.NodeType == XmlNodeType.EndElement) && (xmlIn.Name == "GoTo"))
                                                    {
                                                        externalLink = false;
                                                    }
                                                }
                                                else if ((xmlIn.NodeType == XmlNodeType.Element) && (xmlIn.Name == "GoTo"))
                                                {
                                                    externalLink = true;
                                                }
                                                else if ((xmlIn.NodeType == XmlNodeType.EndElement) && (xmlIn.Name == "Action"))
                                                {
                                                    inAction = false;
                                                }
                                                else if ((xmlIn.NodeType == XmlNodeType.Element) && (xmlIn.Name == "URI"))
                                                {
                                                    a.LinkType = AnnotationLinkType.URI;
                                                    a.Content = xmlIn.GetAttribute("Name");
                                                }
                                                else if ((xmlIn.NodeType == XmlNodeType.Element) && (xmlIn.Name == "Named"))
                                                {
                                                    a.LinkType = AnnotationLinkType.Named;
                                                    a.Content = xmlIn.GetAttribute("Name");
                                                }
                                            }
                                        }
                                        else if ((xmlIn.NodeType == XmlNodeType.Element) && (xmlIn.Name == "BorderStyleAlt"))
                                        {
                                            string lineThickness = xmlIn.GetAttribute("Width");
                                            if (!String.IsNullOrEmpty(lineThickness))
                                            {
                                                a.LineThickness = Convert.ToInt32(lineThickness);
                                            }
                                        }
                                    }
                                }
                                break;
                            // Reads to the closing stamp tag. The appearance element's text is
                            // Base64 holding a further XML document, the form Save produces from
                            // PdfAppearance.AppearanceToXml. It is decoded into memory and parsed
                            // by ParseAppearance into a PDF dictionary for the stamp renderer.
                            case AnnotationType.Stamp:
                                bool inAppearance = false;
                                while (xmlIn.Read())
                                {
                                    if (xmlIn.NodeType != XmlNodeType.SignificantWhitespace)
                                    {
                                        if ((xmlIn.NodeType == XmlNodeType.EndElement) && (xmlIn.Name == "stamp"))
                                        {
                                            break;
                                        }
                                        else if ((xmlIn.NodeType == XmlNodeType.Element) && (xmlIn.Name == "appearance"))
                                        {
                                            // Only text inside appearance is decoded; other stamp
                                            // children are read past.
                                            inAppearance = true;
                                        }

                                        if (inAppearance)
                                        {
                                            if ((xmlIn.NodeType == XmlNodeType.EndElement) && (xmlIn.Name == "appearance"))
                                            {
                                                inAppearance = false;
                                            }
                                            else if (xmlIn.NodeType == XmlNodeType.Text)
                                            {
                                                // ReadContentAsBase64 decodes in chunks of up to 100
                                                // bytes and returns 0 once the text content is used
                                                // up, leaving the reader on the following node.
                                                int iread = 0;
                                                byte[] buffer = new byte[100];
                                                MemoryStream ms = new MemoryStream();
                                                BinaryWriter bw = new BinaryWriter(ms);
                                                while ((iread = xmlIn.ReadContentAsBase64(buffer, 0, 100)) > 0)
                                                {
                                                    bw.Write(buffer, 0, iread);
                                                }
                                                // The buffer must be rewound before parsing, or the
                                                // reader would start at the end of the written data.
                                                ms.Seek(0, SeekOrigin.Begin);
                                                Data_Form.DataReader.PdfObject pdfObject = ParseAppearance(ms, a);
                                                ms.Close();
                                                ms.Dispose();
                                                // A null result means the appearance could not be
                                                // read, and the renderer's appearance is not
                                                // assigned. Otherwise the returned AP dictionary is
                                                // wrapped for the renderer. The cast requires the
                                                // renderer to be an AnnotationStampRenderer.
                                                if (pdfObject != null)
                                                {
                                                    Data_Form.DataReader.PdfAppearance appearance = new Data_Form.DataReader.PdfAppearance((Data_Form.DataReader.PdfDictionary)pdfObject);
                                                    ((AnnotationStampRenderer)a.Renderer).PdfAppearence = appearance;
                                                }
                                            }
                                        }
                                    }
                                }
                                break;
                        }
                        // Update archive status if annotation has been read successfully.
                        a.Status = Alvavex.EvteVia.Archive.ArchiveStatus.Unmodified;
                    }

                }
                // Only annotations with a canvas are kept. Box and line coordinates were parsed
                // only when the canvas existed, so the two conditions go together.
                if (a != null && a.Renderer.PageCanvas != null)
                    {
                        // Update older annotation (same id) and add to active layer
                        if (!String.IsNullOrEmpty(a.ID))
                        {
                            // An annotation with an ID replaces the first existing annotation with
                            // that ID across the document's layers, searched in layer order; any
                            // further duplicates are left alone. The inner loop breaks right after
                            // removing, so the collection is not enumerated again after it
                            // changes.
                            foreach (var layer in document.Layers)
                            {
                                bool found = false;
                                foreach (var anno in layer.Annotations)
                                {
                                    if (anno.ID == a.ID)
                                    {
                                        layer.RemoveAnnotation(anno);
                                        found = true;
                                        break;
                                    }
                                }
                                if (found)
                                {
                                    break;
                                }
                            }
                        }
                        // The new annotation goes to the active layer of its own page canvas, not
                        // necessarily the layer the replaced one came from.
                        a.Renderer.PageCanvas.ActiveLayer.AddAnnotation(a, sendAnnoAddEvent);
                    }

            }
                // Closing the reader and the stream, including a stream supplied by the caller,
                // happens after the last node has been read.
                xmlIn.Close();
                stream.Close();
                stream.Dispose();
            }
            catch (Exception e)
            {
                // Parse and format errors from anywhere in the document, such as a non-numeric
                // coordinate, end reading here and are only logged.
                Logger.GetNativeLogger().Error("Error in XFDF File: " + e.Message);
            }
            return result;
        }

        /// <summary>
        /// Turns the XML produced for a stamp appearance into a tree of PdfObject nodes. A stack of
        /// ParserState values tracks the kind of container being read, and object_current points at
        /// the matching node. Opening a DICT, STREAM or ARRAY makes the new child current; its end
        /// tag pops the state and moves back to the parent through GetParent. Parsing starts at the
        /// DICT whose KEY is AP and stops when that dictionary closes. Unsupported structure
        /// returns null, and exceptions are logged.
        /// </summary>
        private static Data_Form.DataReader.PdfObject ParseAppearance(MemoryStream ms, AnnotationElement elem)
        {
            Data_Form.DataReader.PdfObject object_current = null;
            try
            {
                XmlTextReader xmlIn = new XmlTextReader(ms);
                xmlIn.XmlResolver = null;
                List<ParserState> stack = new List<ParserState>();
                // The bottom entry, OutsideAP, is never popped, so reaching it again marks the end
                // of the AP dictionary.
                stack.Add(ParserState.OutsideAP);
                bool work = true;
                while (work && xmlIn.Read())
                {

                    switch (stack[stack.Count - 1])
                    {
                        case ParserState.OutsideAP:
                            if (xmlIn.NodeType == XmlNodeType.Element && xmlIn.Name == "DICT")
                            {
                                // DICT elements before the AP one are ignored. The AP dictionary
                                // is created with a null parent and becomes the result.
                                if (xmlIn.GetAttribute("KEY") == "AP")
                                {
                                    stack.Add(ParserState.InsideDict);
                                    object_current = new Data_Form.DataReader.PdfDictionary(null);
                                }
                            }
                            break;
                        case ParserState.InsideDict:
                        case ParserState.InsideStream:
                            // Dictionaries and streams both hold keyed children, so they share the
                            // element handling below; only their own end tags differ.
                            if (stack[stack.Count - 1] == ParserState.InsideDict && xmlIn.NodeType == XmlNodeType.EndElement && xmlIn.Name == "DICT")
                            {
                                stack.RemoveAt(stack.Count - 1);
                                // When the stack falls back to OutsideAP, the closed dictionary
                                // was the AP root, so object_current stays on it and reading
                                // stops.
                                if (stack[stack.Count - 1] == ParserState.OutsideAP)
                                {
                                    work = false;
                                }
                                else
                                {
                                    // A nested dictionary has ended, so control returns to the
                                    // container that holds it.
                                    object_current = object_current.GetParent();
                                }
                            }
                            else if (stack[stack.Count - 1] == ParserState.InsideStream && xmlIn.NodeType == XmlNodeType.EndElement && xmlIn.Name == "STREAM")
                            {
                                stack.RemoveAt(stack.Count - 1);
                                object_current = object_current.GetParent(); ;
                            }
                            else if (xmlIn.NodeType == XmlNodeType.Element)
                            {
                                // Every child here is stored under its KEY attribute. The scalar
                                // values NAME, INT and BOOL are leaves and push no state. STREAM,
                                // DICT and ARRAY become the current object until their end tag.
                                String key = xmlIn.GetAttribute("KEY");
                                switch (xmlIn.Name)
                                {
                                    case "STREAM":
                                        Data_Form.DataReader.PdfStream stream = new Data_Form.DataReader.PdfStream(object_current);
                                        ((Data_Form.DataReader.PdfDictionary)object_current).SetValue(key, stream);
                                        // The stream becomes current, so a following DATA child
                                        // stores its mode and writes its bytes into this stream.
                                        stack.Add(ParserState.InsideStream);
                                        object_current = stream;
                                        break;
                                    case "DICT":
                                        Data_Form.DataReader.PdfDictionary dictionary = new Data_Form.DataReader.PdfDictionary(object_current);
                                        ((Data_Form.DataReader.PdfDictionary)object_current).SetValue(key, dictionary);
                                        stack.Add(ParserState.InsideDict);
                                        object_current = dictionary;
                                        break;
                                    case "ARRAY":
                                        Data_Form.DataReader.PdfArray array = new Data_Form.DataReader.PdfArray(object_current);
                                        ((Data_Form.DataReader.PdfDictionary)object_current).SetValue(key, array);
                                        stack.Add(ParserState.InsideArray);
                                        object_current = array;
                                        break;
                                    // NAME values are kept as a PdfString holding the VAL text.
                                    case "NAME":
                                        string value = xmlIn.GetAttribute("VAL");
                                        Data_Form.DataReader.PdfString pdfName = new Data_Form.DataReader.PdfString(object_current);
                                        pdfName.SetValue(value);
                                        ((Data_Form.DataReader.PdfDictionary)object_current).SetValue(key, pdfName);
                                        break;
                                    // INT and BOOL parse VAL with Convert, so a value such as 1.5
                                    // or yes throws and is logged in the catch below.
                                    case "INT":
                                        int iValue = Convert.ToInt32(xmlIn.GetAttribute("VAL"));
                                        Data_Form.DataReader.PdfInt pdfInt = new Data_Form.DataReader.PdfInt(object_current);
                                        pdfInt.SetValue(iValue);
                                        ((Data_Form.DataReader.PdfDictionary)object_current).SetValue(key, pdfInt);
                                        break;
                                    case "BOOL":
                                        bool bValue = Convert.ToBoolean(xmlIn.GetAttribute("VAL"));
                                        Data_Form.DataReader.PdfBool pdfBool = new Data_Form.DataReader.PdfBool(object_current);
                                        pdfBool.SetValue(bValue);
                                        ((Data_Form.DataReader.PdfDictionary)object_current).SetValue(key, pdfBool);
                                        break;
                                    // DATA is accepted only directly inside a STREAM; anywhere
                                    // else the whole appearance is rejected. The MODE and ENCODING
                                    // attributes are stored on the stream before its text is read
                                    // in the InsideData state.
                                    case "DATA":
                                        if (stack[stack.Count - 1] != ParserState.InsideStream)
                                            return null;

                                        string mode = xmlIn.GetAttribute("MODE");
                                        string encoding = xmlIn.GetAttribute("ENCODING");
                                        ((Data_Form.DataReader.PdfStream)object_current).SetModeEncoding(encoding, mode);
                                        stack.Add(ParserState.InsideData);
                                        break;
                                    default:
                                        break;
                                }
                            }
                            break;
                        // Array items have no keys and are appended in document order. FIXED,
                        // NAME, DICT and INT are supported, and any other element rejects the
                        // appearance. Only a nested DICT pushes a new state.
                        case ParserState.InsideArray:
                            if (xmlIn.NodeType == XmlNodeType.EndElement && xmlIn.Name == "ARRAY")
                            {
                                stack.RemoveAt(stack.Count - 1);
                                object_current = object_current.GetParent();
                            }
                            else if (xmlIn.NodeType == XmlNodeType.Element)
                            {
                                switch (xmlIn.Name)
                                {
                                    case "FIXED":
                                        float fValue = float.Parse(xmlIn.GetAttribute("VAL"), CultureInfo.InvariantCulture);
                                        Data_Form.DataReader.PdfFixed pdfFixed = new Data_Form.DataReader.PdfFixed(object_current);
                                        pdfFixed.SetValue(fValue);
                                        ((Data_Form.DataReader.PdfArray)object_current).AppendValue(pdfFixed);
                                        break;
                                    case "NAME":
                                        string sValue = xmlIn.GetAttribute("VAL");
                                        Data_Form.DataReader.PdfString pdfName = new Data_Form.DataReader.PdfString(object_current);
                                        pdfName.SetValue(sValue);
                                        ((Data_Form.DataReader.PdfArray)object_current).AppendValue(pdfName);
                                        break;
                                    case "DICT":
                                        Data_Form.DataReader.PdfDictionary dictionary = new Data_Form.DataReader.PdfDictionary(object_current);
                                        ((Data_Form.DataReader.PdfArray)object_current).AppendValue(dictionary);
                                        stack.Add(ParserState.InsideDict);
                                        object_current = dictionary;
                                        break;
                                    case "INT":
                                        int intValue = Convert.ToInt32(xmlIn.GetAttribute("VAL"));
                                        Data_Form.DataReader.PdfInt pdfInt = new Data_Form.DataReader.PdfInt(object_current);
                                        pdfInt.SetValue(intValue);
                                        ((Data_Form.DataReader.PdfArray)object_current).AppendValue(pdfInt);
                                        break;
                                    default:
                                        return null;
                                }
                            }
                            break;
                        // Stream data must be hex text in RAW mode. ReadContentAsBinHex decodes it
                        // in chunks of up to 100 bytes into the stream's writer. Any other
                        // encoding or mode returns null.
                        case ParserState.InsideData:
                            if (xmlIn.NodeType == XmlNodeType.Text)
                            {
                                Data_Form.DataReader.PdfStream stream = (Data_Form.DataReader.PdfStream)object_current;
                                BinaryWriter bw = stream.GetEncodedWriter();
                                if (stream.GetEncoding() == "HEX" && stream.GetMode() == "RAW")
                                {
                                    int iread = 0;
                                    byte[] buffer = new byte[100];
                                    while ((iread = xmlIn.ReadContentAsBinHex(buffer, 0, 100)) > 0)
                                    {
                                        bw.Write(buffer, 0, iread);
                                    }
                                }
                                else
                                {
                                    return null;
                                }
                            }
                            // This is not an else branch because ReadContentAsBinHex leaves the
                            // reader on the node after the text, normally the DATA end tag, which
                            // must be recognised in the same pass.
                            if (xmlIn.NodeType == XmlNodeType.EndElement && xmlIn.Name == "DATA")
                            {
                                stack.RemoveAt(stack.Count - 1);
                            }
                            break;
                        default:
                            return null;
                    }
                }
            }
            catch (Exception e)
            {
                Logger.GetNativeLogger().Error("ParseAppearance: " + e.Message);
            }

            // After a normal end, this is the AP root dictionary. It is null when no AP dictionary
            // was found. If the nodes run out first, it is whichever container was open last.
            return object_current;
        }
        /// <summary>
        /// Parses one gesture text of the form x,y;x,y;... in points into a new point list appended
        /// to PathsList. Y is flipped against the canvas height, as rect is by default. The list is
        /// added even without a canvas, but then stays empty. An entry without both numbers, such
        /// as the empty one after a trailing semicolon, makes float.Parse or the index throw, which
        /// ends the caller's load. For example, 10,20;30,40 gives two points.
        /// </summary>
        private static bool ParseGesture(string gesture, AnnotationElement elem)
        {
            string[] points = gesture.Split(';');
            elem.PathsList.Add(new List<Point>());
            for (int i = 0; i < points.Length; i++)
            {
                string[] x_y = points[i].Split(',');
                float x = float.Parse(x_y[0], NumberFormatInfo.InvariantInfo);
                float y = float.Parse(x_y[1], NumberFormatInfo.InvariantInfo);
                if (elem.Renderer.PageCanvas != null)
                {
                    Point p = new System.Drawing.Point((int)(Global.CalcXFromTwips(x * 20.0, (int)PDFDisplayUnits.Twips)), elem.Renderer.PageCanvas.NonScaledPageHeight - (int)Global.CalcYFromTwips(y * 20.0, (int)PDFDisplayUnits.Twips));
                    elem.PathsList[elem.PathsList.Count - 1].Add(p);
                }
            }
            return true;
        }
        /// <summary>
        /// Reads a CSS-like style string, as written by the annotation Save for rich text spans,
        /// into the element's fore colour and font. Items are split at semicolons and then at
        /// colons, and only items with exactly one colon count. color is applied at once. A font is
        /// built only when family, weight, size and style are all present, so a span without
        /// font-style leaves the font unchanged.
        /// </summary>
        private static bool ParseStyle(string style, AnnotationElement elem)
        {
            string[] styleItems = style.Split(';');
            string fontFamily = "";
            string fontWeight = "";
            string fontSize = "";
            string fontStyle = "";
            string textDecoration = "";
            for (int i = 0; i < styleItems.Length; i++)
            {
                string[] styleItem = styleItems[i].Split(':');
                if (styleItem.Length == 2)
                {
                    string itemType = styleItem[0].Trim();
                    string itemValue = styleItem[1].Trim();
                    switch(itemType)
                    {
                        case "font-family":
                            fontFamily = itemValue;
                            break;
                        case "font-weight":
                            fontWeight = itemValue;
                            break;
                        case "font-size":
                            fontSize = itemValue;
                            break;
                        case "font-style":
                            fontStyle = itemValue;
                            break;
                        case "text-decoration":
                            textDecoration = itemValue;
                            break;
                        case "color":
                            elem.ForeColor = Global.HtmlStringToColor(itemValue);
                            break;
                    }
                }
            }
            if (!string.IsNullOrEmpty(fontFamily) && !string.IsNullOrEmpty(fontWeight) && !string.IsNullOrEmpty(fontSize) && !string.IsNullOrEmpty(fontStyle))
            {
                System.Drawing.FontStyle fs = System.Drawing.FontStyle.Regular;
                // Only the exact values bold and italic set those styles; anything else, for
                // example 700 or oblique, stays regular.
                if (fontWeight == "bold")
                {
                    fs |= System.Drawing.FontStyle.Bold;
                }
                if (fontStyle == "italic")
                {
                    fs |= System.Drawing.FontStyle.Italic;
                }
                // Underline takes precedence: the decoration line-through underline, which Save
                // writes when both are set, yields an underlined font without strikeout.
                if (textDecoration.Contains("underline"))
                {
                    fs |= System.Drawing.FontStyle.Underline;
                }
                else if (textDecoration.Contains("line-through"))
                {
                    fs |= System.Drawing.FontStyle.Strikeout;
                }
                // font-size must be a plain number such as 12; a unit suffix such as 12pt makes
                // float.Parse throw.
                float size = float.Parse(fontSize, NumberFormatInfo.InvariantInfo);
                elem.Font = new System.Drawing.Font(fontFamily, size, fs);
            }
            return true;
        }

        /// <summary>
        /// Serialises annotations from annoList into an XFDF string, filtered by type, page and
        /// redaction kind. annotype None keeps every type. reqPage -1 keeps every page; any other
        /// value selects that zero-based page. redactChoice limits which Blackening annotations are
        /// included. When filename is given, an f element references its file name without the
        /// directory. The XML is built in memory as UTF-8 and returned as a string that
        /// LoadAnnotations can read back.
        /// </summary>
        internal string Save(List<AnnotationLayer> annoList, string filename, AnnotationType annotype, int reqPage, AnnotationRedactType redactChoice)
        {
            MemoryStream ms = new MemoryStream();
            XmlWriterSettings settings = new XmlWriterSettings();
            // UTF-8 settings make the writer emit a UTF-8 declaration and byte order mark. The
            // StreamReader at the end consumes the mark, so the returned string starts with the
            // declaration.
            settings.Encoding = System.Text.Encoding.GetEncoding("utf-8");
            settings.CheckCharacters = true;

            XmlWriter xmlOut = XmlWriter.Create(ms, settings);
            xmlOut.WriteStartDocument();
            xmlOut.WriteComment("ALVAVEX image Annotations Export");
            // The root is written in the XFDF namespace, so child elements inherit it without a
            // prefix.
            xmlOut.WriteStartElement("xfdf", "http://ns.adobe.com/xfdf/");
            xmlOut.WriteAttributeString("xml", "space", null, "preserve");
            xmlOut.WriteStartElement("annots");

            

            foreach (var layer in annoList)
            {
                foreach (var ele in layer.Annotations)
                {
                    // Annotations without a renderer or canvas are skipped, because the
                    // coordinates below need the canvas's page size and rotation.
                    if (ele.Renderer != null && ele.Renderer.PageCanvas != null)
                    {
                        if ((annotype == AnnotationType.None) || (ele.Type == annotype))
                        {
                            // ele.Page is one-based, while reqPage counts from zero, so reqPage 2
                            // selects annotations with Page 3.
                            if ((reqPage == -1) || (ele.Page == reqPage + 1))   // Page of Annotation = while rendering Page +1 ==> (reuqPage+1)
                            {
                                // Deleted annotations are left out. A Blackening is written only
                                // when redactChoice is All or equals its RedactType; other types
                                // pass regardless of redactChoice.
                                if ((ele.Status != Alvavex.EvteVia.Archive.ArchiveStatus.Deleted) &&
                                    ((ele.Type != AnnotationType.Blackening) ||
                                    ((redactChoice == AnnotationRedactType.All) || (redactChoice == ele.RedactType))))
                                {
                                    // The element name for each type mirrors the mapping in
                                    // LoadAnnotations. Types without a case reach continue before
                                    // any element is opened, so the writer stays balanced. Note,
                                    // Freetext and FreetextCallout all become freetext and are
                                    // told apart by intent.
                                    switch (ele.Type)
                                    {
                                        case AnnotationType.Rectangle:
                                            xmlOut.WriteStartElement("square");
                                            break;
                                        case AnnotationType.Ellipse:
                                            xmlOut.WriteStartElement("circle");
                                            break;
                                        case AnnotationType.Freehand:
                                            xmlOut.WriteStartElement("ink");
                                            break;
                                        case AnnotationType.Marker: // Save Marker as Square
                                            xmlOut.WriteStartElement("square");
                                            // LineThickness is set to 0 on the annotation itself,
                                            // not just in the output. As a result, no outline
                                            // colour is written for the marker below, and the
                                            // object keeps the zero afterwards.
                                            ele.LineThickness = 0; // Marker has no border
                                            break;
                                        case AnnotationType.Line:
                                            xmlOut.WriteStartElement("line");
                                            break;
                                        case AnnotationType.Blackening:
                                            xmlOut.WriteStartElement("redact");
                                            break;
                                        case AnnotationType.Note:
                                        case AnnotationType.Freetext:
                                        case AnnotationType.FreetextCallout:
                                            xmlOut.WriteStartElement("freetext");
                                            break;
                                        case AnnotationType.Stamp: //Stamp is not backwards compatible till now, can be built by custom tags.
                                            xmlOut.WriteStartElement("stamp");
                                            break;    
                                        default:
                                            continue;
                                    }
                                    // Properties of all types
                                    if (!string.IsNullOrEmpty(ele.ID))
                                        xmlOut.WriteAttributeString("name", ele.ID.ToString());

                                    // Page numbers are written zero-based. For a single-page
                                    // export the page is always 0, since the output then describes
                                    // only that page. For example, an annotation with Page 3 and
                                    // reqPage 2 is written with page 0.
                                    int page = ele.Page - 1;
                                    if (page >= 0)
                                        if (reqPage == -1)
                                            xmlOut.WriteAttributeString("page", page.ToString());
                                        // Save only the page that has been rendered for partial XFDF
                                        else
                                            xmlOut.WriteAttributeString("page", "0");

                                    // flags collects comma-separated values: locked here and print
                                    // for redactions later, giving for example locked,print. The
                                    // attribute is written only when the list is not empty.
                                    string flags = "";
                                    if (ele.Locked)
                                    {
                                        if (!string.IsNullOrEmpty(flags))
                                        {
                                            flags += ",";
                                        }
                                        flags += "locked"; ;
                                    }
                                    if (ele.Status == Alvavex.EvteVia.Archive.ArchiveStatus.Deleted) // Set deleted status, will not be used if annotation has been reopened
                                    {
                                        xmlOut.WriteAttributeString("ALVAVEX_delete", "1");
                                        xmlOut.WriteEndElement();
                                    }
                                    else
                                    {
                                        // title is Creator; Modifier when a different, non-empty
                                        // modifier exists, and otherwise just the creator.
                                        string title = ele.Creator;
                                        if (!string.IsNullOrEmpty(ele.Modifier) && (ele.Modifier != ele.Creator))
                                            title += "; " + ele.Modifier;

                                        xmlOut.WriteAttributeString("creationdate", Global.DateToPdfDateString(ele.CreationTime));
                                        xmlOut.WriteAttributeString("date", Global.DateToPdfDateString(ele.ModificationTime));
                                        xmlOut.WriteAttributeString("title", title);


                                        // Shape types write the outline colour only when they have
                                        // a border, and always write width so LoadAnnotations can
                                        // restore LineThickness. The text types write their
                                        // background as color, matching how LoadAnnotations reads
                                        // color for Note and Freetext. The intent and IT pair lets
                                        // a Freetext be recognised again on load.
                                        switch (ele.Type)
                                        {
                                            case AnnotationType.Line:
                                            case AnnotationType.Marker:
                                            case AnnotationType.Rectangle:
                                            case AnnotationType.Ellipse:
                                            case AnnotationType.Freehand:
                                                if (ele.LineThickness > 0)
                                                {
                                                    // Strict XFDF (for redact annotation this is the outline color) 
                                                    xmlOut.WriteAttributeString("color", Global.ColorToHtmlString(ele.LineColor));
                                                }
                                                // ALVAVEX Extension (Repaint)
                                                xmlOut.WriteAttributeString("width", ele.LineThickness.ToString());
                                                break;
                                            case AnnotationType.Note:
                                                xmlOut.WriteAttributeString("color", Global.ColorToHtmlString(ele.BackColor));

                                                // ALVAVEX Extension (Repaint)
                                                xmlOut.WriteAttributeString("width", ele.LineThickness.ToString());
                                                break;
                                            case AnnotationType.Freetext:

                                                xmlOut.WriteAttributeString("color", Global.ColorToHtmlString(ele.BackColor));

                                                // ALVAVEX Extension (Repaint)
                                                xmlOut.WriteAttributeString("width", ele.LineThickness.ToString());
                                                xmlOut.WriteAttributeString("intent", "FreeTextTypeWriter");
                                                xmlOut.WriteAttributeString("IT", "FreeTextTypeWriter");
                                                break;
                                            case AnnotationType.FreetextCallout:

                                                xmlOut.WriteAttributeString("color", Global.ColorToHtmlString(ele.BackColor));

                                                // ALVAVEX Extension (Repaint)
                                                xmlOut.WriteAttributeString("width", ele.LineThickness.ToString());
                                                xmlOut.WriteAttributeString("intent", "FreeTextCallout");
                                                xmlOut.WriteAttributeString("IT", "FreeTextCallout");
                                                break;

                                            default:
                                                break;
                                        }

                                        // rect is computed in points from the renderer's bounding
                                        // box, with Y flipped to bottom-up. Its four fields hold
                                        // the coordinates x1,y1,x2,y2 rather than a size, matching
                                        // how LoadAnnotations reads rect. For example, a box at X
                                        // 10, Y 20, width 30 and height 40 on a canvas of height H
                                        // uses the canvas values 10, H-60, 40 and H-20, before
                                        // conversion to twips and division by 20. For pages
                                        // rotated 90 or 270 degrees, the unscaled page width takes
                                        // the place of the height.
                                        RectangleF rect;
                                        Rectangle boundingBox = ele.Renderer.GetBoundingBox();
                                        int rotation = ele.Renderer.PageCanvas.Rotation;

                                        if ((rotation == 90) || (rotation == 270))
                                        {
                                            rect = new RectangleF((float)Global.CalcXToTwips(boundingBox.X, (int)PDFDisplayUnits.Twips) / 20, (float)Global.CalcXToTwips(ele.Renderer.PageCanvas.NonScaledPageWidth - (boundingBox.Y + boundingBox.Height), (int)PDFDisplayUnits.Twips) / 20,
                                                     (float)Global.CalcXToTwips(boundingBox.X + boundingBox.Width, (int)PDFDisplayUnits.Twips) / 20, (float)Global.CalcXToTwips(ele.Renderer.PageCanvas.NonScaledPageWidth - boundingBox.Y, (int)PDFDisplayUnits.Twips) / 20);
                                        }
                                        else
                                        {
                                            rect = new RectangleF((float)Global.CalcXToTwips(boundingBox.X, (int)PDFDisplayUnits.Twips) / 20, (float)Global.CalcXToTwips(ele.Renderer.PageCanvas.NonScaledPageHeight - (boundingBox.Y + boundingBox.Height), (int)PDFDisplayUnits.Twips) / 20,
                                                     (float)Global.CalcXToTwips(boundingBox.X + boundingBox.Width, (int)PDFDisplayUnits.Twips) / 20, (float)Global.CalcXToTwips(ele.Renderer.PageCanvas.NonScaledPageHeight - boundingBox.Y, (int)PDFDisplayUnits.Twips) / 20);
                                        }

                                        // Numbers use the invariant culture, so the decimal
                                        // separator is always a dot and commas only separate
                                        // values.
                                        string strRect = rect.X.ToString(NumberFormatInfo.InvariantInfo) + "," + rect.Y.ToString(NumberFormatInfo.InvariantInfo) + "," + rect.Width.ToString(NumberFormatInfo.InvariantInfo) + "," + rect.Height.ToString(NumberFormatInfo.InvariantInfo);
                                        xmlOut.WriteAttributeString("rect", strRect);

                                        // Redactions carry the print flag in addition to any
                                        // locked flag.
                                        if (ele.Type == AnnotationType.Blackening)
                                        {
                                            if (!string.IsNullOrEmpty(flags))
                                            {
                                                flags += ",";
                                            }
                                            flags += "print"; ;
                                        }
                                        if (!string.IsNullOrEmpty(flags))
                                            xmlOut.WriteAttributeString("flags", flags);

                                        // This switch adds type-specific attributes and child
                                        // elements after the common ones. Every case leaves the
                                        // annotation element open for the shared end call after
                                        // the switch.
                                        switch (ele.Type)
                                        {
                                            // opacity is written only for translucent fills, as
                                            // alpha divided by 255. Alpha 128 gives about 0.502,
                                            // which LoadAnnotations turns back into 128.
                                            case AnnotationType.Rectangle:
                                            case AnnotationType.Ellipse:
                                                // Repaint
                                                if (ele.BackColor.A < 255)
                                                    xmlOut.WriteAttributeString("opacity", (ele.BackColor.A / 255f).ToString(NumberFormatInfo.InvariantInfo));

                                                xmlOut.WriteAttributeString("interior-color", Global.ColorToHtmlString(ele.BackColor));
                                                break;
                                            // A marker is always written at half opacity, whatever
                                            // the alpha of its background, so it reloads with
                                            // alpha 128.
                                            case AnnotationType.Marker:
                                                // Repaint expected
                                                xmlOut.WriteAttributeString("opacity", (0.5f).ToString(NumberFormatInfo.InvariantInfo));
                                                xmlOut.WriteAttributeString("interior-color", Global.ColorToHtmlString(ele.BackColor));
                                                break;
                                            // Besides both colour attributes, a redaction carries
                                            // a data element whose text is a PDF content stream
                                            // that fills the same rectangle with the background
                                            // colour.
                                            case AnnotationType.Blackening:
                                                xmlOut.WriteAttributeString("color", Global.ColorToHtmlString(ele.LineColor));
                                                xmlOut.WriteAttributeString("interior-color", Global.ColorToHtmlString(ele.BackColor));
                                                // !!Adobe Bug: If there is no start-attribute within the inklist, Adobe will not parse the xfdf-file correctly (Ref: Adobe-Bug ID: 2430279 )
                                                // Therefore coords:
                                                xmlOut.WriteAttributeString("coords", "");
                            
                                                // Important for unregistered Adobe-Reader in No-Trial-Mode, otherwise you will not be able to edit the rectangle afterwards
                                                xmlOut.WriteAttributeString("mimetype", "Form");
                                                // Important for editability by Adobe-Reader (unregistered)
                                                xmlOut.WriteAttributeString("subject", Alvavex.EvteVia.Properties.Resources.BlackeningSubject);    // Important: XFDF Custom subject for Blackening
                                                // Required for propper rendering in Adobe Reader, if not set reader throws an exception
                                                xmlOut.WriteStartElement("defaultappearance");
                                                xmlOut.WriteString("/Helv 10 Tf");
                                                xmlOut.WriteEndElement();

                                                // Save the PDF Redact definition for backwards compatibility
                                                // It does not contain the color definition as we dont want to overwrite it within the PDF (even "black" not hard-coded)
                                                // For blueish/read/green coloring of the annotation the color information is stored within the XFDF normal appearance of the ALVAVEX/Adobe tag  

                                                //  This is a one-line PDF inserted as data to the Redact\AP annotation. It is needed for compatibility with pre 8.0.7 versions.
                                                //  This is the contents of a transparent form xobject followed by a series of painting operators which
                                                //  when rendered have the same result as if we rendered the annotation data.
                                                //  MODE="filtered" means that the data is compressed.  Good: because we want to keep the
                                                //  file size small.  But unfortunately, both Acrobat and PDF-XChange currently seem to have
                                                //  problems while the stream is compressed. So, we set the encoding to ascii to make it
                                                //  easier for the others to parse.  When adobe updates their XFDF plugin we need to keep
                                                //  in mind that encoding may become binHex instead.  In that case the "<DATA" line should
                                                //  be adjusted accordingly.										
                                                xmlOut.WriteStartElement("data");
                                                xmlOut.WriteAttributeString("MODE", "filtered");
                                                xmlOut.WriteAttributeString("encoding", "ascii");
                                                // The fill operator depends on the background. With
                                                // zero saturation, meaning R, G and B are equal, a
                                                // single gray value with g is enough; otherwise the
                                                // three components go with rg. Black gives 0 g, and
                                                // pure red gives 1 0 0 rg.
                                                string color = "";
                                                if (ele.BackColor.GetSaturation() == 0)
                                                {
                                                    color = (ele.BackColor.R / 255f).ToString(NumberFormatInfo.InvariantInfo) + " g ";
                                                }
                                                else
                                                {
                                                    color = string.Format("{0} {1} {2} rg ", (ele.BackColor.R / 255f).ToString(NumberFormatInfo.InvariantInfo), (ele.BackColor.G / 255f).ToString(NumberFormatInfo.InvariantInfo), (ele.BackColor.B / 255f).ToString(NumberFormatInfo.InvariantInfo));
                                                }

                                                // After an identity cm, the path moves to (x1,y1),
                                                // draws lines to (x2,y1), (x2,y2) and (x1,y2),
                                                // returns to the start and fills with f. It uses the
                                                // corner values kept in rect's X, Y, Width and
                                                // Height fields.
                                                string strStream = color +
                                                   "1 0 0 1 0 0 cm " +
                                                   rect.X.ToString(NumberFormatInfo.InvariantInfo) + ' ' + rect.Y.ToString(NumberFormatInfo.InvariantInfo) + " m " +
                                                   rect.Width.ToString(NumberFormatInfo.InvariantInfo) + ' ' + rect.Y.ToString(NumberFormatInfo.InvariantInfo) + " l " +
                                                   rect.Width.ToString(NumberFormatInfo.InvariantInfo) + ' ' + rect.Height.ToString(NumberFormatInfo.InvariantInfo) + " l " +
                                                   rect.X.ToString(NumberFormatInfo.InvariantInfo) + ' ' + rect.Height.ToString(NumberFormatInfo.InvariantInfo) + " l " +
                                                   rect.X.ToString(NumberFormatInfo.InvariantInfo) + ' ' + rect.Y.ToString(NumberFormatInfo.InvariantInfo) + " l f ";

                                                // length is the character count of the stream text.
                                                xmlOut.WriteAttributeString("length", strStream.Length.ToString());
                                                xmlOut.WriteAttributeString("filter", "FlateDecode");
                                                xmlOut.WriteString(strStream);
                                                xmlOut.WriteEndElement();
                                                break;
                                            // A line writes its first two Path points as start and
                                            // end in points, each with Y flipped against the
                                            // canvas height, the reverse of the reading in
                                            // LoadAnnotations. Path must hold at least two points,
                                            // or the indexer throws. The interior colour is taken
                                            // from the background.
                                            case AnnotationType.Line:
                                                // Repair for Adobe (expects two values per coordinate.
                                                float X1 = ((float)Global.CalcXToTwips(ele.Path[0].X, 1440)) / 20;
                                                float Y1 = ((float)Global.CalcXToTwips((ele.Renderer.PageCanvas.NonScaledPageHeight - ele.Path[0].Y), (int)PDFDisplayUnits.Twips)) / 20;
                                                float X2 = ((float)Global.CalcXToTwips(ele.Path[1].X, (int)PDFDisplayUnits.Twips)) / 20;
                                                float Y2 = ((float)Global.CalcXToTwips((ele.Renderer.PageCanvas.NonScaledPageHeight - ele.Path[1].Y), (int)PDFDisplayUnits.Twips)) / 20;
                                                string line1 = X1.ToString(NumberFormatInfo.InvariantInfo) + ',' + Y1.ToString(NumberFormatInfo.InvariantInfo);
                                                string line2 = X2.ToString(NumberFormatInfo.InvariantInfo) + ',' + Y2.ToString(NumberFormatInfo.InvariantInfo);

                                                xmlOut.WriteAttributeString("start", line1);
                                                xmlOut.WriteAttributeString("end", line2);
                                                xmlOut.WriteAttributeString("head", ele.LineBeginningType.ToString());
                                                xmlOut.WriteAttributeString("tail", ele.LineEndingType.ToString());

                                                // Evtl.: implement line as polyline for configurable linecaps (start, end as is, not expanded by width...)
                                                xmlOut.WriteAttributeString("intent", "LineArrow");
                                                // Repaint
                                                xmlOut.WriteAttributeString("interior-color", Global.ColorToHtmlString(ele.BackColor));

                                                break;
                                            // Each stroke in the freehand renderer's DisplayPath
                                            // becomes one gesture element whose text is x,y pairs
                                            // in points joined by semicolons, for example
                                            // 10,20;30,40. There is no trailing semicolon, which
                                            // ParseGesture needs. The cast requires the renderer
                                            // to be an AnnotationFreehandRenderer.
                                            case AnnotationType.Freehand:

                                                xmlOut.WriteStartElement("inklist");
                                                List<List<System.Drawing.Point>> displayPath = ((AnnotationFreehandRenderer)ele.Renderer).DisplayPath;
                                                for (int j = 0; j < displayPath.Count; j++)
                                                {
                                                    xmlOut.WriteStartElement("gesture");
                                                    for (int i = 0; i < displayPath[j].Count; i++)
                                                    {
                                                        if (i != 0)
                                                            xmlOut.WriteString(";");
                                                        float dX = ((float)Global.CalcXToTwips(displayPath[j][i].X, (int)PDFDisplayUnits.Twips)) / 20;
                                                        float dY = ((float)Global.CalcXToTwips(ele.Renderer.PageCanvas.NonScaledPageHeight - displayPath[j][i].Y, (int)PDFDisplayUnits.Twips)) / 20;
                                                        xmlOut.WriteString(dX.ToString(NumberFormatInfo.InvariantInfo));
                                                        xmlOut.WriteString(",");
                                                        xmlOut.WriteString(dY.ToString(NumberFormatInfo.InvariantInfo));

                                                    }
                                                    xmlOut.WriteEndElement();
                                                }
                                                xmlOut.WriteEndElement();
                                                break;
                                            // A stamp without an appearance gets a new one, built
                                            // from the renderer's bitmap when it has one, and the
                                            // renderer keeps it for later saves. The appearance is
                                            // written as XML into a separate buffer and embedded
                                            // as Base64. The Stamp branch of LoadAnnotations
                                            // decodes it and hands it to ParseAppearance.
                                            case AnnotationType.Stamp:
                                                xmlOut.WriteStartElement("appearance");
                                                Data_Form.DataReader.PdfAppearance appearance = ((AnnotationStampRenderer)ele.Renderer).PdfAppearence;
                                                if (appearance == null)
                                                {
                                                    appearance = new Data_Form.DataReader.PdfAppearance();
                                                    ((AnnotationStampRenderer)ele.Renderer).PdfAppearence = appearance;
                                                    if (((AnnotationStampRenderer)ele.Renderer).BitmapRepresentation != null)
                                                    {
                                                        appearance.CreateNewAppearanceFromBitmap(((AnnotationStampRenderer)ele.Renderer).BitmapRepresentation);
                                                    }
                                                }
                                                if (appearance != null)
                                                {
                                                    MemoryStream msAppearance = new MemoryStream();
                                                    XmlTextWriter xmlOutAppearance = new XmlTextWriter(msAppearance, System.Text.Encoding.Default);
                                                    if (appearance.AppearanceToXml(xmlOutAppearance))
                                                    {
                                                        // GetBuffer exposes the whole internal buffer, which
                                                        // can be longer than the data, so Length bounds what
                                                        // is encoded. Nothing is embedded when
                                                        // AppearanceToXml reports failure, leaving an empty
                                                        // appearance element.
                                                        xmlOut.WriteBase64(msAppearance.GetBuffer(), 0, (int)msAppearance.Length);
                                                    }
                                                    xmlOutAppearance.Close();
                                                    msAppearance.Close();
                                                    msAppearance.Dispose();
                                                }
                                                xmlOut.WriteEndElement();
                                                break;
                                            // Text annotations write opacity as rectangles do,
                                            // then a contents-richtext XHTML body with one
                                            // paragraph and one span. The span's style uses the
                                            // keys ParseStyle reads, so LoadAnnotations can
                                            // restore font and colour from it.
                                            case AnnotationType.Note:
                                            case AnnotationType.Freetext:
                                            case AnnotationType.FreetextCallout:
                                                // Strict XFDf: color is not used ant "intent=StickyNote" defines icon

                                                // imitate acrobats behavior:
                                                // If alpha < 255 add opacity attribute in [0.0,1.0] 
                                                if (ele.BackColor.A < 255)
                                                    xmlOut.WriteAttributeString("opacity", (ele.BackColor.A / 255f).ToString(NumberFormatInfo.InvariantInfo));


                                                xmlOut.WriteStartElement("contents-richtext");
                                                xmlOut.WriteStartElement("body", "http://www.w3.org/1999/xhtml");
                                                xmlOut.WriteAttributeString("xmlns", "xfa", null, "http://www.xfa.org/schema/xfa-data/1.0/");
                                                // The xfa namespace and its two version attributes
                                                // are fixed values on the body; LoadAnnotations does
                                                // not read them.
                                                xmlOut.WriteAttributeString("xfa", "APIVersion", null, "Acrobat:7.0.8");
                                                xmlOut.WriteAttributeString("xfa", "spec", null, "2.0.2");

                                                // For adobe to display the annotation correctly and also be able to edit it we need to
                                                // specify the colour components individually here (rather than use the
                                                // color attribute that XFDF defines).  This one obviously specifies the colour of
                                                // actual text.  Do it only if the width is greater then zero simply because
                                                // width 0 implies in our world that we are not doing the border...
                                                if (ele.LineThickness > 0)
                                                {
                                                    xmlOut.WriteStartElement("defaultappearance");
                                                    xmlOut.WriteString(string.Format ("{0} {1} {2} rg",
                                                         (ele.LineColor.R / 255f).ToString(NumberFormatInfo.InvariantInfo),
                                                         (ele.LineColor.G / 255f).ToString(NumberFormatInfo.InvariantInfo),
                                                         (ele.LineColor.B / 255f).ToString(NumberFormatInfo.InvariantInfo)));

                                                    xmlOut.WriteEndElement();
                                                }
                                                
                                                xmlOut.WriteStartElement("p");
                                                xmlOut.WriteStartElement("span");
                                                // Font size uses the invariant culture and carries
                                                // no unit, as ParseStyle's float.Parse requires.
                                                // Weight and style are always written, so
                                                // ParseStyle's need for all four font values is met.
                                                string style = string.Format("font-family:{0};font-size:{1};font-weight:{2};font-style:{3};color:{4}", ele.Font.Name, ele.Font.Size.ToString(NumberFormatInfo.InvariantInfo), ele.Font.Bold ? "bold" : "normal", ele.Font.Italic ? "italic" : "normal", Global.ColorToHtmlString(ele.ForeColor));
                                                // With both strikeout and underline set, they share
                                                // one text-decoration item; otherwise at most one of
                                                // the two inner branches adds an item.
                                                if ((ele.Font.Strikeout) && (ele.Font.Underline))
                                                {
                                                    style += ";text-decoration:line-through underline";
                                                }
                                                else
                                                {
                                                    if (ele.Font.Strikeout)
                                                    {
                                                        style += ";text-decoration:line-through";
                                                    }
                                                    if (ele.Font.Underline)
                                                    {
                                                        style += ";text-decoration:underline";
                                                    }
                                                }
                                                xmlOut.WriteAttributeString("style", style);
                                                // WriteString escapes markup characters in Content,
                                                // so it is read back as text inside the span.
                                                xmlOut.WriteString(ele.Content);
                                                // These four calls close span, p, body and
                                                // contents-richtext. The annotation element itself
                                                // is closed after the switch.
                                                xmlOut.WriteEndElement();
                                                xmlOut.WriteEndElement();
                                                xmlOut.WriteEndElement();
                                                xmlOut.WriteEndElement();
                                                break;
                                            default: break;
                                        }
                                        // Closes the annotation element opened in the first type
                                        // switch.
                                        xmlOut.WriteEndElement();
                                    }
                                }
                            }
                        }
                    }
                }
            }
            xmlOut.WriteEndElement(); // annots (content of XFDF element)

            // Add XDFD for PDF Document
            if(!String.IsNullOrEmpty(filename))
            {
                // Only the file name is written as href, without the directory.
                xmlOut.WriteStartElement("f");
                xmlOut.WriteAttributeString("href", new FileInfo(filename).Name);
                xmlOut.WriteEndElement();

            }
            xmlOut.WriteEndElement(); // xfdf (root element)

            xmlOut.WriteEndDocument();
            // Flush pushes the buffered XML into the MemoryStream before it is rewound and read.
            // The writer is closed only after the text has been read.
            xmlOut.Flush();
            ms.Position = 0;
            StreamReader sr = new StreamReader(ms, System.Text.Encoding.UTF8);
            String xfdf = sr.ReadToEnd();
            xmlOut.Close();
            sr.Close();
            sr.Dispose();
            ms.Close();
            ms.Dispose();
            return xfdf;
        }

        /// <summary>
        /// Reads field values from an XFDF file in the layout written by the FormData overload of
        /// Save. A field element starts a new FormData with its name. Each value element stores its
        /// text and adds the current FormData to the result. An f element updates the href kept for
        /// HRefFileName. The result array keeps document order.
        /// </summary>
        internal FormData[] LoadFormData(String filename)
        {
            List<FormData> result = new List<FormData>();
            // A value element that comes before any field is stored on this initial object, which
            // has no name set here.
            FormData data = new FormData();

            XmlTextReader xmlIn = new XmlTextReader(filename);
            xmlIn.XmlResolver = null;
            while (xmlIn.Read())
            {
                if (xmlIn.NodeType == XmlNodeType.Element)
                {
                    if (xmlIn.Name == "field")
                    {
                        data = new FormData();
                        data.Name = xmlIn.GetAttribute("name");
                    }
                    else if (xmlIn.Name == "value")
                    {
                        // On an element node, MoveToContent stays put, so ReadString returns the
                        // text of the value element, or an empty string for an empty element.
                        if (xmlIn.MoveToContent() != XmlNodeType.None)
                        {
                            data.Data = xmlIn.ReadString();
                        }
                        result.Add(data);
                    }
                    else if (xmlIn.Name == "f")
                    {
                        m_OriginalFileName = xmlIn.GetAttribute("href");
                    }
                    
                }
            }
            xmlIn.Close();
            // The list is copied in order into an array of the same length.
            FormData[] r = new FormData[result.Count];
            for (int i = 0; i < result.Count; i++)
            {
                r[i] = result[i];
            }
            return r;
        }

        /// <summary>
        /// States of ParseAppearance: outside the AP dictionary, inside a dictionary or stream with
        /// keyed children, inside an array with unkeyed items, and inside a stream's DATA text.
        /// </summary>
        enum ParserState { OutsideAP, InsideDict, InsideStream, InsideArray, InsideData };
    }    
}
