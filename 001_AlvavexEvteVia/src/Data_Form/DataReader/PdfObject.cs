/*
 * Models parsed PDF objects as a tree in which each node keeps its parent, and serializes that
 * tree to XML through the virtual WriteXml. Scalar types each write one element with an optional
 * KEY attribute and a VAL attribute, while arrays and dictionaries recurse into their children.
 * PdfStream is a dictionary that also holds raw encoded bytes and a lazily filled decoded copy. It
 * converts between the two with Deflate when its Filter entry is a single FlateDecode name.
 */
using System;
using System.Collections;
using System.IO;
using System.Collections.Generic;
using System.IO.Compression;
using System.Text;
using System.Xml;
using System.Globalization;

namespace Alvavex.EvteVia.Data_Form.DataReader
{
    /// <summary>
    /// Base node that starts as PdfInvalid; each subclass sets _type in its constructor, and the
    /// dictionary ordering and stream filter checks switch on that value.
    /// </summary>
    class PdfObject
    {
        private PdfObject _parent = null;
        protected PdfObjectType _type = PdfObjectType.PdfInvalid;

        internal PdfObject(PdfObject parent)
        {
            this._parent = parent;
        }

        internal PdfObjectType PdfObjectType
        {
            get { return _type; }
        }

        internal PdfObject GetParent()
        {
            return _parent;
        }

        /// <summary>
        /// The base writes nothing and returns false; every subclass here overrides it to write one
        /// element and return true.
        /// </summary>
        internal virtual bool WriteXml(XmlTextWriter writer, string key)
        {
            return false;
        }
    }

    class PdfString : PdfObject
    {
        /// <summary>
        /// Starts as the empty string, so a string built without a value still writes a VAL
        /// attribute.
        /// </summary>
        private string _value = "";

        internal PdfString(PdfObject parent)
            : base(parent)
        {
            this._type = PdfObjectType.PdfString;
        }

        internal PdfString(PdfObject parent, string value)
            : base(parent)
        {
            this._type = PdfObjectType.PdfString;
            this._value = value;
        }

        internal string GetValue()
        {
            return _value;
        }

        internal void SetValue(string value)
        {
            _value = value;
        }

        internal override bool WriteXml(XmlTextWriter writer, string key)
        {
            // Strings are written as NAME elements; array members get no KEY attribute because
            // their parent passes an empty key.
            writer.WriteStartElement("NAME");
            if (!String.IsNullOrEmpty(key))
                writer.WriteAttributeString("KEY", key);
            writer.WriteAttributeString("VAL", _value);
            writer.WriteEndElement();
            return true;
        }
    }

    class PdfInt : PdfObject
    {
        private int _value = 0;

        internal PdfInt(PdfObject parent)
            : base(parent)
        {
            this._type = PdfObjectType.PdfInt;
        }

        internal PdfInt(PdfObject parent, int value)
            : base(parent)
        {
            this._type = PdfObjectType.PdfInt;
            this._value = value;
        }

        internal int GetValue()
        {
            return _value;
        }

        internal void SetValue(int value)
        {
            _value = value;
        }

        internal override bool WriteXml(XmlTextWriter writer, string key)
        {
            writer.WriteStartElement("INT");
            if (!String.IsNullOrEmpty(key))
                writer.WriteAttributeString("KEY", key);
            writer.WriteAttributeString("VAL", _value.ToString());
            writer.WriteEndElement();
            return true;
        }
    }

    class PdfBool : PdfObject
    {
        /// <summary>
        /// Defaults to true when no value is given. WriteXml uses Boolean.ToString, so the
        /// attribute reads True or False.
        /// </summary>
        private bool _value = true;

        internal PdfBool(PdfObject parent)
            : base(parent)
        {
            this._type = PdfObjectType.PdfBool;
        }

        internal PdfBool(PdfObject parent, bool value)
            : base(parent)
        {
            this._type = PdfObjectType.PdfBool;
            this._value = value;
        }

        internal bool GetValue()
        {
            return _value;
        }

        internal void SetValue(bool value)
        {
            _value = value;
        }

        internal override bool WriteXml(XmlTextWriter writer, string key)
        {
            writer.WriteStartElement("BOOL");
            if (!String.IsNullOrEmpty(key))
                writer.WriteAttributeString("KEY", key);
            writer.WriteAttributeString("VAL", _value.ToString());
            writer.WriteEndElement();
            return true;
        }
    }

    class PdfFixed : PdfObject
    {
        private float _value = 0;

        internal PdfFixed(PdfObject parent)
            : base(parent)
        {
            this._type = PdfObjectType.PdfFixedValue;
        }

        internal PdfFixed(PdfObject parent, float value)
            : base(parent)
        {
            this._type = PdfObjectType.PdfFixedValue;
            this._value = value;
        }

        internal float GetValue()
        {
            return _value;
        }

        internal void SetValue(float value)
        {
            _value = value;
        }

        internal override bool WriteXml(XmlTextWriter writer, string key)
        {
            writer.WriteStartElement("FIXED");
            if (!String.IsNullOrEmpty(key))
                writer.WriteAttributeString("KEY", key);
            // The invariant format keeps the decimal point a period whatever the current culture,
            // so 2.5 is always written as 2.5.
            writer.WriteAttributeString("VAL", _value.ToString(CultureInfo.InvariantCulture.NumberFormat));
            writer.WriteEndElement();
            return true;
        }
    }

    class PdfArray : PdfObject
    {
        private List<PdfObject> _list = new List<PdfObject>();

        internal PdfArray(PdfObject parent)
            : base(parent)
        {
            this._type = PdfObjectType.PdfArray;
        }

        /// <summary>
        /// Registers the new array under key in its parent dictionary immediately, replacing any
        /// entry already stored there.
        /// </summary>
        internal PdfArray(PdfDictionary parent, string key)
            : base(parent)
        {
            this._type = PdfObjectType.PdfArray;
            parent.SetValue(key, this);
        }

        internal int GetLength()
        {
            return _list.Count;
        }


        /// <summary>
        /// An index past the end returns null instead of throwing, which lets the stream filter
        /// lookup treat an empty array as having no filter. A negative index still throws from the
        /// List indexer.
        /// </summary>
        internal PdfObject GetValue(int x)
        {
            if (x >= _list.Count)
                return null;
            return _list[x];
        }

        internal void AppendValue(PdfObject obj)
        {
            _list.Add(obj);
        }

        internal override bool WriteXml(XmlTextWriter writer, string key)
        {
            writer.WriteStartElement("ARRAY");
            if (!String.IsNullOrEmpty(key))
                writer.WriteAttributeString("KEY", key);
            for (int i = 0; i < _list.Count; i++)
            {
                _list[i].WriteXml(writer, "");
            }
            writer.WriteEndElement();
            return true;
        }
    }

    class PdfDictionary : PdfObject
    {
        /// <summary>
        /// Maps PDF name keys to PdfObject values; Hashtable enumeration has no defined order.
        /// </summary>
        protected Hashtable _dict = new Hashtable();

        internal PdfDictionary(PdfObject parent)
            : base(parent)
        {
            this._type = PdfObjectType.PdfDictionary;
        }

        internal int GetLength()
        {
            return _dict.Count;
        }

        internal PdfObject GetValue(string key)
        {
            if (_dict.ContainsKey(key))
                return (PdfObject)_dict[key];
            return null;
        }

        /// <summary>
        /// A key holds at most one value, so the last SetValue for a key wins.
        /// </summary>
        internal void SetValue(string key, PdfObject obj)
        {
            if (_dict.ContainsKey(key))
                _dict[key] = obj;
            else
                _dict.Add(key, obj);
        }

        internal override bool WriteXml(XmlTextWriter writer, string key)
        {
            writer.WriteStartElement("DICT");
            if (!String.IsNullOrEmpty(key))
                writer.WriteAttributeString("KEY", key);

            // Two passes write scalar and array entries before nested dictionaries and streams, so
            // simple children come first. Within each pass the order follows the Hashtable.
            foreach (String s in _dict.Keys)
            {
                if (((PdfObject)_dict[s]).PdfObjectType != PdfObjectType.PdfStream &&
                    ((PdfObject)_dict[s]).PdfObjectType != PdfObjectType.PdfDictionary)
                    ((PdfObject)_dict[s]).WriteXml(writer, s);
            }
            foreach (String s in _dict.Keys)
            {
                if (((PdfObject)_dict[s]).PdfObjectType == PdfObjectType.PdfStream ||
                    ((PdfObject)_dict[s]).PdfObjectType == PdfObjectType.PdfDictionary)
                    ((PdfObject)_dict[s]).WriteXml(writer, s);
            }
            writer.WriteEndElement();
            return true;
        }
    }

    class PdfStream : PdfDictionary
    {
        /// <summary>
        /// Lets a parser append raw, still-encoded bytes to _encodedStream, which is where all
        /// decoding reads from.
        /// </summary>
        private BinaryWriter _encodedBinaryWriter = null;

        /// <summary>
        /// Encoded bytes as found in the file, and their decoded form. Each counts as unfilled
        /// while its Length is zero, which is how DoDecode and DoEncode decide whether work is
        /// needed.
        /// </summary>
        private MemoryStream _encodedStream = new MemoryStream();
        private MemoryStream _decodedStream = new MemoryStream();

        private string _mode = "";
        private string _encoding = "";
        private bool _encoded = true;

        internal PdfStream(PdfObject parent)
            : base(parent)
        {
            this._type = PdfObjectType.PdfStream;
            _encodedBinaryWriter = new BinaryWriter(_encodedStream);
        }

        ~PdfStream()
        {
            _encodedBinaryWriter.Close();

            _encodedStream.Close();
            _encodedStream.Dispose();
            _encodedStream = null;

            _decodedStream.Close();
            _decodedStream.Dispose();
            _decodedStream = null;
        }

        internal void SetModeEncoding(string encoding, string mode)
        {
            _encoding = encoding;
            _mode = mode;
        }

        internal BinaryWriter GetEncodedWriter()
        {
            return _encodedBinaryWriter;
        }

        internal string GetMode()
        {
            return _mode;
        }

        internal string GetEncoding()
        {
            return _encoding;
        }

        internal bool Encoded
        {
            get { return _encoded; }
        }

        /// <summary>
        /// Decodes on first access and returns the decoded bytes as UTF-8. When nothing can be
        /// decoded, for instance without a FlateDecode filter, the result is the empty string.
        /// </summary>
        internal string DecodedString
        {
            get
            {
                DoDecode();

                if (_decodedStream.Length > 0)
                {
                    _decodedStream.Seek(0, SeekOrigin.Begin);
                    // GetBuffer can be longer than the data written, so the length is taken from
                    // the stream, not the array.
                    return Encoding.UTF8.GetString(_decodedStream.GetBuffer(), 0, (int)_decodedStream.Length);
                }
                else
                    return "";
            }
            set
            {
                Encoding utf8 = Encoding.UTF8;
                // The encoded stream is emptied before DoEncode because DoEncode only runs when it
                // is empty. An empty value leaves both streams empty.
                _decodedStream.SetLength(0);
                _decodedStream.Write(utf8.GetBytes(value), 0, utf8.GetBytes(value).Length);
                _encodedStream.SetLength(0);
                DoEncode();
            }
        }

        /// <summary>
        /// Does work only once per content. It returns false when decoded bytes already exist or
        /// there are no encoded bytes. It also returns false when Filter is missing, is not
        /// FlateDecode, or is an array of more than one filter. A Filter of [ /FlateDecode ] is
        /// handled the same as /FlateDecode.
        /// </summary>
        internal bool DoDecode()
        {
            if (_decodedStream.Length == 0 && _encodedStream.Length > 0)
            {
                PdfObject filter = GetValue("Filter");
                PdfString obj = null;
                int len = 1;
                if (filter == null)
                    return false;
                if (filter.PdfObjectType == PdfObjectType.PdfString)
                    obj = (PdfString)filter;
                else if (filter.PdfObjectType == PdfObjectType.PdfArray)
                {
                    obj = (PdfString)((PdfArray)filter).GetValue(0);
                    len = ((PdfArray)filter).GetLength();
                }

                if (len == 1 && obj != null &&
                    !String.IsNullOrEmpty(obj.GetValue()) &&
                    obj.GetValue() == "FlateDecode")
                {
                    byte[] buffer = new byte[100];
                    // DeflateStream reads raw deflate data, so the two-byte header at the start of
                    // the encoded bytes is skipped by seeking to offset 2.
                    _encodedStream.Seek(2, SeekOrigin.Begin);
                    // leaveOpen is true so that disposing the inflater does not close
                    // _encodedStream, which WriteXml still reads.
                    using (DeflateStream d = new DeflateStream(_encodedStream, CompressionMode.Decompress, true))
                    {
                        int bytes = 0;
                        // Copies up to 100 bytes per read until Read returns 0 at the end of the
                        // compressed data.
                        while ((bytes = d.Read(buffer, 0, 100)) > 0)
                            _decodedStream.Write(buffer, 0, bytes);
                    }

                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Mirrors DoDecode with the same filter rules. It compresses only when decoded bytes exist
        /// and the encoded stream is empty, and returns false otherwise.
        /// </summary>
        internal bool DoEncode()
        {
            if (_decodedStream.Length > 0 && _encodedStream.Length == 0)
            {
                PdfObject filter = GetValue("Filter");
                PdfString obj = null;
                int len = 1;
                if (filter == null)
                    return false;
                if (filter.PdfObjectType == PdfObjectType.PdfString)
                    obj = (PdfString)filter;
                else if (filter.PdfObjectType == PdfObjectType.PdfArray)
                {
                    obj = (PdfString)((PdfArray)filter).GetValue(0);
                    len = ((PdfArray)filter).GetLength();
                }

                if (len == 1 && obj != null &&
                    !String.IsNullOrEmpty(obj.GetValue()) &&
                    obj.GetValue() == "FlateDecode")
                {
                    _decodedStream.Seek(0, SeekOrigin.Begin);
                    _encodedStream.SetLength(0);
                    byte[] buffer = new byte[2];
                    // Writes the two-byte header that DoDecode skips, followed by the raw deflate
                    // output from DeflateStream.
                    buffer[0] = 0x78;
                    buffer[1] = 0xda;

                    _encodedStream.Write(buffer, 0, 2);

                    // Disposing the compressor flushes its final block into _encodedStream, and
                    // leaveOpen keeps that stream usable afterwards.
                    using (DeflateStream d = new DeflateStream(_encodedStream, CompressionMode.Compress, true))
                    {
                        d.Write(_decodedStream.GetBuffer(), 0, (int)_decodedStream.Length);
                    }

                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Decodes if needed and overwrites filename with the decoded bytes; when nothing could be
        /// decoded, the file is created empty. Returns true whenever no exception is thrown.
        /// </summary>
        internal bool WriteBufferToFile(string filename)
        {
            FileStream s = new FileStream(
                filename,
                FileMode.Create,
                FileAccess.Write,
                FileShare.Write);

            DoDecode();

            s.Seek(0, SeekOrigin.Begin);
            s.Write(_decodedStream.GetBuffer(), 0, (int)_decodedStream.Length);
            s.Dispose();

            return true;
        }

        /// <summary>
        /// Decodes on first use and returns the decoded stream object itself, not a copy. Its
        /// position is wherever the last write or seek left it.
        /// </summary>
        internal MemoryStream GetBuffer()
        {
            if (_encodedStream.Length > 0 && _decodedStream.Length == 0)
                DoDecode();
            return _decodedStream;
        }

        internal override bool WriteXml(XmlTextWriter writer, string key)
        {
            writer.WriteStartElement("STREAM");
            if (!String.IsNullOrEmpty(key))
                writer.WriteAttributeString("KEY", key);

            // Length is recomputed from the encoded byte count and stored back in the dictionary,
            // so writing XML also updates this object's Length entry.
            PdfInt length = (PdfInt)GetValue("Length");
            if (length == null)
                length = new PdfInt(this);

            length.SetValue((int)_encodedStream.Length);
            SetValue("Length", length);

            foreach (String s in _dict.Keys)
            {
                if (((PdfObject)_dict[s]).PdfObjectType != PdfObjectType.PdfStream &&
                    ((PdfObject)_dict[s]).PdfObjectType != PdfObjectType.PdfDictionary)
                    ((PdfObject)_dict[s]).WriteXml(writer, s);
            }

            foreach (String s in _dict.Keys)
            {
                if (((PdfObject)_dict[s]).PdfObjectType == PdfObjectType.PdfStream ||
                    ((PdfObject)_dict[s]).PdfObjectType == PdfObjectType.PdfDictionary)
                    ((PdfObject)_dict[s]).WriteXml(writer, s);
            }

            // The raw encoded bytes, not the decoded ones, are written as hexadecimal text in a
            // DATA element. A stream with no encoded bytes gets no DATA element.
            if (_encodedStream.Length > 0)
            {
                writer.WriteStartElement("DATA");
                writer.WriteAttributeString("MODE", "RAW");
                writer.WriteAttributeString("ENCODING", "HEX");
                _encodedStream.Seek(0, SeekOrigin.Begin);
                writer.WriteBinHex(_encodedStream.GetBuffer(), 0, (int)_encodedStream.Length);
                writer.WriteEndElement();
            }

            writer.WriteEndElement();
            return true;
        }
    }
}
