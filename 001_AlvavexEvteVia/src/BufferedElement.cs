using System;
using System.Drawing;

namespace Alvavex.EvteVia
{
	/// <summary>
	/// One scaled page image kept by a PageCanvas: the image, the page file rectangle it was taken
	/// from and the rectangle it was scaled to. Priority drops by one with every newer element.
	/// </summary>
	internal class BufferedElement : IDisposable
	{
		internal Rectangle DestRect;
		internal Rectangle SourceRect;
		internal int Priority = 0;
		private Image _image = null;

		internal BufferedElement(Rectangle destRect)
		{
			DestRect = destRect;
		}

		internal Image Image
		{
			get { return _image; }
			set { _image = value; }
		}

		/// <summary>
		/// Hands the image over to a new owner: the element forgets it without disposing it.
		/// </summary>
		internal void RemoveImageWithoutDisposing()
		{
			_image = null;
		}

		public void Dispose()
		{
			if (_image != null)
			{
				_image.Dispose();
				_image = null;
			}
		}
	}

	/// <summary>
	/// Keeps the last decoded page file bitmap together with the canvas it belongs to, so
	/// PageCanvas.RequestBufferedElement decodes a page file only once for several sizes.
	/// </summary>
	internal class LoadImageBuffer
	{
		internal PageCanvas PageCanvas;
		internal Bitmap ImageTmp;
	}
}
