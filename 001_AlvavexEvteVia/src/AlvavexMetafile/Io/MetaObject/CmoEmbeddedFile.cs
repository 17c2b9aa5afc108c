/*
 * Metafile object that decodes an embedded file's attributes, stored as a count of key/value
 * string pairs, into an AttachmentInfo; rendering it draws nothing.
 */
namespace Alvavex.EvteVia.AlvavexMetafile.Io.MetaObject
{
    using System;
    using Alvavex.EvteVia.Attachments;

    internal class CmoEmbeddedFile : MetaObject
    {
    internal AttachmentInfo AttachmentInfo = new AttachmentInfo();

    internal CmoEmbeddedFile() {}

    internal override METAID GetId()
{
    return METAID.EMBEDDEDFILE;
}

    /// <summary>
    /// Returns the length it counts as read: 2 for the count, plus 4 and the string length for each
    /// key and for each value. For example, one pair "Name"/"a.pdf" gives 2 + 8 + 9 = 19.
    /// </summary>
    internal override int Read(MetaFileStream a_InputStream, int a_MaxDataLength)
{
    short n;
    string k;
    string v;
    // Records are MemberwiseClones of one prototype: each needs its own AttachmentInfo.
    AttachmentInfo = new AttachmentInfo();
    n = a_InputStream.ReadShort();
    int MetaObjectLength = 2;
    int i;
    for (i = 0; i < n; i++)
        {
            k = a_InputStream.ReadUTF();
            MetaObjectLength += 4 + k.Length;
            v = a_InputStream.ReadUTF();
            MetaObjectLength += 4 + v.Length;
            // Unknown keys are skipped. Numeric values go through Convert.ToInt32, which throws on
            // non-numeric text, so the exception leaves Read.
            switch (k)
                {
                case "Name":
                {
                    AttachmentInfo.Name = v;
                }
                    break;
                case "Length":
                {
                    AttachmentInfo.UncompressedSize = Convert.ToInt32(v);
                }
                    break;
                case "Size":
                {
                    AttachmentInfo.CompressedSize = Convert.ToInt32(v);
                }
                    break;
                case "ModTime":
                {
                    AttachmentInfo.SetModificationDate(Convert.ToInt32(v));
                }
                    break;
                case "CreationTime":
                {
                    AttachmentInfo.SetCreationDate(Convert.ToInt32(v));
                }
                    break;
                }
        }
    return MetaObjectLength;
}

    internal override void Render(IMetaFileRenderer a_Renderer)
{
}
}
}
