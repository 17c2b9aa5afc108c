/*
 * Passes a thumbnail bitmap, its page number and a file name to event handlers; the constructor
 * sets all three, and read-only properties expose them.
 */
using System;
using System.Drawing;

namespace Alvavex.EvteVia
{
  class ThumbnailCreatedEventArgs : EventArgs
  {
    private Bitmap _bmp;
    private int _page;
    private string _filename = "";

    internal ThumbnailCreatedEventArgs( Bitmap bmp, int pageOrigin, string filename )
    {
      _bmp = bmp;
      _page = pageOrigin;
      _filename = filename;

    }

    internal Bitmap Bitmap
    {
      get
      {
        return _bmp;
      }
    }

    internal int PageOrigin
    {
      get
      {
        return _page;
      }
    }

    internal string Filename
    {
      get
      {
        return _filename;
      }
    }

  }
}
