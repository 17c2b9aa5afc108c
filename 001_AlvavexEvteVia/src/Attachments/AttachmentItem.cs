/*
 * Shows one attachment as a toggle-style tile: a file-type icon at the top left, a column of
 * labels beside it and a column of values beside those. SetAttachmentInfo fills both string lists,
 * looks up the icon for the name's extension in the registry, and then calls DoText in a
 * measure-only pass to size the control. The paint handler hooked in the constructor later calls
 * DoText again to draw the text. Painting relies on SetAttachmentInfo having already set the icon
 * bitmap.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

namespace Alvavex.EvteVia.Attachments
{
	internal class AttachmentItem: Alvavex.EvteVia.Controls.ThumbnailButton
	{
		private enum SystemIconSize : int
		{
			Large = 0,
			Small = 1
		}
		private int _paddingAll = 2;
		private int _marginAll = 2;
		List<string> _firstColumn = new List<string>();
		List<string> _secondColumn = new List<string>();

		private AttachmentInfo _ai = null;
		private Bitmap _bmp = null;

		internal AttachmentItem()
		{
			_paddingAll = 2;
			_marginAll = 2;
			// The base class raises OnPaint2 after painting its own background, so the icon and
			// text land on top of it.
			this.OnPaint2 += new Alvavex.EvteVia.Controls.ThumbnailButton.PaintEventHandler(AttachmentItem_OnPaint2);
			this.Dock = DockStyle.Fill;
		}

		void AttachmentItem_OnPaint2(object sender, PaintEventArgs e)
		{
			Single strartX = _marginAll + _paddingAll;
			Single strartY = _marginAll + _paddingAll;
            e.Graphics.DrawImage(_bmp, new PointF(strartX, strartY));

			this.DoText(true, false, e.Graphics);
        }

		/// <summary>
		/// One routine both measures and draws, so the size it sets and the positions it draws at
		/// stay in step; drawText and setSize choose which of the two happens. With margin and
		/// padding both 2 and a 32-pixel icon, the labels start at x = 4 + 32 + 2 = 38.
		/// </summary>
		private void DoText(bool drawText, bool setSize, Graphics g)
		{
			Single strartX = _marginAll + _paddingAll;
			Single strartY = _marginAll + _paddingAll;
			strartX += _bmp.Width + _paddingAll;

			Single maxWidth = strartX;
			Single maxHeight = strartY + _bmp.Height + _paddingAll;
			Single tmpY = strartY;

			// Each row moves down by its measured height plus padding, and maxWidth tracks the
			// right edge of the widest label.
			for (int i = 0; i < _firstColumn.Count; i++)
			{
				SizeF size = g.MeasureString(_firstColumn[i], this.Font);
				if (drawText)
				{
					g.DrawString(_firstColumn[i], this.Font, Brushes.Black, new PointF(strartX, tmpY));
				}
				tmpY += size.Height;
				tmpY += _paddingAll;
				maxWidth = Math.Max(maxWidth, strartX + size.Width);
			}
			maxHeight = Math.Max(maxHeight, tmpY);

			tmpY = strartY;
			// The value column starts just past the widest label, so the values line up however
			// long the labels are.
			strartX = maxWidth + _paddingAll;
			for (int i = 0; i < _secondColumn.Count; i++)
			{
				string dateTimeTest = _secondColumn[i];
				// An empty value is measured as "Test" so that its row still takes a line's height
				// and the values below stay level with their labels.
				if (_secondColumn[i] == "")
					dateTimeTest = "Test";
				SizeF size = g.MeasureString(dateTimeTest, this.Font);
				if (drawText)
				{
					g.DrawString(_secondColumn[i], this.Font, Brushes.Black, new PointF(strartX, tmpY));
				}
				tmpY += size.Height;
				tmpY += _paddingAll;
				maxWidth = Math.Max(maxWidth, strartX + size.Width);
			}
			// The final width adds trailing padding and margin; the height adds the bottom margin.
			strartX = maxWidth + _paddingAll + _marginAll;
			maxHeight = Math.Max(maxHeight, tmpY);
			maxHeight += _marginAll;
			if (setSize)
			{
				this.Width =(int)strartX;
			  this.Height = (int)maxHeight;
				this.MinimumSize = new Size((int)strartX, (int)maxHeight);
			}
		}


		/// <summary>
		/// Resolves the icon through the registry. The extension key's default value names a class
		/// key, whose DefaultIcon value holds "file,index", and that pair is passed to
		/// ExtractIconEx to fill a large and a small handle. Any exception on the way is logged and
		/// the generic document icon is returned; examples are a missing key or an empty extension
		/// whose first character cannot be read.
		/// </summary>
		private Icon IconFromExtension(string extension, SystemIconSize size)
		{
			try
			{
				if (extension[0] != '.') {extension = '.' + extension;} 
				Microsoft.Win32.RegistryKey registryRoot = Microsoft.Win32.Registry.ClassesRoot;
				Microsoft.Win32.RegistryKey fileExtentionInfo = registryRoot.OpenSubKey(extension);
				fileExtentionInfo.GetValueNames();
				Microsoft.Win32.RegistryKey applicationInfo = registryRoot.OpenSubKey(fileExtentionInfo.GetValue("").ToString());
				string defaultIcon = applicationInfo.OpenSubKey("DefaultIcon").GetValue("").ToString();
				string[] defaultIconInfo = defaultIcon.Split(',');
				if (defaultIconInfo[1] == null) { defaultIconInfo[1] = "0"; }
				IntPtr[] hIco = new IntPtr[1];
				IntPtr[] hIcoL = new IntPtr[1];
				Shell32Library.ExtractIconEx(defaultIconInfo[0], Convert.ToInt16(defaultIconInfo[1]), hIcoL, hIco, 1);
				if (size == SystemIconSize.Large)
				{
					return Icon.FromHandle(hIcoL[0]);
				}
				else
				{
					return Icon.FromHandle(hIco[0]);
				}
			}
			catch (Exception ex)
			{
				Logger.GetGUILogger().Error("IconFromExtension:", ex);
				return Properties.Resources.Generic_Document;
			}
		}

		internal AttachmentInfo AttachmentInfo
		{
			get
			{
				return _ai;
			}
		}

		internal void SetAttachmentInfo(AttachmentInfo ai)
		{
			this._ai = ai;

			_firstColumn.Clear();
			_firstColumn.Add(Properties.Resources.AttachmentName);
			_firstColumn.Add(Properties.Resources.AttachmentDescription);
			_firstColumn.Add(Properties.Resources.AttachmentModDate);
			_firstColumn.Add(Properties.Resources.AttachmentSize);
			_firstColumn.Add(Properties.Resources.AttachmentCompressedSize);

			_secondColumn.Clear();
			_secondColumn.Add(ai.Name);
			_secondColumn.Add(ai.Description);
			// A year of 1970 is treated as no date, so the creation date is used instead. If that
			// is also 1970, no date value is added.
			if (ai.ModificationDate.Year != 1970)
			{
				_secondColumn.Add(ai.ModificationDate.ToString());
			}
			else
			{
				if (ai.CreationDate.Year != 1970)
				{
					_secondColumn.Add(ai.CreationDate.ToString());
				}
			}
			// Sizes of zero or less add no value row.
			if (ai.UncompressedSize > 0)
			{
				_secondColumn.Add(GetByteString(ai.UncompressedSize));
			}
			if (ai.CompressedSize > 0)
			{
				_secondColumn.Add(GetByteString(ai.CompressedSize));
			}

			// The suffix keeps the dot, so "report.pdf" gives ".pdf". A name without a dot gives
			// an empty suffix and so the fallback icon.
			string suffix = string.Empty;
			if (ai.Name.LastIndexOf('.') != -1)
			{
				suffix = ai.Name.Substring(ai.Name.LastIndexOf('.'));
			}

			Icon icon = IconFromExtension(suffix, SystemIconSize.Large);

			// The icon is copied into a bitmap and then disposed; only the bitmap is kept for
			// painting.
			_bmp = icon.ToBitmap();
			icon.Dispose();

			Graphics g = this.CreateGraphics();

			// Measure-only pass that sets Width, Height and MinimumSize so the text fits.
			this.DoText(false, true, g);
		}

		/// <summary>
		/// Below 2000 the raw byte count is shown, below 2 MiB whole kilobytes, and otherwise whole
		/// megabytes, each truncated by integer division. For example, 1999 gives "1,999 Bytes",
		/// 100000 gives "97 KB" and 10485760 gives "10 MB".
		/// </summary>
		private string GetByteString(int size)
		{
			if (size < 2000)
			{
				return string.Format("{0:0,0}", size) + " Bytes";
			}
			else if (size < 1024 * 1024 * 2)
			{
				size = size / 1024;
				return string.Format("{0:0,0}", size) + " KB";
			}
			size = size / (1024 * 1024);
			return string.Format("{0:0,0}", size) + " MB";
		}
	}
}
