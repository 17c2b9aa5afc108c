/*
 * Holds one annotation's appearance, geometry, permissions and archive state, and persists it
 * either through binary serialization or through a custom XML format. Choosing a Type creates a
 * matching renderer, which supplies defaults, visibility handling and the page canvas through
 * which the element finds its document layer and the current user. Most setters pass through
 * CheckAuthorization, which lets a change through only while editing is enabled or the status is
 * Loading. After a change they call GotModified, which stamps the modifier and time and sets the
 * status to Modified once the element is attached to a page canvas and is neither loading nor new.
 * Copy, ReadFromXml and WriteXML rely on this gating, so the order of assignments in them matters.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using System.Runtime.Serialization;
using System.Collections.Generic;

using System.Drawing;
using System.Drawing.Drawing2D;

namespace Alvavex.EvteVia.Annotation
{
	/// <summary>
	/// This class holds the data for one specific annotation on one page.
	/// </summary>
	[Serializable]
	public class AnnotationElement : IAnnotationElement, ISerializable, IDisposable
	{
		#region Constructors

		/// <summary>
		/// Constructor
		/// </summary>
		public AnnotationElement()
		{
		}


		/// <summary>
		/// Constructor
		/// </summary>
		public AnnotationElement(AnnotationType type)
		{
			// Setting the Type property rather than the field creates the renderer, and because
			// the type starts as None, it also applies the renderer's defaults.
			this.Type = type;
		}


		/// <summary>
		/// Constructor to de-serialize the object from persistance
		/// </summary>
		public AnnotationElement(SerializationInfo info, StreamingContext ctxt)
		{
			// Type is restored first so the renderer exists and its defaults are applied before
			// the stored values below overwrite them. The fields are then assigned directly,
			// bypassing authorization and modification tracking. Each key must match one written
			// in GetObjectData.
			Type = (AnnotationType)info.GetValue("Type", typeof(AnnotationType));

			_authorisation = (string)info.GetValue("Auth", typeof(string));
			_backColor = (Color)info.GetValue("BCol", typeof(Color));
			_creationTime = (DateTime)info.GetValue("CTime", typeof(DateTime));
			_content = (string)info.GetValue("Content", typeof(string));
			_creator = (string)info.GetValue("Creator", typeof(string));
			_font = (Font)info.GetValue("Font", typeof(Font));
			_foreColor = (Color)info.GetValue("FCol", typeof(Color));
			_id = (string)info.GetValue("ID", typeof(string));
			index = (int)info.GetValue("Index", typeof(int));
			_lineColor = (Color)info.GetValue("LCol", typeof(Color));
			_linkType = ((AnnotationLinkType)info.GetValue("LinkType", typeof(AnnotationLinkType)));
			_lineThickness = (int)info.GetValue("Lthick", typeof(int));
			_beginningType = (LineEndingType)info.GetValue("Begintype", typeof(LineEndingType));
			_endingType = (LineEndingType)info.GetValue("Endtype", typeof(LineEndingType));
			_modificationTime = (DateTime)info.GetValue("MTime", typeof(DateTime));
			_modifier = (string)info.GetValue("Modifier", typeof(string));
			_rotation = (int)info.GetValue("Rot", typeof(int));
			_page = (int)info.GetValue("Page", typeof(int));
			// Path and PathsList come back exactly as stored, including null.
			path = (List<Point>)info.GetValue("Path", typeof(List<Point>));
			_pathsList = (List<List<Point>>)info.GetValue("PathsList", typeof(List<List<Point>>));
			_location = (Rectangle)info.GetValue("Location", typeof(Rectangle));
			_textAlign = (ContentAlignment)info.GetValue("TextAlign", typeof(ContentAlignment));
			_textOffset = (Point)info.GetValue("TextOffset", typeof(Point));
			_status = (Alvavex.EvteVia.Archive.ArchiveStatus)info.GetValue("Status", typeof(Alvavex.EvteVia.Archive.ArchiveStatus));
			_editEnabled = (bool)info.GetValue("EditEnabled", typeof(bool));
			_moveEnabled = (bool)info.GetValue("MoveEnabled", typeof(bool));
			_deleteEnabled = (bool)info.GetValue("DeleteEnabled", typeof(bool));
			_visible = (bool)info.GetValue("Visible", typeof(bool));
			_redactType = (AnnotationRedactType)info.GetValue("RedactApplied", typeof(AnnotationRedactType));
			_imageData = (byte[])info.GetValue("ImageData", typeof(byte[]));
			_dpi = (int)info.GetValue("DPI", typeof(int));
		}

		#endregion

		#region Properties

		/// <summary>
		/// Get or set the authorizer ID. Empty item (default) means there is no authorizer, so anyone can sign it.
		/// </summary>
		public string Authorisation
		{
			get { return _authorisation; }
			set { _authorisation = value; }
		}


		/// <summary>
		/// Annotation background color.
		/// </summary>
		public Color BackColor
		{
			get { return _backColor; }
			set
			{
				// When editing is disabled and the element is not loading, the assignment is
				// dropped silently with no exception; every setter that checks authorization
				// behaves the same way.
				if (this.CheckAuthorization())
				{
					_backColor = value;
					this.GotModified();
				}
			}
		}


		/// <summary>
		/// Annotation content.
		/// </summary>
		public string Content
		{
			get { return _content; }
			set
			{
				if (CheckAuthorization())
				{
					_content = value;
					this.GotModified();
				}
			}
		}


		/// <summary>
		/// List of freetext lines.
		/// </summary>
		internal List<FreetextLine> FreetextLineList
		{
			get { return _freetextLineList; }
			set { _freetextLineList = value; }
		}


		/// <summary>
		/// String containing all lines and formatting instructions in RTF (rich text format).
		/// </summary>
		internal string RtfContent
		{
			get { return _rtfContent; }
			set { _rtfContent = value; }
		}


		/// <summary>
		/// The logged in user that created this annotation.
		/// </summary>
		public string Creator
		{
			get { return _creator; }
			set
			{
				if (this.CheckAuthorization())
				{
					_creator = value;
					this.GotModified();
				}
			}
		}


		/// <summary>
		/// Time of creation (locale time).
		/// </summary>
		public DateTime CreationTime
		{
			get { return _creationTime; }
			set
			{
				if (CheckAuthorization())
				{
					_creationTime = value;
					GotModified();
				}
			}
		}


		/// <summary>
		/// Used Font.
		/// </summary>
		public Font Font
		{
			get { return _font; }
			set
			{
				if (this.CheckAuthorization())
				{
					// The previous font is disposed on replacement, so a Font that was passed in
					// earlier must not still be in use elsewhere; Copy assigns a clone, so two
					// elements never share one Font.
					if (_font != null)
						_font.Dispose();
					_font = value;
					this.GotModified();
				}
			}
		}


		/// <summary>
		/// Annotation text color.
		/// </summary>
		public Color ForeColor
		{
			get { return _foreColor; }
			set
			{
				if (this.CheckAuthorization())
				{
					_foreColor = value;
					this.GotModified();
				}
			}
		}


		/// <summary>
		/// Unquie ID of each annotation.
		/// </summary>
		public string ID
		{
			get { return _id; }
			set
			{
				if (this.CheckAuthorization())
				{
					_id = value;
					this.GotModified();
				}
			}
		}


		/// <summary>
		/// Annotation content as image.
		/// </summary>
		public byte[] ImageData
		{
			get { return _imageData; }
			set
			{
				// The first assignment, while no image is stored, goes through even when editing
				// is disabled; replacing an existing image needs authorization.
				if (_imageData == null || this.CheckAuthorization())
				{
					_imageData = value;
					this.GotModified();
				}
			}
		}


		/// <summary>
		/// Numerical index used for Z-order.
		/// </summary>
		public int Index
		{
			// Z-order changes need no authorization and do not mark the element modified.
			get { return index; }
			set { index = value; }
		}


		/// <summary>
		/// Annotation link type.
		/// </summary>
		public AnnotationLinkType LinkType
		{
			get { return _linkType; }
			set
			{
				if (this.CheckAuthorization())
				{
					_linkType = value;
					this.GotModified();
				}
			}
		}


		/// <summary>
		/// Line color of drawing tools.
		/// </summary>
		public Color LineColor
		{
			get { return _lineColor; }
			set
			{
				if (this.CheckAuthorization())
				{
					_lineColor = value;
					this.GotModified();
				}
			}
		}


		/// <summary>
		/// Line thickness of the drawing tools.
		/// </summary>
		public int LineThickness
		{
			get { return _lineThickness; }
			set
			{
				if (this.CheckAuthorization())
				{
					_lineThickness = value;
					this.GotModified();
				}
			}
		}


		/// <summary>
		/// Beginning type of the lines.
		/// </summary>
		public LineEndingType LineBeginningType
		{
			get { return _beginningType; }
			set
			{
				if (this.CheckAuthorization())
				{
					_beginningType = value;
					this.GotModified();
				}
			}
		}


		/// <summary>
		/// Ending type of the lines.
		/// </summary>
		public LineEndingType LineEndingType
		{
			get { return _endingType; }
			set
			{
				if (this.CheckAuthorization())
				{
					_endingType = value;
					this.GotModified();
				}
			}
		}


		/// <summary>
		/// Time when it was last modified (locale time).
		/// </summary>
		public DateTime ModificationTime
		{
			get { return _modificationTime; }
			set { _modificationTime = value; }
		}


		/// <summary>
		/// The logged in user that modified this annotation at last.
		/// </summary>
		public string Modifier
		{
			get { return _modifier; }
			set { _modifier = value; }
		}


		/// <summary>
		/// Path where annotation was drawn (used for Freehand annotations).
		/// </summary>
		public List<Point> Path
		{
			get { return path; }
			set
			{
				if (this.CheckAuthorization())
				{
					path = value;
					this.GotModified();
				}
			}
		}


		/// <summary>
		/// List of Paths. Can contain a list of coordinates for each path. This list is needed for signatures where every Path represents a sequence of lines.
		/// </summary>
		public List<List<Point>> PathsList
		{
			get { return _pathsList; }
			set
			{
				if (this.CheckAuthorization())
				{
					_pathsList = value;
					this.GotModified();
				}
			}
		}


		/// <summary>
		/// Get/ set rectangle around annotation.
		/// </summary>
		public Rectangle Location
		{
			get { return _location; }
			set
			{
				// Assigning an equal rectangle is ignored, so setting the same bounds again does
				// not mark the element modified.
				if (CheckAuthorization() && _location != value)
				{
					_location = value;
					GotModified();
				}
			}
		}


		/// <summary>
		/// Page number of annotation in document.
		/// </summary>
		public int Page
		{
			get { return _page; }
			set
			{
				// Page changes need no authorization. GotModified runs while the element is still
				// attached, so the change is stamped with the user of the old canvas. The page
				// canvas is cleared only afterwards. This setter needs a renderer, so Type must
				// already be set.
				if (_page != value)
				{
					_page = value;
					GotModified();
					if (_renderer.PageCanvas != null)
							_renderer.PageCanvas = null;
				}
			}
		}


		/// <summary>
		/// Rotation of text.
		/// </summary>
		public int Rotation
		{
			get { return _rotation; }
			set
			{
				if (this.CheckAuthorization())
				{
					_rotation = value;
					this.GotModified();
				}
			}
		}


		/// <summary>
		/// A tag field for clients.
		/// </summary>
		public object Tag
		{
			get { return _tag; }
			set { _tag = value; }
		}


		/// <summary>
		/// Alignment of text inside annotation.
		/// </summary>
		public ContentAlignment TextAlign
		{
			get { return _textAlign; }
			set
			{
				if (this.CheckAuthorization())
				{
					_textAlign = value;
					this.GotModified();
				}
			}
		}


		/// <summary>
		/// The DPI value of the page that is stored when an annotation was created.
		/// </summary>
		public int DPI
		{
			get { return _dpi; }
			set
			{
				if (CheckAuthorization())
				{
					_dpi = value;
					this.GotModified();
				}
			}
		}


		/// <summary>
		/// Text position inside annotation. Only used if AnnotationType is Text.
		/// </summary>
		public Point TextOffset
		{
			get { return _textOffset; }
			set
			{
				if (this.CheckAuthorization())
				{
					_textOffset = value;
					this.GotModified();
				}
			}
		}


		/// <summary>
		/// Get / set annotation state.
		/// </summary>
		public Alvavex.EvteVia.Archive.ArchiveStatus Status
		{
			get { return _status; }
			set { _status = value; }
		}


		/// <summary>
		/// Get/ set the AnnotationType.
		/// </summary>
		public AnnotationType Type
		{
			get { return type; }
			set
			{
				// Only a real change rebuilds the renderer; assigning the current type keeps the
				// existing renderer.
				if (value != type)
				{
					// Set renderer
					switch (value)
					{
						case AnnotationType.Freetext:
							_renderer = new AnnotationFreetextRenderer(this);
							break;

						case AnnotationType.Note:
							_renderer = new AnnotationNoteRenderer(this);
							break;

						case AnnotationType.Marker:
							_renderer = new AnnotationMarkerRenderer(this);
							break;

						case AnnotationType.DocIdent:
							_renderer = new AnnotationDocIdentRenderer(this);
							break;

						case AnnotationType.AdhocSign:
							_renderer = new AnnotationPadSignRenderer(this);
							break;

						case AnnotationType.Stamp:
							_renderer = new AnnotationStampRenderer(this);
							break;

						case AnnotationType.Line:
							_renderer = new AnnotationLineRenderer(this);
							break;

						case AnnotationType.Rectangle:
							_renderer = new AnnotationRectangleRenderer(this);
							break;

						case AnnotationType.Blackening:
							_renderer = new AnnotationBlackeningRenderer(this);
							break;

						case AnnotationType.Ellipse:
							_renderer = new AnnotationEllipseRenderer(this);
							break;

						case AnnotationType.Freehand:
							_renderer = new AnnotationFreehandRenderer(this);
							break;

						case AnnotationType.Hyperlink:
							_renderer = new AnnotationHyperlinkRenderer(this);
							break;

						// Types without a dedicated renderer use the base AnnotationRenderer,
						// including None when switching back from another type.
						default:
							_renderer = new AnnotationRenderer(this);
							break;
					}

					// Set the default values for new annotations
					if (type == AnnotationType.None)
					 _renderer.SetDefaults();

					// Set the type
					type = value;
				}
			}
		}


		/// <summary>
		/// Is the annotation currently selected? Internal usage only. Use AnnotationCollection's SelectAnnotations method instead.
		/// </summary>
		internal bool Selected
		{
			get { return _isSelected; }
			set { _isSelected = value; }
		}


		/// <summary>
		/// Is the annotation currently locked? Internal usage only. Use AnnotationCollection's LockAnnotations method instead.
		/// </summary>
		internal bool Locked
		{
			get { return _isLocked; }
			set { _isLocked = value; }
		}


		/// <summary>
		/// The layer is resolved lazily. When no layer is cached and the renderer has a page
		/// canvas, every layer of the canvas's document is scanned, and the last layer that
		/// contains this element is cached.
		/// </summary>
		public AnnotationLayer Layer
		{
			get
			{
				if (this._layer == null && this._renderer.PageCanvas != null)
				{
					for (int i = 0; i < this._renderer.PageCanvas.Document.Layers.Count; i++)
					{
						if (this._renderer.PageCanvas.Document.Layers[i].Annotations.Contains(this))
						{
							this._layer = this._renderer.PageCanvas.Document.Layers[i];
						}
					}
				}

				return _layer;
			}
			set
			{
				// When moving between layers, the cached layer is cleared before RemoveAnnotation
				// runs, so a call back into this setter during removal finds no current layer and
				// does not repeat the removal. The new layer then receives the element. When no
				// layer was cached, only the reference is stored and no layer's list is changed.
				if (this._layer != null && !object.ReferenceEquals(this._layer, value))
				{
					AnnotationLayer layer = this._layer;
					this._layer = null;
					layer.RemoveAnnotation(this);
					if (value != null)
						value.AddAnnotation(this);
				}

				this._layer = value;
			}
		}


		internal bool GotModified()
		{
			// Nothing is recorded while the status is Loading or New, or when the renderer has no
			// page canvas, which is also where the user name comes from. The method returns true
			// in every case.
			if (this.Status != Alvavex.EvteVia.Archive.ArchiveStatus.Loading && this.Status != Alvavex.EvteVia.Archive.ArchiveStatus.New && this._renderer != null && this._renderer.PageCanvas != null)
			{
				this._modifier = this._renderer.PageCanvas.Viewer.User.User;
				this._modificationTime = DateTime.Now;
				this.Status = Alvavex.EvteVia.Archive.ArchiveStatus.Modified;
			}

			return true;
		}


		internal bool CheckAuthorization()
		{
			// Loading always passes, which lets values be restored into elements whose editing is
			// disabled.
			if (_editEnabled || this.Status == Alvavex.EvteVia.Archive.ArchiveStatus.Loading)
				return true;
			return false;
		}


		internal AnnotationRenderer Renderer
		{
			get { return _renderer; }
		}


		internal AnnotationHit AnnoHit
		{
			get { return _annoHit; }
			set { _annoHit = value; }
		}


		public bool Visible
		{
			get
			{
				return this._visible;
			}
			set
			{
				// Visibility goes through the renderer with its invalidation. Only without a
				// renderer are the fields written here, and that path does not mark the element
				// modified.
				if (value == true)
					Show(true);
				else
					Hide(true);
			}
		}

		public AnnotationRedactType RedactType
		{
			get { return _redactType; }
			set
			{
				// There is no authorization check, so a redaction can be recorded even on an
				// element whose editing is disabled.
				_redactType = value;
				GotModified();
			}
		}


		public void Show(bool invalidate)
		{
			if (this._renderer != null)
			{
				this._renderer.Show(invalidate);
			}
			else
			{
				_visible = true;
			}
		}


		public void Hide(bool invalidate)
		{
			if (this._renderer != null)
			{
				this._renderer.Hide(invalidate);
			}
			else
			{
				_visible = false;
			}

		}

		/// <summary>
		/// Writes the flag without going through the renderer, so nothing is repainted, but it
		/// still records the change through GotModified.
		/// </summary>
		internal bool SetVisible
		{
			set
			{
				_visible = value;
				GotModified();
			}
		}


		/// <summary>
		/// Is editing of Annotation allowed?
		/// </summary>
		public bool EditEnabled
		{
			get { return _editEnabled; }
			set
			{
				// This setter is not gated by CheckAuthorization, so editing can be enabled again
				// on an element where it was disabled. Setting it to false makes the gated setters
				// ignore later assignments.
				_editEnabled = value;
				GotModified();
			}
		}


		/// <summary>
		/// Is moving of Annotation allowed?
		/// </summary>
		public bool MoveEnabled
		{
			get { return _moveEnabled; }
			set
			{
				_moveEnabled = value;
				GotModified();
			}
		}


		/// <summary>
		/// Is deleting of Annotation allowed?
		/// </summary>
		public bool DeleteEnabled
		{
			get { return _deleteEnabled; }
			set
			{
				_deleteEnabled = value;
				GotModified();
			}
		}

		#endregion

		#region Methods

		/// <summary>
		/// Creates a copy of this instance.
		/// </summary>
		public virtual AnnotationElement Copy()
		{
			// The copy gets its own renderer from Type first. Values are then copied through the
			// public setters, which pass authorization because a new element starts with editing
			// enabled. EditEnabled is copied near the end, so a source with editing disabled
			// cannot block the setters before it.
			AnnotationElement anno = new AnnotationElement();
			anno.Type = this.Type;
			// Creation and modification times are set to now rather than copied from the source.
			anno.CreationTime = DateTime.Now;
			anno.Content = this.Content;
			anno.Authorisation = this.Authorisation;
			anno.BackColor = this.BackColor;
			if (this.Font != null)
				anno.Font = (Font)this.Font.Clone();
			anno.ForeColor = this.ForeColor;
			anno.Index = this.Index;
			anno.LineColor = this.LineColor;
			anno.LineThickness = this.LineThickness;
			anno.LineBeginningType = this.LineBeginningType;
			anno.LineEndingType = this.LineEndingType;
			anno.ModificationTime = DateTime.Now;
			anno.Modifier = this.Modifier;
			anno.Page = this.Page;
			// Points are copied one by one, so later edits to either list do not affect the other;
			// a null path stays null.
			if (this.Path != null)
			{
				anno.Path = new List<Point>();
				for (int i = 0; i < this.Path.Count; i++)
				{
					anno.Path.Add(new Point(this.Path[i].X, this.Path[i].Y));
				}
			}
			else
				anno.Path = null;

			// Each inner list is copied into the new element's own PathsList, which starts empty.
			// Point is a struct, so the copied points share no state with the source.
			if (this._pathsList != null)
			{
				for (int i = 0; i < this._pathsList.Count; i++)
				{
					anno._pathsList.Add(new List<Point>(this._pathsList[i]));
				}
			}
			else
				anno._pathsList = null;

			// Location is written to the field directly, skipping the setter's authorization and
			// equality checks.
			anno._location = this.Location;
			anno.Rotation = this.Rotation;
			// The ID is copied unchanged, so the copy and the source carry the same ID until a
			// caller changes it.
			anno.ID = this.ID;
			// Marking the copy New keeps GotModified from flagging it Modified during the
			// remaining assignments.
			anno.Status = Alvavex.EvteVia.Archive.ArchiveStatus.New;
			anno.Tag = this.Tag;
			anno.TextAlign = this.TextAlign;
			anno.TextOffset = this.TextOffset;
			anno.RedactType = this.RedactType;
			anno.ImageData = this.ImageData;
			anno.DPI = this.DPI;
			anno.Creator = this.Creator;
			anno.LinkType = this.LinkType;
			anno.MoveEnabled = this.MoveEnabled;
			anno.DeleteEnabled = this.DeleteEnabled;
			anno.EditEnabled = this.EditEnabled;
			// The copy is attached to the same page canvas as the source; no layer is assigned to
			// it here.
			anno.Renderer.PageCanvas = this.Renderer.PageCanvas;

			// SetVisible copies the flag without asking the renderer to repaint.
			anno.SetVisible = this.Visible;
			return anno;
		}


		/// <summary>
		/// Writes the annotation data into the serialization info.
		/// </summary>
		public void GetObjectData(SerializationInfo info, StreamingContext ctxt)
		{
			// Each key must match one read by the deserialization constructor. The order of
			// entries does not matter, because values are looked up by name. The font is stored as
			// a Font object.
			info.AddValue("Auth", _authorisation);
			info.AddValue("BCol", _backColor);
			info.AddValue("CTime", _creationTime);
			info.AddValue("Content", _content);
			info.AddValue("Creator", _creator);
			info.AddValue("Font", _font);
			info.AddValue("FCol", _foreColor);
			info.AddValue("ID", _id);
			info.AddValue("Index", index);
			info.AddValue("LCol", _lineColor);
			info.AddValue("Lthick", _lineThickness);
			info.AddValue("Endtype", _endingType);
			info.AddValue("LinkType", this.LinkType);
			info.AddValue("Begintype", _beginningType);
			info.AddValue("MTime", _modificationTime);
			info.AddValue("Modifier", _modifier);
			info.AddValue("Rot", _rotation);
			info.AddValue("Page", _page);
			info.AddValue("Path", path);
			info.AddValue("PathsList", _pathsList);
			info.AddValue("Location", _location);
			info.AddValue("TextAlign", _textAlign);
			info.AddValue("TextOffset", _textOffset);
			info.AddValue("Status", _status);
			info.AddValue("Type", type);
			info.AddValue("EditEnabled", _editEnabled);
			info.AddValue("MoveEnabled", _moveEnabled);
			info.AddValue("DeleteEnabled", _deleteEnabled);
			info.AddValue("Visible", _visible);
			info.AddValue("RedactApplied", _redactType);
			info.AddValue("ImageData", _imageData);
			info.AddValue("DPI", _dpi);
		}


		/// <summary>
		/// Reads the values from an xml reader.
		/// </summary>
		internal virtual bool ReadFromXml(XmlTextReader xmlreader)
		{
			// Attributes are read only when the reader is on an element node. Each attribute is
			// matched by name and unknown names are ignored. Fields are set directly, bypassing
			// authorization and tracking. A malformed number makes Convert throw.
			if (xmlreader.NodeType == XmlNodeType.Element)
			{
				int attribCount = xmlreader.AttributeCount;
				string fontname = "";
				float fontsize = 0;
				int fontstyle = 0;
				for (int i = 0; i < attribCount; i++)
				{
					xmlreader.MoveToAttribute(i);
					switch (xmlreader.Name)
					{
						case "page_nr":
							_page = Convert.ToInt32(xmlreader.Value);
							break;

						case "font_name":
							fontname = xmlreader.Value;
							break;

						case "font_size":
							fontsize = Convert.ToSingle(xmlreader.Value);
							break;

						case "font_style":
							fontstyle = Convert.ToInt32(xmlreader.Value);
							break;

						case "forecolor":
							// Colors are stored as signed ARGB integers; for example, -16777216 is
							// opaque black (alpha 255, with red, green and blue all 0).
							_foreColor = Color.FromArgb(Convert.ToInt32(xmlreader.Value));
							break;

						case "linecolor":
							_lineColor = Color.FromArgb(Convert.ToInt32(xmlreader.Value));
							break;

						case "backcolor":
							_backColor = Color.FromArgb(Convert.ToInt32(xmlreader.Value));
							break;

						case "id":
							_id = xmlreader.Value;
							break;

						case "content":
							_content = xmlreader.Value;
							break;

						case "creation_date":
							// The invariant culture matches the format WriteXML uses, so the date
							// parses the same way on any machine culture.
							_creationTime = Convert.ToDateTime(xmlreader.Value, System.Globalization.DateTimeFormatInfo.InvariantInfo);
							break;

						case "line_thickness":
							_lineThickness = Convert.ToInt32(xmlreader.Value);
							break;

						case "linebeginningtype":
							_beginningType = (LineEndingType)Convert.ToInt32(xmlreader.Value);
							break;

						case "lineendingtype":
							_endingType = (LineEndingType)Convert.ToInt32(xmlreader.Value);
							break;

						case "visible":
							// Any nonzero value counts as true, which matches the 1 or 0 written
							// by WriteXML.
							_visible = Convert.ToInt32(xmlreader.Value) == 0 ? false : true;
							break;

						case "locked":
							_isLocked = Convert.ToInt32(xmlreader.Value) == 0 ? false : true;
							break;

						case "edit_enabled":
							_editEnabled = Convert.ToInt32(xmlreader.Value) == 0 ? false : true;
							break;

						case "delete_enabled":
							_deleteEnabled = Convert.ToInt32(xmlreader.Value) == 0 ? false : true;
							break;

						case "move_enabled":
							_moveEnabled = Convert.ToInt32(xmlreader.Value) == 0 ? false : true;
							break;

						case "redaction_type":
							_redactType = (AnnotationRedactType)Convert.ToInt32(xmlreader.Value);
							break;

						case "imagedate":
							_imageData = Convert.FromBase64String(xmlreader.Value);
							break;
					}
				}
				// The font is rebuilt only when both a name and a nonzero size were found. A
				// missing style stays 0, which is FontStyle.Regular. For example, size 10.5 with
				// style 1 gives a bold font of 10.5 points.
				if (fontname != "" && fontsize != 0)
				{
					if (_font != null)
						_font.Dispose();
					_font = new Font(fontname, (float)fontsize, (FontStyle)fontstyle);
				}
			}
			// The rest of the subtree is read node by node. isContent marks text inside a content
			// element, and freehandContent marks points inside a pathslist.
			bool isContent = false;
			bool freehandContent = false;
			while (xmlreader.Read())
			{
				if (xmlreader.NodeType == XmlNodeType.Element)
				{
					if (xmlreader.Name == "path")
					{
						// Inside a pathslist, each path element inserts a new empty list at index
						// 0, and the points that follow are added to that list. A path outside a
						// pathslist adds nothing, so its points go to Path.
						if (freehandContent)
							this.PathsList.Insert(0, new List<Point>());
					}
					else if (xmlreader.Name == "pathslist")
					{
						freehandContent = true;
					}
					else if (xmlreader.Name == "point")
					{
						Point pt = new Point();
						for (int i = xmlreader.AttributeCount, j = 0; j < i; j++)
						{
							xmlreader.MoveToAttribute(j);
							if (xmlreader.Name == "x")
								pt.X = Convert.ToInt32(xmlreader.Value);
							else if (xmlreader.Name == "y")
								pt.Y = Convert.ToInt32(xmlreader.Value);
						}

						if (freehandContent)
						{
							// A point inside a pathslist that comes before any path element is
							// dropped.
							if (this.PathsList.Count > 0)
								this.PathsList[0].Add(pt);
						}
						else
							Path.Add(pt);
					}
					else if (xmlreader.Name == "location")
					{
						// The location is reset first, so any attribute missing from the element
						// stays 0.
						_location = new Rectangle();
						for (int i = xmlreader.AttributeCount, j = 0; j < i; j++)
						{
							xmlreader.MoveToAttribute(j);
							if (xmlreader.Name == "x")
								_location.X = Convert.ToInt32(xmlreader.Value);
							else if (xmlreader.Name == "y")
								_location.Y = Convert.ToInt32(xmlreader.Value);
							else if (xmlreader.Name == "width")
								_location.Width = Convert.ToInt32(xmlreader.Value);
							else if (xmlreader.Name == "height")
								_location.Height = Convert.ToInt32(xmlreader.Value);
						}
					}
					else if (xmlreader.Name == "content")
						isContent = true;
					else
						return false;
				}
				else if (xmlreader.NodeType == XmlNodeType.EndElement)
				{
					// Reading succeeds only at the end tag of one of these element names. Any
					// other unexpected start or end tag returns false, and so does reaching the
					// end of input.
					if (xmlreader.Name == "annotation_note" ||
						xmlreader.Name == "annotation_marker" ||
						xmlreader.Name == "annotation_line" ||
						xmlreader.Name == "annotation_rectangle" ||
						xmlreader.Name == "annotation_ellipse" ||
						xmlreader.Name == "annotation_blackening" ||
						xmlreader.Name == "annotation_freehand" ||
						xmlreader.Name == "annotation_stamp")
					{
						return true;
					}
					else if (xmlreader.Name == "path")
					{
					}
					else if (xmlreader.Name == "pathslist")
					{
						freehandContent = false;
					}
					else if (xmlreader.Name == "point")
					{
					}
					else if (xmlreader.Name == "content")
						isContent = false;
					else
						return false;
				}
				else if (xmlreader.NodeType == XmlNodeType.Text)
				{
					// Text inside a content element goes through the Content setter. It is kept
					// only while editing is enabled or the status is Loading, and it replaces any
					// content attribute read above.
					if (isContent)
						this.Content = xmlreader.Value;
				}
			}
			return false;
		}


		/// <summary>
		/// Writes the xml contents into an xmlwriter.
		/// </summary>
		internal virtual void WriteXML(XmlTextWriter xmlwriter, int page)
		{
			// Only these eight types are written; for any other type the method returns before
			// writing anything.
			switch (Type)
			{
				case AnnotationType.Note:
					xmlwriter.WriteStartElement("annotation_note");
					break;

				case AnnotationType.Marker:
					xmlwriter.WriteStartElement("annotation_marker");
					break;

				case AnnotationType.Line:
					xmlwriter.WriteStartElement("annotation_line");
					break;

				case AnnotationType.Freehand:
					xmlwriter.WriteStartElement("annotation_freehand");
					break;

				case AnnotationType.Stamp:
					xmlwriter.WriteStartElement("annotation_stamp");
					break;

				case AnnotationType.Rectangle:
					xmlwriter.WriteStartElement("annotation_rectangle");
					break;

				case AnnotationType.Ellipse:
					xmlwriter.WriteStartElement("annotation_ellipse");
					break;

				case AnnotationType.Blackening:
					xmlwriter.WriteStartElement("annotation_blackening");
					break;

				default:
					return;
			}
			// A positive page argument overrides the stored page; zero or a negative value writes
			// this element's own Page.
			if (page > 0)
				xmlwriter.WriteAttributeString("page_nr", Convert.ToString(page));
			else
				xmlwriter.WriteAttributeString("page_nr", Convert.ToString(this.Page));
			
			// The ID is written under both name and id; ReadFromXml reads back only id.
			if (!string.IsNullOrEmpty(this.ID))
				xmlwriter.WriteAttributeString("name", this.ID);
			if (this.Font != null)
			{
				xmlwriter.WriteAttributeString("font_name", this.Font.Name);
				// The size is written in its default float format. For example, a size of 10.5 is
				// written as "10.5", and ReadFromXml parses font_size as a float.
				xmlwriter.WriteAttributeString("font_size", Convert.ToString(this.Font.Size));
				xmlwriter.WriteAttributeString("font_style", Convert.ToString((int)this.Font.Style));
			}

			// Colors are written as signed ARGB integers, the form ReadFromXml parses back.
			xmlwriter.WriteAttributeString("linecolor", this.LineColor.ToArgb().ToString());
			xmlwriter.WriteAttributeString("forecolor", this.ForeColor.ToArgb().ToString());
			xmlwriter.WriteAttributeString("backcolor", this.BackColor.ToArgb().ToString());
			xmlwriter.WriteAttributeString("line_thickness", Convert.ToString(this.LineThickness));
			xmlwriter.WriteAttributeString("linebeginningtype", Convert.ToString((int)this.LineBeginningType));
			xmlwriter.WriteAttributeString("lineendingtype", Convert.ToString((int)this.LineEndingType));
			xmlwriter.WriteAttributeString("visible", Convert.ToString(this.Visible ? 1 : 0));
			xmlwriter.WriteAttributeString("locked", Convert.ToString(this.Locked ? 1 : 0));
			xmlwriter.WriteAttributeString("edit_enabled", Convert.ToString(this.EditEnabled ? 1 : 0));
			xmlwriter.WriteAttributeString("delete_enabled", Convert.ToString(this.DeleteEnabled ? 1 : 0));
			xmlwriter.WriteAttributeString("move_enabled", Convert.ToString(this.MoveEnabled ? 1 : 0));
			xmlwriter.WriteAttributeString("redaction_type", Convert.ToString((int)this.RedactType));

			if (!string.IsNullOrEmpty(this.ID))
				xmlwriter.WriteAttributeString("id", this.ID);
			// Empty content is omitted, so on reading the field keeps its default.
			if (!string.IsNullOrEmpty(this.Content))
				xmlwriter.WriteAttributeString("content", this.Content);
			xmlwriter.WriteAttributeString("creation_date", this.CreationTime.ToString(System.Globalization.DateTimeFormatInfo.InvariantInfo));
			if (this.ImageData != null)
				xmlwriter.WriteAttributeString("imagedate", Convert.ToBase64String(this.ImageData));

			// The path element is always written, even when it is empty, before location and
			// pathslist.
			xmlwriter.WriteStartElement("path");
			foreach (Point pt in this.Path)
			{
				xmlwriter.WriteStartElement("point");
				xmlwriter.WriteAttributeString("x", Convert.ToString(pt.X));
				xmlwriter.WriteAttributeString("y", Convert.ToString(pt.Y));
				xmlwriter.WriteEndElement();
			}
			xmlwriter.WriteEndElement();

			// Rectangle.IsEmpty is true only when x, y, width and height are all 0, so such a
			// location is omitted and reads back as the same all-zero rectangle.
			if (!this._location.IsEmpty)
			{
				xmlwriter.WriteStartElement("location");
				xmlwriter.WriteAttributeString("x", Convert.ToString(this._location.X));
				xmlwriter.WriteAttributeString("y", Convert.ToString(this._location.Y));
				xmlwriter.WriteAttributeString("width", Convert.ToString(this._location.Width));
				xmlwriter.WriteAttributeString("height", Convert.ToString(this._location.Height));
				xmlwriter.WriteEndElement();
			}

			// Each inner list becomes its own path element inside pathslist.
			if (PathsList.Count > 0)
			{
				xmlwriter.WriteStartElement("pathslist");
				foreach (List<Point> list in this.PathsList)
				{
					xmlwriter.WriteStartElement("path");
					foreach (Point pt in list)
					{
						xmlwriter.WriteStartElement("point");
						xmlwriter.WriteAttributeString("x", Convert.ToString(pt.X));
						xmlwriter.WriteAttributeString("y", Convert.ToString(pt.Y));
						xmlwriter.WriteEndElement();
					}
					xmlwriter.WriteEndElement();
				}
				xmlwriter.WriteEndElement();
			}

			// Closes the annotation element opened by the switch above.
			xmlwriter.WriteEndElement();
		}

		#endregion

		#region Fields

		bool _isSelected;
		bool _isLocked;
		int index;
		/// <summary>
		/// Starting at None makes the first Type assignment create the renderer and apply its
		/// defaults.
		/// </summary>
		AnnotationType type = AnnotationType.None;
		private AnnotationLinkType _linkType;
		string _authorisation = "";
		Color _backColor = Color.Transparent;
		string _content = "";
		string _creator = "";
		DateTime _creationTime = System.DateTime.Now;
		Font _font;
		Color _foreColor = Color.Transparent;
		List<Point> path = new List<Point>();
		List<List<Point>> _pathsList = new List<List<Point>>();
		string _id = "";
		private int _lineThickness;
		private LineEndingType _beginningType;
		private LineEndingType _endingType;
		Color _lineColor = Color.Black;
		DateTime _modificationTime = System.DateTime.Now;
		string _modifier = "";
		Rectangle _location = new Rectangle();

		List<FreetextLine> _freetextLineList = new List<FreetextLine>();

		private object _tag;

		private int _page;

		private int _rotation;

		byte[] _imageData;
		/// <summary>
		/// Because the status starts as Unmodified rather than New, a freshly built element records
		/// edits once it has a page canvas, unless a caller sets New or Loading.
		/// </summary>
		Alvavex.EvteVia.Archive.ArchiveStatus _status = Alvavex.EvteVia.Archive.ArchiveStatus.Unmodified;

		Point _textOffset = new Point(0, 0);
		ContentAlignment _textAlign = ContentAlignment.TopLeft;
		string _rtfContent = "";
		bool _visible = true;

		/// <summary>
		/// It basically provides interaction capability to the created object(rendered), because its responsible for
		/// painting/rendering an annotation.
		/// </summary>
		private AnnotationRenderer _renderer;

		/// <summary>
		/// Annotation layer.
		/// </summary>
		private AnnotationLayer _layer;
		/// <summary>
		/// DPI when annotation was created
		/// </summary>
		private int _dpi;

		AnnotationHit _annoHit;

		/// <summary>
		/// Editing, moving and deleting all start enabled, which lets Copy and fresh elements pass
		/// CheckAuthorization.
		/// </summary>
		bool _editEnabled = true;
		bool _moveEnabled = true;
		bool _deleteEnabled = true;

		private AnnotationRedactType _redactType = AnnotationRedactType.NotApplied;

		#endregion
		
		/// <summary>
		/// Releases the font this element owns and its renderer. Because Copy clones the font,
		/// disposing one element leaves the fonts of its copies usable.
		/// </summary>
		public void Dispose()
		{
			if (this._font != null)
				this._font.Dispose();
			if (this._renderer != null)
				this._renderer.Dispose();
		}
		
	}
}
