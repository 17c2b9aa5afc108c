/*
 * Builds and reads the appearance dictionary (/AP) of a PDF annotation, held as a tree of
 * PdfDictionary, PdfStream and PdfArray objects in _appearance. CreateNewAppearanceFromBitmap
 * turns a Bitmap into a three-level chain. The normal appearance stream N draws form XObject Fm0,
 * which scales and draws image XObject i holding raw RGB samples, with an optional grayscale SMask
 * for alpha. GetBitmap walks such a chain back by following the names in each stream's "/Name Do"
 * operator and rebuilds a Bitmap, undoing the PNG Up predictor when DecodeParms asks for it.
 * AppearanceToXml serialises whatever tree is held, so one of the other two must fill _appearance
 * first.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Xml;

namespace Alvavex.EvteVia.Data_Form.DataReader
{
    class PdfAppearance
    {
        /// <summary>
        /// Root appearance dictionary; stays null until set by the second constructor or by a
        /// successful CreateNewAppearanceFromBitmap.
        /// </summary>
        private PdfDictionary _appearance = null;

        internal PdfAppearance()
        {
        }

        /// <summary>
        /// Wraps an existing appearance dictionary, typically one read from a file, so GetBitmap or
        /// AppearanceToXml can work on it.
        /// </summary>
        internal PdfAppearance(PdfDictionary pdfDic)
        {
            _appearance = pdfDic;
        }

        /// <summary>
        /// Returns false and logs if any step throws; _appearance is replaced only at the very end,
        /// so a failure leaves the previous appearance untouched. Reads every pixel with GetPixel,
        /// so cost grows with width times height.
        /// </summary>
        internal bool CreateNewAppearanceFromBitmap(Bitmap bmp)
        {
            try
            {
                // Appearance Dictionary
                PdfDictionary ap = new PdfDictionary(null);

                // Normal Appearance Stream
                PdfStream n = new PdfStream(ap);

                // N is the normal appearance entry; GetBitmap later starts from this same key.
                ap.SetValue("N", n);


                // BBox of the Stream
                PdfArray bbox = new PdfArray(n);
                // BBox [0 0 width height] makes the form cover exactly the bitmap's size in user
                // space units, e.g. [0 0 100 50] for a 100×50 image.
                bbox.AppendValue(new PdfFixed(bbox, 0));
                bbox.AppendValue(new PdfFixed(bbox, 0));
                bbox.AppendValue(new PdfFixed(bbox, bmp.Width));
                bbox.AppendValue(new PdfFixed(bbox, bmp.Height));
                n.SetValue("BBox", bbox);


                // Filter of the Normal Appearance
                PdfArray nfilters = new PdfArray(n);
                // FlateDecode tells readers the stream contents are zlib-compressed, matching the
                // DoEncode calls made after each buffer is filled.
                nfilters.AppendValue(new PdfString(nfilters, "FlateDecode"));
                n.SetValue("Filter", nfilters);


                // Matrix of the Normal Appearance
                PdfArray nmatrix = new PdfArray(n);
                // The six values 1 0 0 1 0 0 form the identity transformation matrix, so the form
                // is drawn without extra scaling or offset.
                nmatrix.AppendValue(new PdfFixed(bbox, 1));
                nmatrix.AppendValue(new PdfFixed(bbox, 0));
                nmatrix.AppendValue(new PdfFixed(bbox, 0));
                nmatrix.AppendValue(new PdfFixed(bbox, 1));
                nmatrix.AppendValue(new PdfFixed(bbox, 0));
                nmatrix.AppendValue(new PdfFixed(bbox, 0));
                n.SetValue("Matrix", nmatrix);


                // Subtype of the Normal Appearance
                n.SetValue("Subtype", new PdfString(n, "Form"));


                // Form Type of the Normal Appearance
                n.SetValue("FormType", new PdfInt(n, 1));


                // Resources Dictionary of the Normal Appearance
                PdfDictionary dic = new PdfDictionary(n);
                // Resources of N only need to name Fm0, because N's content is just "/Fm0 Do".
                n.SetValue("Resources", dic);


                // PDF Keyword Array of the Resource Dictionary
                PdfArray pdf = new PdfArray(dic);
                // ProcSet [/PDF] declares that only basic PDF drawing operators are used.
                pdf.AppendValue(new PdfString(pdf, "PDF"));
                dic.SetValue("ProcSet", pdf);


                // XObject Dictionary of the Resource Dictionary
                PdfDictionary xObj = new PdfDictionary(dic);
                dic.SetValue("XObject", xObj);


                // First XObject Stream (Fm0)
                PdfStream Fm0 = new PdfStream(xObj);
                // The key "Fm0" must match the name in N's content string "/Fm0 Do", otherwise the
                // form cannot be resolved.
                xObj.SetValue("Fm0", Fm0);


                // BBox of the Fm0
                PdfArray fbox = new PdfArray(Fm0);
                // Fm0 gets the same [0 0 width height] box as N so the scaled image is not
                // clipped.
                fbox.AppendValue(new PdfFixed(bbox, 0));
                fbox.AppendValue(new PdfFixed(bbox, 0));
                fbox.AppendValue(new PdfFixed(bbox, bmp.Width));
                fbox.AppendValue(new PdfFixed(bbox, bmp.Height));
                Fm0.SetValue("BBox", fbox);


                // Matrix of the Fm0
                PdfArray fmatrix = new PdfArray(Fm0);
                // Also the identity matrix; all scaling to pixel size comes from the cm operator
                // in Fm0's content.
                fmatrix.AppendValue(new PdfFixed(bbox, 1));
                fmatrix.AppendValue(new PdfFixed(bbox, 0));
                fmatrix.AppendValue(new PdfFixed(bbox, 0));
                fmatrix.AppendValue(new PdfFixed(bbox, 1));
                fmatrix.AppendValue(new PdfFixed(bbox, 0));
                fmatrix.AppendValue(new PdfFixed(bbox, 0));
                Fm0.SetValue("Matrix", fmatrix);


                // Type of Fm0
                Fm0.SetValue("Type", new PdfString(Fm0, "XObject"));


                // Filter of Fm0
                Fm0.SetValue("Filter", new PdfString(Fm0, "FlateDecode"));


                // Subtype of Fm0
                Fm0.SetValue("Subtype", new PdfString(Fm0, "Form"));


                // Resource Dictionary of Fm0
                PdfDictionary r2 = new PdfDictionary(Fm0);
                // Fm0's own resources hold the image under the name "i", which its content "/i Do"
                // refers to.
                Fm0.SetValue("Resources", r2);


                // XObject Dictionary of the Resource Dictionary2
                PdfDictionary xObj2 = new PdfDictionary(r2);
                r2.SetValue("XObject", xObj2);


                // Second XObject Stream (i)
                PdfStream i = new PdfStream(xObj2);
                // The key "i" must match "/i Do" in Fm0's content.
                xObj2.SetValue("i", i);


                // Width of i
                i.SetValue("Width", new PdfInt(i, bmp.Width));


                // Height of i
                i.SetValue("Height", new PdfInt(i, bmp.Height));


                // Filter of i
                PdfArray ifilters = new PdfArray(i);
                ifilters.AppendValue(new PdfString(ifilters, "FlateDecode"));
                i.SetValue("Filter", ifilters);


                // SubType of i
                i.SetValue("Subtype", new PdfString(i, "Image"));


                // Color Space of i
                i.SetValue("ColorSpace", new PdfString(i, "DeviceRGB"));


                // Decode Parameters of i
                PdfArray idecodeParams = new PdfArray(i, "DecodeParms");
                // DecodeParms is created as an array holding one dictionary; GetBitmap accepts
                // either that form or a bare dictionary. Colors 3 and Columns equal to the width
                // describe one RGB row; no Predictor is written, so readers treat rows as
                // unfiltered.
                PdfDictionary idecodeParams2 = new PdfDictionary(idecodeParams);
                idecodeParams.AppendValue(idecodeParams2);
                idecodeParams2.SetValue("Colors", new PdfInt(idecodeParams2, 3));
                idecodeParams2.SetValue("Columns", new PdfInt(idecodeParams2, bmp.Width));


                // BitsPerComponent of i
                i.SetValue("BitsPerComponent", new PdfInt(i, 8));


                // Normal Appearance
                n.DecodedString = "/Fm0 Do\n";


                // Fm0
                Fm0.DecodedString = string.Format("{0} 0 0 {1} 0 0 cm\n/i Do", bmp.Width, bmp.Height);


                // i, the actual Image
                MemoryStream ms = i.GetBuffer();
                // The buffer is cleared so earlier content cannot remain after the new samples.
                ms.SetLength(0);
                int width = bmp.Width;
                int height = bmp.Height;
                bool hastransparent = false;
                // Samples are written row by row, top to bottom, 3 bytes per pixel with no row
                // padding: a 100×50 bitmap gives 15000 bytes. Alpha is dropped here and only
                // recorded in hastransparent.
                for (int y = 0; y < height; y++)
                {
                    for (int x = 0; x < width; x++)
                    {
                        Color color = bmp.GetPixel(x, y);
                        ms.WriteByte(color.R);
                        ms.WriteByte(color.G);
                        ms.WriteByte(color.B);
                        // Set once any pixel is not fully opaque; an all-opaque bitmap therefore
                        // gets no SMask.
                        hastransparent |= (color.A != 255);
                    }
                }
                // Encodes the filled buffer, consistent with the FlateDecode filter declared for
                // i.
                i.DoEncode();


                // Transparent Areas in SMask
                if (hastransparent == true)
                {
                    // The soft mask is a separate 8-bit DeviceGray image of the same size whose
                    // sample values become per-pixel opacity.
                    PdfStream smask = new PdfStream(i);
                    i.SetValue("SMask", smask);
                    PdfArray smaskFilters = new PdfArray(smask);
                    smaskFilters.AppendValue(new PdfString(smaskFilters, "FlateDecode"));
                    smask.SetValue("Filter", smaskFilters);
                    smask.SetValue("Width", new PdfInt(smask, bmp.Width));
                    smask.SetValue("Height", new PdfInt(smask, bmp.Height));
                    smask.SetValue("Subtype", new PdfString(smask, "Image"));
                    smask.SetValue("ColorSpace", new PdfString(smask, "DeviceGray"));
                    PdfArray smaskdecodeParams = new PdfArray(smask, "DecodeParms");
                    PdfDictionary smaskdecodeParams2 = new PdfDictionary(smaskdecodeParams);
                    smaskdecodeParams.AppendValue(smaskdecodeParams2);
                    smaskdecodeParams2.SetValue("Colors", new PdfInt(smaskdecodeParams2, 1));
                    smaskdecodeParams2.SetValue("Columns", new PdfInt(smaskdecodeParams2, bmp.Width));
                    smask.SetValue("BitsPerComponent", new PdfInt(smask, 8));

                    // One alpha byte per pixel in the same row order as the RGB data: 100×50 gives
                    // 5000 bytes.
                    MemoryStream sms = smask.GetBuffer();
                    sms.SetLength(0);
                    for (int y = 0; y < height; y++)
                    {
                        for (int x = 0; x < width; x++)
                        {
                            Color color = bmp.GetPixel(x, y);
                            sms.WriteByte(color.A);
                        }
                    }
                    smask.DoEncode();
                }

                // Only reached when every step succeeded, so the stored appearance is always
                // complete.
                _appearance = ap;
            }
            catch (Exception ex)
            {
                // Only the exception message is logged; the caller just sees false.
                Logger.GetNativeLogger().Error("Error in creating the appearance from an image: " + ex.Message);
                return false;
            }

            return true;
        }

        private PdfDictionary Appearance
        {
            get { return _appearance; }
            set { _appearance = value; }
        }

        internal bool AppearanceToXml(XmlTextWriter writer)
        {
            bool ret = false;
            try
            {
                // Writes the tree under the element name "AP"; a null _appearance throws here and
                // is logged, leaving ret false.
                ret = _appearance.WriteXml(writer, "AP");
                writer.Flush();
            }
            catch (Exception ex)
            {
                Logger.GetNativeLogger().Error("Error while writing appearance", ex);
            }

            return ret;
        }

        internal Bitmap GetBitmap()
        {
            // Returns null when no appearance is held, when the chain N → form → image cannot be
            // followed, or when sizes or buffer lengths don't fit. Any exception is logged and
            // also gives null.
            if (_appearance != null)
            {
                int k = 0;
                int l = 0;
                try
                {
                    // N is cast to a dictionary and then to a stream, so a missing or non-stream N
                    // throws and ends in the catch block.
                    PdfDictionary n = (PdfDictionary)_appearance.GetValue("N");
                    System.String content = ((PdfStream)n).DecodedString;
                    // Matches the first "/Name Do" operator; for "/Fm0 Do\n" the captured name is
                    // "Fm0". Only the first match is used.
                    Match match = Regex.Match(content, @"/([A-Za-z0-9]+)\s+Do");
                    if (match.Success)
                    {
                        System.String nameFm0 = match.Groups[1].Value;
                        // The form is looked up in N's Resources/XObject by the captured name.
                        PdfDictionary resources = (PdfDictionary)n.GetValue("Resources");
                        PdfDictionary xobject = (PdfDictionary)resources.GetValue("XObject");
                        PdfStream fm0 = (PdfStream)xobject.GetValue(nameFm0);
                        System.String contentFm0 = fm0.DecodedString;
                        match = Regex.Match(contentFm0, @"/([A-Za-z0-9]+)\s+Do");
                        if (match.Success)
                        {
                            // check for Transparency
                            PdfDictionary group = (PdfDictionary)fm0.GetValue("Group");
                            // A form with a /Group whose /S is Transparency is treated as a
                            // wrapper holding one more form level. The code descends once into the
                            // XObject named by the form's content before looking for the image.
                            if (group != null)
                            {
                                PdfString s = (PdfString)group.GetValue("S");
                                if (s != null)
                                {
                                    // Compares the group subtype string; any other value leaves
                                    // fm0 and match unchanged.
                                    if (s.GetValue() == "Transparency")
                                    {
                                        nameFm0 = match.Groups[1].Value;
                                        PdfDictionary resources2 = (PdfDictionary)fm0.GetValue("Resources");
                                        PdfDictionary xobject2 = (PdfDictionary)resources2.GetValue("XObject");
                                        PdfStream fm02 = (PdfStream)xobject2.GetValue(nameFm0);
                                        contentFm0 = fm02.DecodedString;
                                        match = Regex.Match(contentFm0, @"/([A-Za-z0-9]+)\s+Do");
                                        fm0 = fm02;
                                    }
                                }
                            }


                            // match now holds the name from the innermost form's content, e.g. "i"
                            // for appearances built by CreateNewAppearanceFromBitmap.
                            nameFm0 = match.Groups[1].Value;
                            PdfDictionary resources3 = (PdfDictionary)fm0.GetValue("Resources");
                            PdfDictionary xobject3 = (PdfDictionary)resources3.GetValue("XObject");
                            PdfStream i = (PdfStream)xobject3.GetValue(nameFm0);
                            System.String contenti = i.DecodedString;
                            // The code treats the image stream's buffer as uncompressed samples;
                            // GetBuffer on the MemoryStream returns the underlying array, which
                            // can be longer than ms.Length. Decoding below writes into this array
                            // in place.
                            MemoryStream ms = i.GetBuffer();
                            byte[] data = ms.GetBuffer();
                            PdfObject pdfHeight = i.GetValue("Height");
                            // Height must be a PdfInt; the width is taken from
                            // DecodeParms/Columns, not from the image's Width entry.
                            if (pdfHeight == null || pdfHeight.PdfObjectType != PdfObjectType.PdfInt)
                                return null;
                            int height = ((PdfInt)pdfHeight).GetValue();
                            // Without DecodeParms there is no width to read, so the image cannot
                            // be decoded.
                            PdfObject dp = i.GetValue("DecodeParms");
                            if (dp == null)
                                return null;
                            PdfDictionary decodeparms = null;
                            if (dp.PdfObjectType == PdfObjectType.PdfDictionary)
                            {
                                decodeparms = (PdfDictionary)dp;
                            }
                            // Also accepts the array form written by
                            // CreateNewAppearanceFromBitmap, using its first element when it is a
                            // dictionary.
                            if (dp.PdfObjectType == PdfObjectType.PdfArray
                                && ((PdfArray)dp).GetValue(0).PdfObjectType == PdfObjectType.PdfDictionary)
                            {
                                decodeparms = (PdfDictionary)((PdfArray)dp).GetValue(0);
                            }
                            if (decodeparms == null)
                                return null;
                            PdfObject pdfWidth = decodeparms.GetValue("Columns");
                            PdfObject dpPredictor = decodeparms.GetValue("Predictor");
                            int x;
                            int offset = 0;
                            int width = 0;
                            if (pdfWidth != null && pdfWidth.PdfObjectType == PdfObjectType.PdfInt)
                            {
                                width = ((PdfInt)pdfWidth).GetValue();
                            }
                            // A missing or non-integer Columns leaves width at 0, which rejects
                            // the image like a negative value.
                            if (width < 0 || width == 0)
                                return null;
                            if (height <= 0)
                                return null;
                            bool hasPredictor = false;
                            // Predictor values of 10 and above select PNG-style filtering, where
                            // each row starts with one filter-type byte.
                            if (dpPredictor != null && dpPredictor.PdfObjectType == PdfObjectType.PdfInt)
                            {
                                if (((PdfInt)dpPredictor).GetValue() >= 10)
                                    hasPredictor = true;
                            }
                            // Computed in long so that width*3*height cannot overflow int.
                            // Example: width 100 with predictor gives 301 bytes per row, so 50
                            // rows need 15050 bytes.
                            long rowLength = (long)width * 3 + (hasPredictor ? 1 : 0);
                            if (ms.Length < rowLength * height)
                                return null;
                            // Bitmap's default pixel format is 32-bit ARGB, so alpha can be set
                            // later from the SMask.
                            Bitmap bmp = new Bitmap(width, height);


                            // This pass undoes the Up filter in place, row by row from the second
                            // row. The first row's filter byte is skipped and its samples are used
                            // as they stand.
                            if (hasPredictor)
                            {
                                // Predictor in the Decode Parameters with sliding algorithm
                                offset++;


                                // Set original values
                                k = 1;
                                // offset counts the filter bytes seen so far, so row k's filter
                                // byte is at k*(width*3+1). With width 2, row 1's filter byte is
                                // at 7 and its samples at 8..13.
                                for (; k < height; k++)
                                {
                                    // Filter type 0 leaves the row as is; type 2 adds the byte
                                    // above. Other filter types are not reversed and their samples
                                    // stay filtered.
                                    x = data[offset + k * (width) * 3];
                                    offset++;
                                    if (x == 0)  // PREDICTION_NONE
                                    {
                                    }
                                    else if (x == 2)  // PREDICTION_UP
                                    {
                                        l = 0;
                                        for (; l < width * 3; l += 3)
                                        {
                                            // Each sample becomes the decoded sample at the same
                                            // position in the previous row plus the stored delta,
                                            // wrapping modulo 256 through the byte cast. Because
                                            // rows are decoded in order, the row above is already
                                            // decoded.
                                            data[offset + k * (width) * 3 + l] = (byte)(
                                                        data[offset - 1 + (k - 1) * (width) * 3 + l]
                                                        + data[offset + k * (width) * 3 + l]);
                                            data[offset + k * (width) * 3 + l + 1] = (byte)(
                                                        data[offset - 1 + (k - 1) * (width) * 3 + l + 1]
                                                        + data[offset + k * (width) * 3 + l + 1]);
                                            data[offset + k * (width) * 3 + l + 2] = (byte)(
                                                        data[offset - 1 + (k - 1) * (width) * 3 + l + 2]
                                                        + data[offset + k * (width) * 3 + l + 2]);
                                        }
                                    }
                                }
                            }
                            // Second pass: offset is rebuilt from 0 and incremented before each
                            // row, so row k's pixels start at k*(width*3)+k+1 with a predictor and
                            // at k*width*3 without one.
                            offset = 0;
                            // Write bmp
                            for (k = 0; k < height; k++)
                            {
                                // Predictor
                                if (hasPredictor)
                                {
                                    offset++;
                                }
                                // Pixels become fully opaque RGB colours; the alpha is applied
                                // only if an SMask follows.
                                for (l = 0; l < width; l++)
                                {
                                    bmp.SetPixel(l, k, Color.FromArgb(
                                            data[offset + k * width * 3 + l * 3],
                                            data[offset + k * width * 3 + l * 3 + 1],
                                            data[offset + k * width * 3 + l * 3 + 2]));
                                }
                            }


                            // SMask as transparent mask?
                            PdfStream smask = (PdfStream)i.GetValue("SMask");
                            // Casts to PdfStream; an SMask of another type makes the cast throw
                            // and ends in the catch block.
                            if (smask != null)
                            {
                                int Predictor = 0;
                                // Expects DecodeParms as an array whose first element is a
                                // dictionary. Unlike the colour image, any non-zero Predictor
                                // counts as filtered here.
                                PdfArray dps = (PdfArray)smask.GetValue("DecodeParms");
                                PdfDictionary dpdic = (PdfDictionary)dps.GetValue(0);
                                if (dpdic != null)
                                {
                                    PdfInt p = (PdfInt)dpdic.GetValue("Predictor");
                                    if (p != null)
                                    {
                                        Predictor = p.GetValue();
                                    }
                                }
                                // A bare dictionary or a missing DecodeParms fails the cast or
                                // dereference and ends in the catch block.
                                hasPredictor = Predictor != 0;


                                MemoryStream ss = smask.GetBuffer();
                                byte[] sdata = ss.GetBuffer();

                                // One byte per pixel plus one filter byte per row when filtered:
                                // width 100 with predictor needs 101 bytes per row.
                                long maskRowLength = (long)width + (hasPredictor ? 1 : 0);
                                if (ss.Length < maskRowLength * height)
                                {
                                    // The partly built bitmap is disposed before returning null so
                                    // its GDI+ resources are released.
                                    bmp.Dispose();
                                    return null;
                                }


                                // Same two-pass scheme as the colour data, with a row stride of
                                // width+1 instead of width*3+1.
                                offset = 0;


                                if (hasPredictor)
                                {
                                    // Predictor in the Decode Parameters with sliding algorithm
                                    offset++;
                                    // Set original values
                                    k = 1;
                                    // Row k's filter byte is at k*(width+1); row 0's filter byte
                                    // is skipped and its bytes are used as they are.
                                    for (; k < height; k++)
                                    {
                                        x = sdata[offset + k * width];
                                        offset++;


                                        if (x == 0)  // PREDICTION_NONE
                                        {
                                        }
                                        else if (x == 2)  // PREDICTION_UP
                                        {
                                            l = 0;
                                            for (; l < width; l++)
                                            {
                                                // Up filter: add the decoded byte above, wrapping
                                                // modulo 256.
                                                sdata[offset + k * width + l] = (byte)(sdata[offset - 1 + (k - 1) * width + l]
                                                                              + sdata[offset + k * width + l]);
                                            }
                                        }
                                    }
                                }


                                // Second pass applies each mask byte as the alpha of the pixel
                                // already written.
                                offset = 0;
                                // Write bmp
                                for (k = 0; k < height; k++)
                                {
                                    // Predictor
                                    if (hasPredictor)
                                    {
                                        offset++;
                                    }
                                    for (l = 0; l < width; l++)
                                    {
                                        // Keeps the pixel's RGB and replaces only its alpha with
                                        // the mask byte, so 0 gives a fully transparent pixel.
                                        bmp.SetPixel(l, k, Color.FromArgb(
                                            sdata[offset + k * width + l],
                                            bmp.GetPixel(l, k)));
                                    }
                                }
                            }
                            // Returned only when the form's content contained a "/Name Do"
                            // operator; otherwise control falls through to return null.
                            return bmp;
                        }
                    }
                }
                catch (Exception ex)
                {
                    // The error is logged with its message and the method then returns null below.
                    Logger.GetNativeLogger().Error("Error in XFDF File for the appearance of a stamp file: " + ex.Message);
                }
            }
            return null;
        }

    }
}
