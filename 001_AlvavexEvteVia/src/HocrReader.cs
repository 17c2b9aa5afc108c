/*
 * Reads an hOCR (HTML-based OCR output) stream and turns its words into TextViewBase runs with
 * per-character positions, scaled to a target image size. LoadHocrFile_SingleElement streams the
 * XML forward. The ocr_page box sets the scale ratios, each ocr_line starts a new run, and each
 * ocr_word's bbox plus its text adds points. A run is closed at a wide horizontal gap or at the
 * end of its line span. Results accumulate in TextViewBaseList across calls and the whole list is
 * sorted with TextViewBase.SortTextViewBase at the end of each call.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;
using System.Drawing;

namespace Alvavex.EvteVia
{
    class HocrReader
    {
        internal HocrReader()
       {
        }

        /// <summary>
        /// Set from the ocr_page bbox; only its width and height are used, to derive the scale
        /// ratios.
        /// </summary>
        Rectangle _pageSize; 

        private List<TextViewBase> _textViewBaseList = new List<TextViewBase>();
        /// <summary>
        /// Scale from hOCR pixel coordinates to the target size; they stay 1 when no page div is
        /// seen or a target dimension is 0 or less, and they carry over into later calls.
        /// </summary>
        private double _x_Ratio = 1;
        private double _y_Ratio = 1;

        internal List<TextViewBase> TextViewBaseList
        {
            get { return _textViewBaseList; }
            set { _textViewBaseList = value; }
        }

        /// <summary>
        /// graph is used only to measure text. memStream is rewound, decoded as windows-1250 and
        /// disposed at the end, so the caller must not use it afterwards. Malformed titles or
        /// numbers throw; otherwise the result is always true.
        /// </summary>
        internal bool LoadHocrFile_SingleElement(Stream memStream, int targetWidth, int targetHeight, Graphics graph)
        {
            XmlReaderSettings sett = new XmlReaderSettings();
            sett.XmlResolver = null;
            // Allowing DTDs lets documents with a DOCTYPE load, while the null resolver keeps
            // external DTDs and entities from being fetched.
            sett.ProhibitDtd = false;
            sett.CheckCharacters = false;

            memStream.Seek(0, SeekOrigin.Begin);
            StreamReader sreader = new StreamReader(memStream, Encoding.GetEncoding("windows-1250"));
            XmlReader reader = XmlReader.Create(sreader, sett);

            String hattr;
            String[] haparts = null;

            StringBuilder sb = new StringBuilder();
            List<PointF> punkts = new List<PointF>();
            int myDepth = 0;
            // Height of the tallest word in the current run, rounded, starting at 1; it is both
            // the gap threshold that splits runs and the font size used for measuring.
            int boxImgColor = 1;
            float x1 = 0;
            float y1 = 0;
            float x2 = 0;
            float y2 = 0;
            float minY = float.MaxValue;
            float maxY = 0;

            while (reader.Read())
            {
                if (reader.NodeType == XmlNodeType.Element)
                {
                    switch (reader.Name)
                    {
                        case "div":

                            if (reader.GetAttribute("class") == "ocr_page")
                            {
                                hattr = reader.GetAttribute("title");
                                // Example: title "bbox 0 0 2480 3508; ppageno 0" splits on spaces
                                // and semicolons into "bbox","0","0","2480","3508",... so parts 3
                                // and 4 are width and height.
                                haparts = hattr.Substring(hattr.IndexOf("bbox")).Split(new char[] { ' ', ';' });

                                _pageSize = new Rectangle(0, 0, Convert.ToInt32(haparts[3]), Convert.ToInt32(haparts[4]));
                                // Cleared so text before the first word is not placed using the
                                // page box.
                                haparts = null;

                                // Example: page width 2480 and targetWidth 1240 give an x ratio of
                                // 0.5.
                                if (targetWidth > 0)
                                    _x_Ratio = (1.0 * targetWidth / (1.0 * _pageSize.Width));

                                if (targetHeight > 0)
                                    _y_Ratio = (1.0 * targetHeight / (1.0 * _pageSize.Height));
                            }
                            break;

                        case "span":

                            if (reader.GetAttribute("class") == "ocr_line")
                            {
                                // The line span's depth is kept so only its own end tag closes the
                                // run, not the end tags of nested word spans.
                                myDepth = reader.Depth;
                                hattr = reader.GetAttribute("title");
                                String[] haparts1 = hattr.Substring(hattr.IndexOf("bbox")).Split(new char[] { ' ' });

                                // Each line starts an empty run with fresh bounds and the minimum
                                // gap threshold.
                                punkts = new List<PointF>();
                                sb = new StringBuilder();
                                minY = float.MaxValue;
                                maxY = 0;
                                boxImgColor = 1;

                                continue;
                            }

                            if (reader.GetAttribute("class") == "ocr_word")
                            {
                                hattr = reader.GetAttribute("title");
                                // Example: "bbox 10 20 110 60; x_wconf 93" gives parts 1..4 = 10,
                                // 20, 110, 60. The parts stay set, so every later text node reuses
                                // this box until the next word.
                                haparts = hattr.Substring(hattr.IndexOf("bbox")).Split(new char[] { ' ', ';' });
                            }
                            break;

                    }
                }
                else if (reader.NodeType == XmlNodeType.Text)
                {
                    if (haparts != null)
                    {
                        // The box is scaled to the target size before any comparison or measuring.
                        x1 = (float)(Convert.ToInt32(haparts[1]) * _x_Ratio);
                        y1 = (float)(Convert.ToInt32(haparts[2]) * _y_Ratio);
                        x2 = (float)(Convert.ToInt32(haparts[3]) * _x_Ratio);
                        y2 = (float)(Convert.ToInt32(haparts[4]) * _y_Ratio);
                        PointF p1 = new PointF(x1, y1);
                        PointF p2 = new PointF(x2, y1);

                        if(punkts.Count > 0)
                        {
                            // The gap is measured from the previous word's right edge: with that
                            // edge at 110 and a threshold of 40, a word starting at 150 or beyond
                            // closes the run. Closer words are joined with a space.
                            if(p1.X - punkts[punkts.Count-1].X >= boxImgColor)
                            {
                                if (sb.Length > 0)
                                {
                                    TextViewBase textViewBase = new TextViewBase();
                                    textViewBase.Init(sb.ToString(), punkts.ToArray(), (int) (minY + 0.5), (int)(maxY + 0.5));
                                    _textViewBaseList.Add(textViewBase);
                                }
                                minY = float.MaxValue;
                                maxY = 0;
                                punkts = new List<PointF>();
                                sb = new StringBuilder();
                                boxImgColor = 1;
                            }
                        }

                        // The run's vertical extent; Init gets it rounded to whole pixels.
                        minY = Math.Min(minY, y1);
                        maxY = Math.Max(maxY, y2);

                        // Example: y1 20 and y2 60 give 40.5, stored as 40.
                        if ((y2 - y1 + 0.5) > boxImgColor)
                            boxImgColor = (int)(y2 - y1 + 0.5);

                        // The box height serves as the point size; only relative widths matter,
                        // since positions are scaled to the box below.
                        Font imgFont = new System.Drawing.Font("Arial", boxImgColor);

                        SizeF tSize = graph.MeasureString(reader.Value, imgFont);
                        punkts.Add(p1);
                        // Each inner character boundary is placed at p1.X plus the box width times
                        // the measured prefix fraction. For "abcd" in 10..110, a prefix "ab"
                        // measuring half the full width lands at 60. A word of n characters adds
                        // n+1 points; joining spaces get none.
                        for (int j = 1; j < reader.Value.Length; j++)
                        {
                            SizeF delta = graph.MeasureString(reader.Value.Substring(0, j), imgFont);
                            PointF tpunkt = new PointF(p1.X + ((p2.X - p1.X) * (delta.Width / tSize.Width)), p1.Y);
                            punkts.Add(tpunkt);
                        }
                        imgFont.Dispose();
                        punkts.Add(p2);

                        if (sb.Length > 0)
                            sb.Append(" " + reader.Value);
                        else
                            sb.Append(reader.Value);
                    }
                }
                else if (reader.NodeType == XmlNodeType.EndElement)
                {
                    // The end of the line span closes the last run of the line if it has text.
                    if (sb.Length > 0)
                    {
                        if (reader.Name == "span" && reader.Depth == myDepth)
                        {
                            TextViewBase textViewBase = new TextViewBase();
                            textViewBase.Init(sb.ToString(), punkts.ToArray(), (int) (minY + 0.5), (int) (maxY + 0.5));
                            _textViewBaseList.Add(textViewBase);
                        }
                    }
                }
                continue;
            }

            // Sorts the whole list, including runs added by earlier calls.
            _textViewBaseList.Sort(TextViewBase.SortTextViewBase);


            // Disposes both the reader and the caller's stream.
            sreader.Dispose();
            memStream.Dispose();

            return true;
        }

    } // class HocrReader
} //namespace Alvavex.EvteVia
