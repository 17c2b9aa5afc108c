using System;
using System.Collections.Generic;
using Alvavex.EvteVia.Converter;

namespace Alvavex.EvteVia.AlvavexMetafile.Io.MetaObject
{
  /// <summary>
  /// One word and the rectangle it occupies on the page.
  /// </summary>
  internal class WordDescription
  {
    internal string Word;
    internal RECT Rectangle;
  }

  /// <summary>
  /// Word rectangles for a page (twips from the page's top-left), read but not drawn.
  /// </summary>
  internal sealed class CmoTextRect : Alvavex.EvteVia.AlvavexMetafile.Io.MetaObject.MetaObject
  {
    internal List<WordDescription> Words;

    internal override METAID GetId()
    {
      return METAID.TEXTRECT;
    }

    internal override Int32 Read(MetaFileStream a_InputStream, Int32 a_MaxDataLength)
    {
      Words = new List<WordDescription>();
      // The offset starts at 0 and first counts the 4 bytes of the word count.
      int nOffset = 0;

      int comodWordCount = a_InputStream.ReadInt();
      nOffset += 4;

      for (int n = 0; n < comodWordCount; ++n)
      {
        WordDescription wd = new WordDescription();
        wd.Word = a_InputStream.ReadUTF();

        wd.Rectangle.Left = a_InputStream.ReadInt();
        wd.Rectangle.Top = a_InputStream.ReadInt();
        wd.Rectangle.Right = a_InputStream.ReadInt();
        wd.Rectangle.Bottom = a_InputStream.ReadInt();
        Words.Add(wd);

        // Each word adds its 4-byte length prefix, its character count and 16 rectangle bytes.
        // The return value is not checked against a_MaxDataLength.
        nOffset += 4 + wd.Word.Length + 16;
      }

      return nOffset;
    }

    internal override void Render(IMetaFileRenderer a_Renderer)
    {
    }
  }
}
