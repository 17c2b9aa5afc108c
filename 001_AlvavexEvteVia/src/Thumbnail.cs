/*
 * Shows one page thumbnail: a ThumbnailButton that draws the bitmap above a label with the page
 * number. Mouse and drag events are forwarded to the owning ThumbnailList, which handles
 * selection, drag data, context menus and bitmap conversion. OnThumbnailClick and
 * OnThumbnailDragLeave are raised for other listeners. Bitmaps arrive through the constructor,
 * SetBitmap or SetThumbnailSize, and _needDisposeBitmap records whether the current bitmap belongs
 * to this control. Size changes go through CheckSize so the control fits the bitmap plus padding
 * and label.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using Alvavex.EvteVia.Controls;

namespace Alvavex.EvteVia
{
	/// <summary>
	/// Summary description for Thumbnail.
	/// </summary>
	public class Thumbnail : UserControl
	{
        public event ThumbnailEventHandler OnThumbnailClick;
        public event ThumbnailEventHandler OnThumbnailDragLeave;
		private ThumbnailList		m_ThumbnailList;
		/// <summary>
		/// Set by a left mouse down and cleared by the next mouse move, which starts a drag, or by
		/// the mouse up.
		/// </summary>
		private bool				clickInside = false;
		private PageCanvasData		_pageCanvasData = null;
		/// <summary>
		/// Keeps the list from being asked to convert the same page more than once. It is cleared
		/// when the request is refused or when SetThumbnailSize replaces the bitmap.
		/// </summary>
		private bool				_convertStarted			= false;
		/// <summary>
		/// True when the current bitmap belongs to this control and must be disposed before it is
		/// replaced.
		/// </summary>
		private bool				_needDisposeBitmap		= false;
        /// <summary>
        /// Page number and open flag last written to the label; UpdateInfoText compares against
        /// these to skip updates that change nothing.
        /// </summary>
        private int                 _infoPageNr = 0;
        private bool                _useOpenFlag = false;
        private ToolTip _toolTip;
        /// <summary>
        /// Adds the hidden-page text to the tooltip; set through LabelTextHidden and cleared
        /// through DisplayEnabled.
        /// </summary>
        private bool _useHidden = false;
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label info;
        private Alvavex.EvteVia.Controls.ThumbnailButton shadow;

        public Thumbnail( PageCanvasData pageCanvasData, ThumbnailList list, Bitmap p_Bmp, bool needDisposeBitmap, int openPage)
		{
			InitializeComponent();

			// remember ThumbnailList obj
			m_ThumbnailList = list;
			_needDisposeBitmap = needDisposeBitmap;
			
			shadow.ThumbBitmap = p_Bmp;
			shadow.PaintThumbnail = true;
			// The button's OnMouseDown2 and OnMouseUp2 events lead into the same handlers as its
			// normal mouse events.
			shadow.OnMouseDown2 += new System.Windows.Forms.MouseEventHandler(this.DoMouseDown);
			shadow.OnMouseUp2 += new System.Windows.Forms.MouseEventHandler(this.DoMouseUp);
            _pageCanvasData = pageCanvasData;

			// Size the control to the passed bitmap before the label text is set.
			CheckSize();

            UpdateInfoText(openPage);
		}

		internal bool CheckThumbnailConversionState()
		{
			// Conversion is requested only for a visible thumbnail and only once. If the list
			// refuses the request, the flag is reset so a later call tries again.
			if( this.Visible && !_convertStarted )
			{
				_convertStarted = true;
				if( !m_ThumbnailList.StartConversion( this.PageCanvasData.OriginPageNr, this.PageCanvasData.DocumentFileName ))
				{
					_convertStarted = false;
				}
			}

			return( true );	
		}
	
		/// <summary>
		/// Releases the button's resources and disposes this control. Afterwards _pageCanvasData is
		/// null, so IsSelected, FileName, PageNr and the other page-data properties must not be
		/// read.
		/// </summary>
		internal void ClearRessource()
		{
			shadow.ClearRessource();
			_pageCanvasData = null;
			base.Dispose();
		}

		internal bool IsSelected
		{
			get 
			{
                return _pageCanvasData.Selected;
			}
		}

		internal string FileName
		{
			get
			{
				return _pageCanvasData.Filename[0];
			}
		}

		internal string DocFileName
		{
			get
			{
				return _pageCanvasData.DocumentFileName;
			}
		}


        internal void UpdateInfoText(int openPage)
        {
            // Example: PageNr 3 with openPage 3 gives the text "3 *". With openPage 1 and PageNr 1
            // no star is shown, yet the open flag is still set, so the tooltip gets the open-page
            // text.
            bool newFlagOpen = (openPage == _pageCanvasData.PageNr);
            if (_infoPageNr != _pageCanvasData.PageNr || _useOpenFlag != newFlagOpen)
            {
                _infoPageNr = _pageCanvasData.PageNr;
                this.info.Text = _pageCanvasData.PageNr.ToString();
                if (openPage>1 && openPage == _pageCanvasData.PageNr)
                {
                    this.info.Text += " *";
                }
                _useOpenFlag = newFlagOpen;
                UpdateTooltip();
            }
        }

        private bool UpdateTooltip()
        {
            if ( _toolTip == null)
            {
                _toolTip = new ToolTip();
            }
            string tooltipText = String.Format(Properties.Resources.tooltipThumb, _pageCanvasData.PageNr);
            if( _useHidden)
            {
                tooltipText += Properties.Resources.tooltipThumbHidden;
            }
            if( _useOpenFlag)
            {
                tooltipText += Properties.Resources.tooltipThumbOpenPage;
            }
            _toolTip.SetToolTip(this.info, tooltipText);
            return true;
        }

		internal bool SetBitmap( Bitmap bmp, bool needDisposeBitmap )
		{
            // When called from another thread, Invoke runs this same method synchronously on the
            // UI thread and hands its result back.
            if (this.InvokeRequired)
            {
                SetBitmapDelegate d = new SetBitmapDelegate(this.SetBitmap);
                return (bool)this.Invoke(d, bmp, needDisposeBitmap);
            }
			// Only a bitmap owned by this control is disposed; the ownership flag then follows the
			// new bitmap.
			if(shadow.ThumbBitmap != null && _needDisposeBitmap )
			{
				shadow.ThumbBitmap.Dispose();
			}
			
			shadow.ThumbBitmap = bmp;
			_needDisposeBitmap = needDisposeBitmap;
			
			CheckSize();	
			this.Refresh();

			return true;
		}

		/// <summary>
		/// Takes the text from the last '.' onward (".pdf" for "report.pdf") and looks it up under
		/// HKEY_CLASSES_ROOT. The key's default value is read as the file type, and the method
		/// returns true only if that type has a shell\print key. A name without a dot returns
		/// false.
		/// </summary>
		private bool CheckIfBrewerCanPrintIt( string a_FileName )
		{
			string ext = "";
			for(int i=a_FileName.Length-1; i>=0; i-- )
			{
				if( a_FileName[i] == '.' )
				{
					ext = a_FileName.Substring( i , a_FileName.Length-i );
					break;
				}
			}

			if( ext == "" )
				return( false );

			Microsoft.Win32.RegistryKey rk;
			
			rk = Microsoft.Win32.Registry.ClassesRoot.OpenSubKey( ext );
			
			if( rk == null )
				return( false );
			
			string extType = rk.GetValue("").ToString();
			Microsoft.Win32.RegistryKey printKey;
			printKey = Microsoft.Win32.Registry.ClassesRoot.OpenSubKey( extType + "\\shell\\print" );
			
			if( printKey == null )
				return(false);

			return(true);

		}
		
		#region things for drag & dorp
		private void Thumbnail_DragOver( object sender, System.Windows.Forms.DragEventArgs e )
		{	
            this.m_ThumbnailList.DoDragOver(e);
        }

        private void Thumbnail_DragLeave(object sender, System.EventArgs e)
        {
            if ( this.OnThumbnailDragLeave != null)
            {
                this.OnThumbnailDragLeave(this, null);
            }
        }

		private void Thumbnail_DragDrop( object sender, System.Windows.Forms.DragEventArgs e )
		{
			m_ThumbnailList.DoDragDrop(e);
        }

        #endregion
        #region mouse stuff
        internal void DoMouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            this.shadow_MouseDown(sender, e);
        }

        internal void DoMouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            this.shadow_MouseUp(sender, e);
        }

		private void shadow_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if( e.Button == MouseButtons.Left )
			{
				clickInside = true;
			}
		}
		
		private void shadow_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{	
			// A left click, or a right click on an unselected thumbnail, selects this thumbnail
			// through the list with the current modifier keys and raises OnThumbnailClick. A right
			// click on a thumbnail that is already selected leaves the selection unchanged.
			if (e.Button == MouseButtons.Left ||
			   (e.Button == MouseButtons.Right && !IsSelected ))
			{
                m_ThumbnailList.SelectThumbnail(this, Control.ModifierKeys, true);
				if( OnThumbnailClick != null)
				{
					OnThumbnailClick(this, new ThumbnailEventArgs( _pageCanvasData.PageNr));
				}
			}

			if (e.Button == MouseButtons.Right)
			{
				m_ThumbnailList.ShowContextMenu(this);
			}
			clickInside = false;
		}
		
		private void shadow_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// With exactly Ctrl or Shift held, moves are ignored so that selection clicks do not
			// turn into drags.
			if( Control.ModifierKeys == Keys.Control ||
				Control.ModifierKeys == Keys.Shift )
				return;

			// The first move after a left press starts the drag: the thumbnail is selected if
			// needed and the list builds the drag data. Clearing the flag stops this from
			// repeating on later moves.
			if (clickInside)
			{
				if (!IsSelected)
				{
					m_ThumbnailList.SelectThumbnail(this, Control.ModifierKeys,true);
				}

				m_ThumbnailList.BuildDragString(this);
				clickInside = false;
			}
			
			m_ThumbnailList.ThumbnailList_MouseMove(this, e);
		}
        #endregion

        public void SetHovered(bool hovered)
        {
            shadow.SetHovered(hovered);
        }

        public bool Hovered
        {
            get 
            {
                return shadow.Hovered;
            }
            
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool UseDragDrop
		{
			get
			{
				return this.AllowDrop;
			}
			set
			{	
				// Handlers are attached or detached only when AllowDrop actually changes, so
				// setting the same value twice never registers them twice. Removing them with new
				// delegate instances works because delegates compare by target and method.
				if(value == true)
				{
					if( this.AllowDrop == false )
					{
						this.AllowDrop = true;
						this.DragOver +=new System.Windows.Forms.DragEventHandler(this.Thumbnail_DragOver);
						this.DragDrop+=new System.Windows.Forms.DragEventHandler(this.Thumbnail_DragDrop);
                        this.DragLeave += new EventHandler(Thumbnail_DragLeave);
					}
					return;
				}
				
				if( this.AllowDrop == true )
				{
					this.AllowDrop = false;
                    this.DragOver -= new System.Windows.Forms.DragEventHandler(this.Thumbnail_DragOver);
                    this.DragDrop -= new System.Windows.Forms.DragEventHandler(this.Thumbnail_DragDrop);
                    this.DragLeave -= new EventHandler(Thumbnail_DragLeave);
				}
				return;
			}
		}

		public Size SurfaceSize
		{
			get 
			{ 
				Size size = shadow.Size;
				size.Height = size.Height - ( shadow.Padding.Left + shadow.Padding.Right );
				size.Width = size.Width - ( shadow.Padding.Top + shadow.Padding.Bottom );
				return size; 
			}
		}
		
		public bool ConvertionStarted
		{
			set 
			{
				_convertStarted = value;
			}
			get 
			{
				return _convertStarted;
			}
		}

		internal int PageIdentifier
		{
			get
			{
				return _pageCanvasData.Identifier; 
			}
		}

		public int PageNr
		{
			get
			{
				return _pageCanvasData.PageNr; 
			}
		}

		public int Rotation
		{
			get
			{
				return shadow.Rotation; 
			}
			set
			{
				if( value != shadow.Rotation )
				{
					shadow.Rotation = value;
					CheckSize();
				}
			}
		}

		public bool Pressed
		{
			get
			{
				return shadow.Pressed; 
			}
			set 
			{
				shadow.Pressed = value;
			}
		}

		internal PageCanvasData PageCanvasData
		{
			get
			{
				return _pageCanvasData;
			}
		}

		internal bool LabelTextHidden
		{
			set
			{
                // Only true has an effect; the hidden image is removed again by setting
                // DisplayEnabled to true.
                if (value == true && info.Image != Properties.Resources.hidden)
                {
                    info.Image = Properties.Resources.hidden;
                    _useHidden = true;
                    UpdateTooltip();
                }
			}
		}

		internal bool DisplayEnabled
		{
			get
			{
				return shadow.DisplayEnabled;
			}
			set
			{
				shadow.DisplayEnabled = value;

                if (value == true && info.Image != null)
                {
                    info.Image = null;
                    _useHidden = false;
                    UpdateTooltip();
                }
			}
		}

		public Bitmap Image
		{
			get 
			{
				return shadow.ThumbBitmap;
			}
			set 
			{	
				shadow.ThumbBitmap = value;
				// Unlike CheckSize, this sets the size unconditionally and reads the bitmap's
				// size, so the value must not be null.
				this.Size = new Size(shadow.ThumbBitmap.Width + shadow.Padding.Left + shadow.Padding.Right,
					shadow.ThumbBitmap.Height + this.info.Height + shadow.Padding.Top + shadow.Padding.Bottom);
			}
		}

		public void CheckSize()
		{			
			// Example: a 150x189 bitmap with padding 5 on every side and a 17 pixel label gives
			// 160x216, the designer's default size. Without a bitmap, only padding and label
			// height remain.
			int w = 0;
			int h = 0;
			if( shadow.ThumbBitmap != null )
			{
				w += shadow.ThumbBitmap.Width;
				h += shadow.ThumbBitmap.Height;
			}
			w += shadow.Padding.Left + shadow.Padding.Right;
			h += shadow.Padding.Top + shadow.Padding.Bottom + info.Height;
			
			if( this.Width != w || this.Height != h )
			{
				this.Size = new Size( w, h );
				shadow.Invalidate();
			}
		}
		
		public void UpdateThumb()
		{
			if( !shadow.IsDisposed )
			{
				shadow.Invalidate();
			}
		}
		
		internal void SetThumbnailSize( Size s, Bitmap defaultBmp )
		{
			// Nothing to do if the current bitmap already has the requested size.
			if( shadow.ThumbBitmap != null &&
				shadow.ThumbBitmap.Width == s.Width &&
				shadow.ThumbBitmap.Height == s.Height )
				return;

			// An owned bitmap is scaled into a new bitmap of the requested size and the old one is
			// disposed. Otherwise the given default bitmap is shown.
			if( _needDisposeBitmap && shadow.ThumbBitmap != null )
			{
				Bitmap newBmp = new Bitmap( s.Width, s.Height );
				using( Graphics g = Graphics.FromImage( newBmp ))
				{
					g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.Low;
					g.DrawImage( shadow.ThumbBitmap,
								0, 0, 
								s.Width, s.Height );
				}
				shadow.ThumbBitmap.Dispose();
				shadow.ThumbBitmap = newBmp;
			}
			else
			{
				shadow.ThumbBitmap = defaultBmp;
			}

			CheckSize();	
			this.Refresh();
			// Clearing the flag lets CheckThumbnailConversionState request conversion again.
			_convertStarted = false;
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Vom Windows Form Designer generierter Code

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.info = new System.Windows.Forms.Label();
            this.shadow = new Alvavex.EvteVia.Controls.ThumbnailButton();
            this.SuspendLayout();
            // 
            // info
            // 
            this.info.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.info.Location = new System.Drawing.Point(0, 199);
            this.info.Margin = new System.Windows.Forms.Padding(4, 0, 3, 0);
            this.info.Name = "info";
            this.info.Size = new System.Drawing.Size(160, 17);
            this.info.TabIndex = 1;
            this.info.Text = "1";
            this.info.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // shadow
            // 
            this.shadow.DisplayEnabled = true;
            this.shadow.Dock = System.Windows.Forms.DockStyle.Fill;
            this.shadow.Id = "137763a9-2764-4cb6-ab40-0800c2facabe";
            this.shadow.Location = new System.Drawing.Point(0, 0);
            this.shadow.Margin = new System.Windows.Forms.Padding(0);
            this.shadow.Name = "shadow";
            this.shadow.Padding = new System.Windows.Forms.Padding(5);
            this.shadow.Size = new System.Drawing.Size(160, 199);
            this.shadow.TabIndex = 2;
            this.shadow.ThumbBitmap = null;
            this.shadow.MouseDown += new System.Windows.Forms.MouseEventHandler(this.shadow_MouseDown);
            this.shadow.MouseUp += new System.Windows.Forms.MouseEventHandler(this.shadow_MouseUp);
            this.shadow.MouseMove += new System.Windows.Forms.MouseEventHandler(this.shadow_MouseMove);
            this.shadow.MouseEnter += shadow_MouseEnter;
            info.MouseEnter += shadow_MouseEnter;
            // 
            // Thumbnail
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.shadow);
            this.Controls.Add(this.info);
            this.Margin = new System.Windows.Forms.Padding(1, 0, 0, 0);
            this.Name = "Thumbnail";
            this.Size = new System.Drawing.Size(160, 216);
            this.ResumeLayout(false);
        }
		#endregion

        private void shadow_MouseEnter(object sender, EventArgs e)
        {
            // Wired to both the button and the label, so the control takes focus when the mouse
            // enters either one.
            if (!this.Focused)
            {
                this.Focus();
            }
        }

        delegate bool SetBitmapDelegate(Bitmap bmp, bool needDisposeBitmap);

	}

}
