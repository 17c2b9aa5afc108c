/*
 * Static helpers used across the library. They identify a file's MimeType, first from its
 * extension and then, if that fails, from its first bytes. They collect dropped files from Windows
 * Forms drag events and convert between twips and pixels using DPI values shared by the whole
 * process. They also scale and normalize rectangles, copy structs to and from byte arrays, and
 * convert colors, line-ending names and PDF date strings. GetFileExtension sniffs content only
 * when the extension lookup gives UNKNOWN, and GetStreamMimeType passes XML content on to
 * GetXMLType to tell XFDF apart from plain XML.
 */
namespace Alvavex.EvteVia
{
    using Alvavex.EvteVia.Annotation;
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.IO;
    using System.Runtime.InteropServices;
    using System.Text;
    using System.Xml;

    public class Global
    {
        /// <summary>
        /// True only for PDF, RTF, GIF, MSG, TEXT and XML; every other value, including UNKNOWN,
        /// falls through to false.
        /// </summary>
        public static bool IsEMFConverted(MimeType p_MimeType)
        {
            switch (p_MimeType)
            {
                case MimeType.PDF:
                case MimeType.RTF:
                case MimeType.GIF:
                case MimeType.MSG:
                case MimeType.TEXT:
                case MimeType.XML:
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Accepts exactly six types: BMP, JPEG, TIF, PNG, EMF and WMF.
        /// </summary>
        public static bool IsSupportedImage(MimeType p_MimeType)
        {
            if (p_MimeType == MimeType.BMP)
                return true;

            if (p_MimeType == MimeType.JPEG)
                return true;

            if (p_MimeType == MimeType.TIF)
                return true;

            if (p_MimeType == MimeType.PNG)
                return true;

            if (p_MimeType == MimeType.EMF)
                return true;

            if (p_MimeType == MimeType.WMF)
                return true;

            return false;
        }

        /// <summary>
        /// Union of the two lists above, so types in neither list, such as XPS, WORD, EXCEL,
        /// POWERPOINT and XFDF, report false.
        /// </summary>
        public static bool IsFileTypeSupported(MimeType mt)
        {
            return IsEMFConverted(mt) || IsSupportedImage(mt);
        }

        /// <summary>
        /// rotation is normalized in order to be always >=0 and <360
        /// </summary>
        internal static int NormalizeRotation(int rot)
        {
            // Repeated subtraction or addition of 360 until the value is in range, for example 450
            // gives 90 and -90 gives 270; the loop count grows with the size of the input.
            while (rot >= 360)
                rot -= 360;

            while (rot < 0)
                rot += 360;

            return rot;
        }

        /// <summary>
        /// The dot is part of the expected input, as FileInfo.Extension returns it, so "pdf"
        /// without a dot maps to UNKNOWN.
        /// </summary>
        private static MimeType GetMimeTypeFromExtension(string ext)
        {
            // Lowercasing makes the match case-insensitive, so ".PDF" and ".Jpeg" resolve like
            // ".pdf" and ".jpeg".
            ext = ext.ToLower();

            if (ext == ".tif")
                return MimeType.TIF;
            if (ext.CompareTo(".emf") == 0)
                return MimeType.EMF;
            if (ext.CompareTo(".pdf") == 0)
                return MimeType.PDF;
            if (ext.CompareTo(".rtf") == 0)
                return MimeType.RTF;
            if (ext.CompareTo(".bmp") == 0)
                return MimeType.BMP;
            if (ext.CompareTo(".tif") == 0)
                return MimeType.TIF;
            if (ext.CompareTo(".jpg") == 0 || ext.CompareTo(".jpeg") == 0
                || ext.CompareTo(".jfif") == 0)
                return MimeType.JPEG;
            if (ext.CompareTo(".png") == 0)
                return MimeType.PNG;
            if (ext.CompareTo(".xps") == 0 || ext.CompareTo(".oxps") == 0)
                return MimeType.XPS;

            //Office 
            if (ext.CompareTo(".docx") == 0 || ext.CompareTo(".doc") == 0)
                return MimeType.WORD;

            if (ext.CompareTo(".xlsx") == 0 || ext.CompareTo(".xlsm") == 0
                || ext.CompareTo(".xlsb") == 0 || ext.CompareTo(".xlam") == 0
                || ext.CompareTo(".xltx") == 0 || ext.CompareTo(".xltm") == 0
                || ext.CompareTo(".xls") == 0 || ext.CompareTo(".xlt") == 0
                || ext.CompareTo(".ods") == 0 || ext.CompareTo(".csv") == 0)
                return MimeType.EXCEL;


            //Office 

            if (ext.CompareTo(".pptx") == 0 || ext.CompareTo(".ppt") == 0)
                return MimeType.POWERPOINT;

            if (ext.CompareTo(".gif") == 0)
                return MimeType.GIF;
            if (ext.CompareTo(".wmf") == 0)
                return MimeType.WMF;
            if (ext.CompareTo(".msg") == 0)
                return MimeType.MSG;
            if (ext.CompareTo(".txt") == 0)
                return MimeType.TEXT;
            if (ext.CompareTo(".xml") == 0)
                return MimeType.XML;
            if (ext.CompareTo(".xfdf") == 0)
                return MimeType.XFDF;

            return MimeType.UNKNOWN;
        }

        /// <summary>
        /// Maps several extensions back to one, so ".jpeg" or ".jfif" come back as ".jpg" and
        /// ".xls" or ".csv" as ".xlsx". Types with no case here, such as XPS and UNKNOWN, give an
        /// empty string.
        /// </summary>
        public static string GetExtensionForMimeType(MimeType mimetype)
        {
            MimeType mt = mimetype;
            switch (mt)
            {
                case MimeType.TIF:
                    return ".tif";
                case MimeType.EMF:
                    return ".emf";
                case MimeType.PDF:
                    return ".pdf";
                case MimeType.RTF:
                    return ".rtf";
                case MimeType.BMP:
                    return ".bmp";
                case MimeType.JPEG:
                    return ".jpg";
                case MimeType.PNG:
                    return ".png";
                case MimeType.GIF:
                    return ".gif";
                case MimeType.WMF:
                    return ".wmf";
                case MimeType.MSG:
                    return ".msg";
                case MimeType.TEXT:
                    return ".txt";
                case MimeType.XML:
                    return ".xml";
                case MimeType.XFDF:
                    return ".xfdf";
                case MimeType.POWERPOINT:
                    return ".pptx";
                case MimeType.EXCEL:
                    return ".xlsx";
                case MimeType.WORD:
                    return ".docx";
                default:
                    return "";
            }
        }

        /// <summary>
        /// bool.Parse handles "true" and "false" in any letter case. Otherwise null, empty or "0"
        /// mean false and any other text means true, so "1" and "no" both give true.
        /// </summary>
        internal static bool ParseBoolean(string boolean)
        {
            try
            {
                return bool.Parse(boolean);
            }
            catch (FormatException) { }
            catch (ArgumentNullException) { }

            if (string.IsNullOrEmpty(boolean) || boolean.Equals("0"))
                return false;

            return true;
        }

        /// <summary>
        /// Reads elements in document order and returns XFDF as soon as any element is named "xfdf"
        /// in any case. Otherwise the whole stream is read and the result is XML.
        /// </summary>
        public static MimeType GetXMLType(Stream stream)
        {
            XmlTextReader xml = new XmlTextReader(stream);
            // With no resolver, external resources referenced by the document are not fetched
            // while reading.
            xml.XmlResolver = null;
            while (xml.Read())
            {
                if (xml.NodeType == XmlNodeType.Element)
                {
                    if(xml.Name.ToLower().Equals("xfdf"))
                    {
                        xml.Close();
                        return MimeType.XFDF;
                    }
                }
            }
            xml.Close();
            return MimeType.XML;
        }

        /// <summary>
        /// Returns a MimeType, not a string. A path that does not exist gives UNKNOWN without
        /// opening anything.
        /// </summary>
        public static MimeType GetFileExtension(string p_filename)
        {
            try
            {
                // Do some simple checks based on the filename only
                FileInfo fileInfo = new FileInfo(p_filename);

                // Make sure the file exists
                if (!fileInfo.Exists)
                {
                    return MimeType.UNKNOWN;
                }

                // Extension lookup comes first; for example "report.PDF" resolves to PDF without
                // reading the file.
                MimeType mime = GetMimeTypeFromExtension(fileInfo.Extension);
                
                // The file is opened only when the extension gives no match, for example a file
                // with no extension at all.
                if (mime == MimeType.UNKNOWN)
                {
                    FileStream fs;
                    fs = new FileStream(p_filename, FileMode.Open, FileAccess.Read);
                    mime = GetStreamMimeType(fs);
                    fs.Close();
                    fs.Dispose();
                }
                return mime;
            }
            catch (Exception err)
            {
                Logger.GetGUILogger().Error("Global.GetFileExtension: " + p_filename, err);
                return MimeType.UNKNOWN;
            }
        }

        /// <summary>
        /// Reads up to five leading bytes. The stream is rewound before and after reading, so
        /// GetXMLType and later callers start at the first byte.
        /// </summary>
        public static MimeType GetStreamMimeType(Stream stream)
        {
            try
            {
                if (stream.CanSeek)
                {
                    stream.Seek(0, SeekOrigin.Begin);
                }

                // De not let this routine crash on empty streams.
                if (stream.Length == 0)
                    return MimeType.UNKNOWN;

                // Streams shorter than five bytes cannot hold the XML prefix that is compared
                // below, so they are rejected up front. A stream whose Length throws lands in the
                // catch and also gives UNKNOWN.
                if (stream.Length < 5)
                    return MimeType.UNKNOWN;

                byte[] bytes = new byte[5];
                // Read may return fewer bytes than asked for; that case is caught by the count
                // check below.
                int cnt = stream.Read(bytes, 0, 5);
                if (stream.CanSeek)
                {
                    stream.Seek(0, SeekOrigin.Begin);
                }

                if (cnt != 5)
                    return MimeType.UNKNOWN;

                // Each byte becomes one ASCII character, so the prefix can be compared with the
                // string constants below.
                string firstfive = Encoding.ASCII.GetString(bytes);

                string PDF = "%PDF";
                string RTF = @"{\rt";

                // https://en.wikipedia.org/wiki/Tagged_Image_File_Format#Byte_order
                byte[] II = new byte[4] { 0x49, 0x49, 42, 0 };
                byte[] MM = new byte[4] { 77, 77, 0, 42 };
                string TIFII = Encoding.ASCII.GetString(II);
                string TIFMM = Encoding.ASCII.GetString(MM);

                string XML = "<?xml";

                // The PDF, RTF and both TIF patterns use the first four characters; only the XML
                // check uses all five.
                if (String.Compare(firstfive.Substring(0, 4), PDF) == 0)
                    return MimeType.PDF;

                if (String.Compare(firstfive.Substring(0, 4), RTF) == 0)
                    return MimeType.RTF;

                if (String.Compare(firstfive.Substring(0, 4), TIFII) == 0)
                    return MimeType.TIF;

                if (String.Compare(firstfive.Substring(0, 4), TIFMM) == 0)
                    return MimeType.TIF;

                // The stream was rewound above, so the XML reader parses from the start.
                if (String.Compare(firstfive.Substring(0, 5), XML) == 0)
                    return GetXMLType(stream);
                
            }
            catch (Exception err)
            {
                Logger.GetGUILogger().Error("Global.GetStreamMimeType", err);
            }

            return MimeType.UNKNOWN;
        }

        #region Geometry tools
        // -----------------------------------------
        private static float m_xDPI = 0;
        private static float m_yDPI = 0;

        /// <summary>
        /// Read once when the type is initialized; both version checks below use this snapshot.
        /// </summary>
        private static System.OperatingSystem m_OsInfo = System.Environment.OSVersion;

        /// <summary>
        /// Major 5 with minor 1 or higher, or any major above 5, counts as true.
        /// </summary>
        internal static bool IsWindowsXPorGreater()
        {
            return ((m_OsInfo.Version.Major > 5) || ((m_OsInfo.Version.Major == 5) && (m_OsInfo.Version.Minor >= 1)));
        }

        internal static bool IsPreWindowsXP()
        {
            return ((m_OsInfo.Version.Major < 5) || ((m_OsInfo.Version.Major == 5) && (m_OsInfo.Version.Minor == 0)));
        }

        /// <summary>
        /// Returns the first dropped path that is an existing file. Folders and missing paths are
        /// skipped, and an empty string means no file was found or an error was logged.
        /// </summary>
        internal static string GetFilenameFromFileDrop(ref System.Windows.Forms.DragEventArgs p_evt)
        {
            if (p_evt.Data.GetDataPresent(System.Windows.Forms.DataFormats.FileDrop) == false)
                return "";

            try
            {
                string[] cad = (string[])p_evt.Data.GetData(System.Windows.Forms.DataFormats.FileDrop);
                foreach (string gr in cad)
                {
                    bool m_bIsFolder = System.IO.Directory.Exists(gr);
                    bool m_bIsFile = System.IO.File.Exists(gr);

                    if (m_bIsFolder == false && m_bIsFile == false)
                        continue;

                    if (m_bIsFile == true)
                    {
                        return gr;
                    }
                }
            }
            catch (Exception err)
            {
                Logger.GetGUILogger().Error("Global.GetFilenameFromFileDrop", err);
            }
            return "";
        }

        /// <summary>
        /// A dropped file is kept when its detected type equals one of the allowed types. A dropped
        /// folder is expanded only one level through Directory.GetFiles, without subfolders. An
        /// exception is logged and the list gathered so far is returned.
        /// </summary>
        internal static List<string> GetFilenamesFromFileDrop(ref System.Windows.Forms.DragEventArgs p_evt, MimeType[] allowedMimetypes)
        {
            List<string> filenames = new List<string>();
            if (p_evt.Data.GetDataPresent(System.Windows.Forms.DataFormats.FileDrop) == false)
                return filenames;

            try
            {
                string[] cad = (string[])p_evt.Data.GetData(System.Windows.Forms.DataFormats.FileDrop);
                foreach (string gr in cad)
                {
                    bool m_bIsFolder = System.IO.Directory.Exists(gr);
                    bool m_bIsFile = System.IO.File.Exists(gr);

                    if (m_bIsFolder == false && m_bIsFile == false)
                        continue;

                    if (m_bIsFile == true)
                    {
                        foreach (MimeType mt in allowedMimetypes)
                        {
                            MimeType gmt = GetFileExtension(gr);
                            
                            if (mt == gmt)
                            {
                                filenames.Add(gr);
                                // Stopping at the first match keeps a file from being added twice
                                // when the allowed list repeats a type.
                                break;
                            }
                        }
                    }
                    else if (m_bIsFolder == true)
                    {
                        string[] files = Directory.GetFiles(gr);
                        foreach (string file in files)
                        {
                            foreach (MimeType mt in allowedMimetypes)
                            {
                                if (mt == GetFileExtension(file))
                                {
                                    filenames.Add(file);
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception err)
            {
                Logger.GetGUILogger().Error("Global.GetFilenameFromFileDrop", err);
            }

            return filenames;
        }

        /// <summary>
        /// Returns null when fewer bytes remain after position than the struct size; for example,
        /// an 8-byte struct, a 10-byte array and position 4 leave 6 bytes, which gives null.
        /// </summary>
        public static object RawDeserialize(byte[] rawData, int position, Type anyType)
        {
            int rawsize = Marshal.SizeOf(anyType);
            if (rawsize > rawData.Length - position)
                return null;

            // The bytes are staged in unmanaged memory because PtrToStructure reads from a
            // pointer; the buffer is freed right after.
            IntPtr buffer = Marshal.AllocHGlobal(rawsize);
            Marshal.Copy(rawData, position, buffer, rawsize);
            object retobj = Marshal.PtrToStructure(buffer, anyType);
            Marshal.FreeHGlobal(buffer);
            return retobj;
        }

        public static byte[] RawSerialize(object anything)
        {
            int rawSize = Marshal.SizeOf(anything);
            IntPtr buffer = Marshal.AllocHGlobal(rawSize);
            // false because the freshly allocated buffer holds no earlier structure to release.
            Marshal.StructureToPtr(anything, buffer, false);
            byte[] rawDatas = new byte[rawSize];
            Marshal.Copy(buffer, rawDatas, 0, rawSize);
            Marshal.FreeHGlobal(buffer);
            return rawDatas;
        }

        /// <summary>
        /// Identical points give an empty rectangle. Otherwise the smaller coordinates become the
        /// corner and the absolute differences become the size, so (10,20) and (4,5) give X 4, Y 5,
        /// width 6, height 15.
        /// </summary>
        public static Rectangle NormalizedRectangle(Point p_Point1, Point p_Point2)
        {
            if ((p_Point1.X == p_Point2.X) && (p_Point1.Y == p_Point2.Y))
                return new Rectangle();

            Point topLeft = new Point();
            topLeft.X = p_Point1.X;
            if (p_Point1.X > p_Point2.X)
                topLeft.X = p_Point2.X;
            topLeft.Y = p_Point1.Y;
            if (p_Point1.Y > p_Point2.Y)
                topLeft.Y = p_Point2.Y;

            return new Rectangle(topLeft.X,
                topLeft.Y,
                Math.Abs(p_Point2.X - p_Point1.X),
                Math.Abs(p_Point2.Y - p_Point1.Y));
        }

        /// <summary>
        /// Only the top-left and bottom-right corners are transformed. They are then normalized, so
        /// a mirror that swaps them still gives a positive width and height.
        /// </summary>
        public static Rectangle TransformRect(Rectangle p_Rect, System.Drawing.Drawing2D.Matrix trsf)
        {
            Point[] pts = new Point[2];
            pts[0] = new Point(p_Rect.X, p_Rect.Y);
            pts[1] = new Point(p_Rect.X + p_Rect.Width, p_Rect.Y + p_Rect.Height);
            trsf.TransformPoints(pts);
            return Global.NormalizedRectangle(pts[0], pts[1]);
        }

        /// <summary>
        /// return : pixels !      p_twipsX : twips !!!
        /// </summary>
        public static double CalcXFromTwips(int p_twipsX, double p_X_res)
        {
            // Pixels equal twips times X_DPI divided by the rounded resolution; for example 1440
            // twips at X_DPI 96 with resolution 1440 gives 96 pixels. X_DPI starts at 0, so the
            // result is 0 until it is set.
            return p_twipsX * X_DPI / System.Math.Round(p_X_res);
        }

        /// <summary>
        /// return : pixels !      p_twipsX : twips !!!
        /// </summary>
        public static double CalcXFromTwips(double p_twipsX, double p_X_res)
        {
            return p_twipsX * X_DPI / System.Math.Round(p_X_res);
        }

        /// <summary>
        /// p_twipsX : pixels !!!       return : twips !!
        /// </summary>
        public static double CalcXToTwips(double p_twipsX, double p_X_res)
        {
            // Inverse of CalcXFromTwips, except that the resolution is not rounded here: 96 pixels
            // at resolution 1440 and X_DPI 96 gives 1440 twips.
            return p_twipsX * p_X_res / X_DPI;
        }

        /// <summary>
        /// Encodes the array's address and length as text, for example address 1234 and length 10
        /// give "#;1234#10". The address stays meaningful only while the caller keeps the array
        /// pinned.
        /// </summary>
        internal static string GetMemoryInputFilename(byte[] data)
        {
            IntPtr ptr = Marshal.UnsafeAddrOfPinnedArrayElement(data, 0);
            return "#;" + ptr.ToString() + "#" + data.Length;
        }
        
        /// <summary>
        /// Same address and length as GetMemoryInputFilename but in the form "address;length", for
        /// example "1234;10".
        /// </summary>
        internal static string GetMemoryInputMemoryAddress(byte[] data)
        {
            IntPtr ptr = Marshal.UnsafeAddrOfPinnedArrayElement(data, 0);
            return ptr.ToString() + ";" + data.Length;
        }

        /// <summary>
        /// p_twipsY : pixels !!!       return : twips !
        /// </summary>
        public static double CalcYToTwips(double p_twipsY, double p_Y_res)
        {
            // Divides by Y_DPI, which is 0 until it is set.
            return p_twipsY * p_Y_res / Y_DPI;
        }

        /// <summary>
        /// Each field is scaled and rounded on its own with Math.Round's default midpoint-to-even
        /// rule; for example X 5 with factor 0.5 gives 2.5, which rounds to 2.
        /// </summary>
        public static Rectangle ScaledRect(Rectangle p_Rect, float factor)
        {
            Rectangle rectscaled = new Rectangle((int)((float)Math.Round(p_Rect.X * factor, 0)),
                (int)((float)Math.Round(p_Rect.Y * factor, 0)),
                (int)((float)Math.Round(p_Rect.Width * factor, 0)),
                (int)((float)Math.Round(p_Rect.Height * factor, 0)));

            return rectscaled;
        }

        public static Point ScaledPos(Point p_Point, float factor)
        {
            return (new Point((int)((float)Math.Round(p_Point.X * factor, 0)), (int)((float)Math.Round(p_Point.Y * factor, 0))));
        }

        public static float Scaled(float x, float factor)
        {
            return (float)Math.Round(x * factor, 0);
        }

        /// <summary>
        /// Return Min and Max from sampling data
        /// </summary>
        public static void MinMax(Point[] pts, out int x_min, out int x_max, out int y_min, out int y_max)
        {
            // Start values are the opposite extremes so the first point replaces them. An empty
            // array leaves min at int.MaxValue and max at int.MinValue.
            x_min = int.MaxValue;
            x_max = int.MinValue;
            y_min = int.MaxValue;
            y_max = int.MinValue;

            foreach (Point pt in pts)
            {
                x_min = Math.Min(x_min, pt.X);
                x_max = Math.Max(x_max, pt.X);
                y_min = Math.Min(y_min, pt.Y);
                y_max = Math.Max(y_max, pt.Y);
            }
        }

        /// <summary>
        /// return : pixels !       p_twipsY : twips !!!
        /// </summary>
        public static double CalcYFromTwips(int p_twipsY, double p_Y_res)
        {
            // The result goes through float before it is returned as double, so it carries only
            // float precision.
            return (float)(p_twipsY * Y_DPI / System.Math.Round(p_Y_res));
        }

        /// <summary>
        /// return : pixels !       p_twipsY : twips !!!
        /// </summary>
        public static double CalcYFromTwips(double p_twipsY, double p_Y_res)
        {
            return (float)(p_twipsY * Y_DPI / System.Math.Round(p_Y_res));
        }

        public static bool Intersects(Rectangle a, Rectangle b)
        {
            return a.IntersectsWith(b);
        }

        /// <summary>
        /// Get or Set Dots per inch (General : 96, 150, 300 dpi)
        /// </summary>
        public static float X_DPI
        {
            get
            {
                return m_xDPI;
            }
            set
            {
                m_xDPI = value;
            }
        }

        public static float Y_DPI
        {
            get
            {
                return m_yDPI;
            }
            set
            {
                m_yDPI = value;
            }
        }
        #endregion

        #region XML Stuff
        /// <summary>
        /// Alpha is dropped and red, green and blue are packed into six hex digits, so R 255, G
        /// 128, B 0 gives "#FF8000".
        /// </summary>
        internal static string ColorToHtmlString(Color c)
        {
            return '#' + ((c.R * 0x10000) + (c.G * 0x100) + (c.B)).ToString("X6");
        }

        /// <summary>
        /// The match is exact and case-sensitive; any other text, including null, gives None.
        /// </summary>
        internal static LineEndingType StringToLineEndingType(String s)
        {
            switch (s)
            {
                case "Square": return LineEndingType.Square;
                case "Circle": return LineEndingType.Circle;
                case "Diamond": return LineEndingType.Diamond;
                case "OpenArrow": return LineEndingType.OpenArrow;
                case "ClosedArrow": return LineEndingType.ClosedArrow;
                case "Butt": return LineEndingType.Butt;
                case "ROpenArrow": return LineEndingType.ROpenArrow;
                case "RClosedArrow": return LineEndingType.RClosedArrow;
                default: return LineEndingType.None;
            }
        }

        /// <summary>
        /// Accepts the "#RRGGBB" form made by ColorToHtmlString, as well as the other forms
        /// ColorTranslator accepts.
        /// </summary>
        internal static Color HtmlStringToColor(string c)
        {
            return System.Drawing.ColorTranslator.FromHtml(c);
        }

        internal static string DateToPdfDateString(DateTime dt)
        {
            
            TimeZone localZone = TimeZone.CurrentTimeZone;
            TimeSpan currentOffset = localZone.GetUtcOffset(dt);
            // Builds "D:" plus the local time, then the signed hour offset from the "zz"
            // specifier, an apostrophe and colon, the offset minutes as two digits and a closing
            // apostrophe.
            string datestring = "D:" + string.Format("{0:yyyyMMddHHmmsszz}", dt) + "\':" + currentOffset.Minutes.ToString("D2") + "\'";
                    
            return datestring;
        }

        /// <summary>
        /// Reverses DateToPdfDateString. On any parse failure it returns the current local time
        /// instead of throwing.
        /// </summary>
        internal static DateTime PdfDateStringtoDate(string date)
        {
            // Removing the apostrophes turns an offset like +02':00' into +02:00, which the K
            // specifier accepts; TrimStart then drops every leading 'D' and ':'.
            date = date.Replace("\'", "");
            date = date.TrimStart('D');
            date = date.TrimStart(':');

            DateTime dt;
            if (DateTime.TryParseExact(date, "yyyyMMddHHmmssK", null, System.Globalization.DateTimeStyles.None, out dt))
                return dt; 
            return DateTime.Now;
        }
        #endregion
    }
}
