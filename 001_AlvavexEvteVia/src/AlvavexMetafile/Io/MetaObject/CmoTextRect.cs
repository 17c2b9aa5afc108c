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
      // The starting offset of 4 is counted in addition to the 4 bytes of the word count.
      int nOffset = 4;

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

        // Each word adds 16 rectangle bytes plus its character count. The return value is not
        // checked against a_MaxDataLength.
        nOffset += 16 + wd.Word.Length;
      }

      return nOffset;
    }

    internal override void Render(IMetaFileRenderer a_Renderer)
    {
    }
  }
}
