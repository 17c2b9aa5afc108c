/*
 * Parses a byte buffer from a given offset into metafile objects by wrapping it in a
 * MetaFileStream and pulling objects through a MetaObjectReader. Each parse call first closes any
 * stream left from an earlier call, so the parser holds at most one stream at a time. That stream
 * stays open after parsing until the next parse or Close. Errors are logged and return null
 * instead of throwing.
 */
namespace Alvavex.EvteVia.AlvavexMetafile.Io
{
    using System;
    using System.Collections.Generic;
    using Alvavex.EvteVia.AlvavexMetafile.Io.MetaObject;
    using Alvavex.EvteVia.Misc;

    public class MetaFileParser
{
    private MetaObjectReader m_ObjectReader;
    private MetaFileStream _metaFileStream = null;
    public MetaFileParser() {}

    /// <summary>
    /// Reads only the first object, from a stream that spans p_offset to the end of the array.
    /// </summary>
    internal MetaObject.MetaObject GetNewMetaObject(ref byte[] p_byteArr, int p_offset)
{
    try
        {
            if (_metaFileStream != null)
            {
                Close();
            }
            _metaFileStream = new MetaFileStream(p_byteArr, p_offset, p_byteArr.Length - p_offset);
            m_ObjectReader = new MetaObjectReader(_metaFileStream);
            MetaObject.MetaObject result = m_ObjectReader.ReadObject();
            return result;
        }
    catch (Exception e)
        {
            Logger.GetNativeLogger().Error("MetaFileParser.GetNewMetaObject", e);
            return null;
        }
}

    /// <summary>
    /// Reads until the reader returns null; an exception midway discards the objects already read
    /// and returns null, not a partial list.
    /// </summary>
    internal List<MetaObject.MetaObject> GetNewMetaObjects(ref byte[] byteArr, int offset)
{
    try
        {
            if (_metaFileStream != null)
            {
                Close();
            }
            _metaFileStream = new MetaFileStream(byteArr, offset, byteArr.Length - offset);
            m_ObjectReader = new MetaObjectReader(_metaFileStream);
            List<MetaObject.MetaObject> metaObjects = new List<MetaObject.MetaObject>();
            MetaObject.MetaObject metaObject = null;
            do
                {
                    metaObject = m_ObjectReader.ReadObject();
                    if (metaObject != null)
                    {
                        metaObjects.Add(metaObject);
                    }
                }
            while (metaObject != null);
            return metaObjects;
        }
    catch (Exception e)
        {
            Logger.GetNativeLogger().Error("MetaFileParser.GetNewMetaObject", e);
            return null;
        }
}

    /// <summary>
    /// Returns false only when closing the stream throws, and the field then stays non-null.
    /// </summary>
    public bool Close()
{
    try
        {
            if (_metaFileStream != null)
            {
                _metaFileStream.Close();
                _metaFileStream = null;
            }
        }
    catch (Exception e)
        {
            Logger.GetNativeLogger().Error("MetaFileParser.Close", e);
            return false;
        }

    return true;
}
}
}
