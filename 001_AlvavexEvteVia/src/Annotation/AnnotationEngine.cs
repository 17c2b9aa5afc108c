/*
 * Holds the drawing settings that new annotations receive (line thicknesses, line and fill
 * colours, note font, link and stamp values), converts annotation layers to and from XML, and
 * turns page-canvas mouse events into new annotations. OnMouseDown builds m_NewAnno from the
 * current AnnoTypeId and these settings, OnMouseMove extends its path and draws feedback, and
 * OnMouseUp discards it, adds it to the canvas's active layer, or opens a text editor on it. Note
 * text is edited in a TextBox, and freetext in an AlphaRichTextBox, placed on the canvas surface.
 * The freetext key and text handlers keep the element's per-line width and height lists in step
 * with the box, and the LostFocus handlers write the text back and dispose the editor. m_NewAnno,
 * noteEditorElement, the two editor fields and the mousedown flag are state shared by all of these
 * handlers.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Xml;
using System.IO;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Alvavex.EvteVia;
using Alvavex.EvteVia.Controls;
using Alvavex.EvteVia.Archive;

namespace Alvavex.EvteVia.Annotation
{
	/// <summary>
	/// Provides all functions needed to create/edit annotations
	/// 
	/// @ingroup anno_cat
	/// </summary>
	//--------------------------------------------------------------------
	// P U B L I C
	//--------------------------------------------------------------------
	public class AnnotationEngine
	{
		//-------------------------------------------------------------------
		// C T O R / D T O R
		//-------------------------------------------------------------------

				#region CTOR
		public AnnotationEngine( Viewer p_viewer )
		{
			// The viewer supplies the mode, zoom factor, annotation events and selection used
			// throughout. Every other field starts at its declared default, and PageCanvas must be
			// assigned before any mouse handler runs, because those handlers dereference
			// m_PageCanvas without a null check.
			this.m_Viewer = p_viewer;
		}
		#endregion
		//-------------------------------------------------------------------
		// E V E N T S
		//-------------------------------------------------------------------
		//-------------------------------------------------------------------
		// P R O P E R T I E S
		//-------------------------------------------------------------------
		#region CurrentStamp property
		internal StampData CurrentStamp
		{
			get
			{
				return this.currentStamp;
			}

			set
			{
				// Stamp annotations created in OnMouseDown get this object as their renderer's
				// StampData, and its Name becomes part of their ID. GetCursor also reads it to
				// show the stamp cursor.
				currentStamp = value;
			}
		}
		#endregion

		#region AnnotationType property
		/// <summary>
		/// Sets the annotation type for New Annotations.
		/// </summary>
		public AnnotationType AnnoTypeId
		{
			get
			{
				return this.m_AnnoTypeId;
			}

			set
			{
				// The viewer mode is reset to None only when a real type is chosen while the
				// viewer is in some mode and the engine had no type before. Switching from one
				// annotation type to another leaves the viewer mode unchanged.
				if( this.m_Viewer.ViewerMode != ViewerMode.None && value != AnnotationType.None )
				{
					if( this.m_AnnoTypeId == AnnotationType.None )
					{
						this.m_Viewer.ViewerMode = ViewerMode.None;
					}
				}
				this.m_AnnoTypeId = value;
				// Only the reference is dropped. An element already added to a layer, such as a
				// freehand drawing, stays there, and the next mouse down starts a fresh element of
				// the new type.
				if(this.m_NewAnno != null)
				{
					this.m_NewAnno = null;
				}
			}
		}
		#endregion

		#region PageCanvas property
		/// <summary>
		/// Access to the PageCanvas class.
		/// </summary>
		public PageCanvas PageCanvas
		{
			get
			{
				return this.m_PageCanvas;
			}

			set
			{
				// OnMouseDown takes the page number, surface and active layer from this canvas. It
				// also compares this canvas with the canvas of a pending annotation, so that an
				// annotation started on another page is dropped.
				this.m_PageCanvas = value;
			}
		}
		#endregion

		#region Properties for all annotation types
		/// <summary>
		/// Sets or gets the annotation line thickness.
		/// </summary>
		public int LineThickness
		{
			get
			{
				return this.m_LineThickness;
			}

			set
			{
				// Line annotations get this thickness. OnMouseDown also uses half of this value to
				// shift the first point of both Line and Freehand annotations upward.
				this.m_LineThickness = value;
			}
		}
		/// <summary>
		/// Sets or gets the link thickness.
		/// 
		/// @ingroup anno_cat
		/// </summary>
		public int LineThicknessLink
		{
			get
			{
				return this.m_LineThicknessLink;
			}

			set
			{
				// Hyperlink annotations copy this thickness when they are created in OnMouseDown.
				this.m_LineThicknessLink = value;
			}
		}
		/// <summary>
		/// Sets or gets the link type.
		/// 
		/// @ingroup anno_cat
		/// </summary>
		public AnnotationLinkType LinkType
		{
			get
			{
				return this._linkType;
			}

			set
			{
				// Hyperlink annotations copy this type. Only the URI type also copies LinkTarget
				// into the annotation's Content.
				this._linkType = value;
			}
		}
		/// <summary>
		/// Sets or gets the ellipse thickness.
		/// 
		/// @ingroup anno_cat
		/// </summary>
		public int LineThicknessEllipse
		{
			get
			{
				return this.m_LineThicknessEllipse;
			}

			set
			{
				// Ellipse annotations copy this thickness when they are created.
				this.m_LineThicknessEllipse = value;
			}
		}
		/// <summary>
		/// Sets or gets the rectangle thickness.
		/// 
		/// @ingroup anno_cat
		/// </summary>
		public int LineThicknessRectangle
		{
			get
			{
				return this.m_LineThicknessRectangle;
			}

			set
			{
				// Rectangle annotations copy this thickness. Blackenings do not use it, because
				// they always get thickness 0.
				this.m_LineThicknessRectangle = value;
			}
		}
		/// <summary>
		/// Sets or gets the freehand thickness.
		/// 
		/// @ingroup anno_cat
		/// </summary>
		public int LineThicknessFreehand
		{
			get
			{
				return this.m_LineThicknessFreehand;
			}

			set
			{
				// Freehand annotations copy this thickness as their LineThickness.
				this.m_LineThicknessFreehand = value;
			}
		}
		/// <summary>
		/// Sets or gets the line beginning type.
		/// 
		/// @ingroup anno_cat
		/// </summary>
		public LineEndingType LineBeginningType
		{
			get
			{
				return this.m_beginningType;
			}

			set
			{
				// Only Line annotations receive this beginning type.
				this.m_beginningType = value;
			}
		}
		/// <summary>
		/// Sets or gets the line ending type.
		/// 
		/// @ingroup anno_cat
		/// </summary>
		public LineEndingType LineEndingType
		{
			get
			{
				return this.m_endingType;
			}

			set
			{
				// Only Line annotations receive this ending type.
				this.m_endingType = value;
			}
		}
		#endregion

		#region Properties for line annotation
		/// <summary>
		/// Sets or gets the line color.
		/// 
		/// @ingroup anno_cat
		/// </summary>
		internal System.Drawing.Color LineColor
		{
			get
			{
				return this.lineColor;
			}

			set
			{
				// Line annotations get this as their LineColor, and FillColorLine as their
				// BackColor.
				this.lineColor = value;
			}
		}
		#endregion
		#region Properties for rectangle annotation
		/// <summary>
		/// Sets or gets the rectangle line color.
		/// 
		/// @ingroup anno_cat
		/// </summary>
		internal System.Drawing.Color LineColorRectangle
		{
			get
			{
				return this.lineColorRectangle;
			}

			set
			{
				// Rectangle annotations get this as their LineColor.
				this.lineColorRectangle = value;
			}
		}		
		#endregion

		#region Properties for ellipse annotation
		/// <summary>
		/// Sets or gets the ellipse line color.
		/// 
		/// @ingroup anno_cat
		/// </summary>
		internal System.Drawing.Color LineColorEllipse
		{
			get
			{
				return this.lineColorEllipse;
			}

			set
			{
				// Ellipse annotations get this as their LineColor.
				this.lineColorEllipse = value;
			}
		}

		#endregion

		#region Properties for note annotation
		/// <summary>
		/// Sets or gets the note's font color.
		/// 
		/// @ingroup anno_note
		/// </summary>
		internal System.Drawing.Color FontColorNote
		{
			get
			{
				return this.fontColorNote;
			}

			set
			{
				// The change is pushed to an open freetext editor only when the colour actually
				// differs. Assigning the same colour again does not reapply it to the current
				// selection.
				if( value != this.fontColorNote )
				{
					this.fontColorNote = value;
					AnnoForeColorChanged();
                }
			}
		}
		#endregion

		#region Properties for freehand annotation

		/// <summary>
		/// Sets or gets the freehand line color.
		/// 
		/// @ingroup anno_freehand
		/// </summary>
		internal System.Drawing.Color LineColorFreehand
		{
			get
			{
				return this.lineColorFreehand;
			}

			set
			{
				// Freehand annotations get this colour. They receive no fill colour.
				this.lineColorFreehand = value;
			}
		}
		#endregion

		#region fillcolors for the various new createable annotations
		/// <summary>
		/// Sets or gets the inner line fill color.
		/// 
		/// @ingroup anno_cat
		/// </summary>
		internal System.Drawing.Color FillColorLine
		{
			get
			{
				return this.lineFillColor;
			}

			set
			{
				// Line annotations get this as their BackColor.
				this.lineFillColor = value;
			}
		}

		/// <summary>
		/// Sets or gets the ellipse fill color.
		/// 
		/// @ingroup anno_special
		/// </summary>
		internal System.Drawing.Color FillColorEllipse
		{
			get
			{
				return this.fillColorEllipse;
			}

			set
			{
				// Ellipse annotations get this as their BackColor.
				this.fillColorEllipse = value;
			}
		}

		/// <summary>
		/// Sets or gets the rectangle fill color.
		/// 
		/// @ingroup anno_cat
		/// </summary>
		internal System.Drawing.Color FillColorRectangle
		{
			get
			{
				return this.fillColorRectangle;
			}

			set
			{
				// Rectangle annotations get this as their BackColor.
				this.fillColorRectangle = value;
			}
		}
		
		/// <summary>
		/// Sets or gets the note fill color.
		/// 
		/// @ingroup anno_cat
		/// </summary>
		internal System.Drawing.Color FillColorNote
		{
			get
			{
				return this.fillColorNote;
			}

			set
			{
				// Unlike FontColorNote, this setter does not compare with the old value, so every
				// assignment reaches an open freetext editor. A note TextBox is not updated.
				this.fillColorNote = value;
				AnnoBackColorChanged();
			}
		}

        /// <summary>
        /// This property has been deprecated. Use FillColorMarker.
        /// 
        /// @ingroup anno_special
        /// </summary>
        [Obsolete("MarkerColor has been deprecated. Please use FillColorMarker in the Viewer class")]
        public System.Drawing.Color MarkerColor
        {
            get
            {
                // Forwards to FillColorMarker, so both properties read and write the same
                // m_MarkerColor field.
                return this.FillColorMarker;
            }

            set
            {
                this.FillColorMarker = value;
            }
        }


        /// <summary>
		/// Sets or gets the marker fill color.
		/// 
		/// @ingroup anno_special
		/// </summary>
		internal System.Drawing.Color FillColorMarker
		{
			get
			{
				return this.m_MarkerColor;
			}

			set
			{
				// Marker annotations receive only this BackColor. They get no line colour or
				// thickness from the engine.
				this.m_MarkerColor = value;
			}
		}

		/// <summary>
		/// Sets or gets the blackening fill color.
		/// 
		/// @ingroup anno_special
		/// </summary>
		internal System.Drawing.Color FillColorBlackening
		{
			get
			{
				return this.fillColorBlackening;
			}

			set
			{
				// Blackenings get this fill colour together with thickness 0 and a fixed green
				// line colour.
				this.fillColorBlackening = value;
			}
		}

		#endregion

		#region Text font properties for note annotation shapes

		/// <summary>
		/// Sets or gets the note's font name.
		/// 
		/// @ingroup anno_note
		/// </summary>
		public string NoteFontName
		{
			get
			{
				return this.m_NoteFontName;
			}

			set
			{
				// Each of the three font setters calls AnnoFontChanged. That method rebuilds the
				// font from all three fields, scaled by the zoom factor, and applies it to
				// whichever editor is open.
				this.m_NoteFontName = value;
				AnnoFontChanged();
			}
		}

		/// <summary>
		/// The target of a hyperlink.
		/// 
		/// @ingroup anno_link
		/// </summary>
		public string LinkTarget
		{
			get
			{
				return this._linkTarget;
			}

			set
			{
				// This value is copied into a new Hyperlink annotation's Content only when
				// LinkType is URI.
				this._linkTarget = value;
			}
		}
		/// <summary>
		/// Sets or gets the note's font size.
		/// 
		/// @ingroup anno_note
		/// </summary>
		public float NoteFontSize
		{
			get
			{
				return this.m_NoteFontSize;
			}

			set
			{
				this.m_NoteFontSize = value;
				AnnoFontChanged();
			}
		}
		/// <summary>
		/// Sets or gets the note's font style.
		/// 
		/// @ingroup anno_note
		/// </summary>
		public System.Drawing.FontStyle NoteFontStyle
		{
			get
			{
				return this.m_NoteFontStyle;
			}

			set
			{
				this.m_NoteFontStyle = value;
				AnnoFontChanged();
			}
		}
		#endregion

		#region Stamp properties
		public string StampID
		{
			get
			{
				return this.m_StampID;
			}

			set
			{
				this.m_StampID = value;
			}
		}
		#endregion

		#region Doc Ident properties
		public string DocIdent
		{
			get
			{
				return this.m_DocIdent;
			}

			set
			{
				this.m_DocIdent = value;
			}
		}
		#endregion

		public AnnotationElement AnnoElement
		{
			get
			{
				// This exposes the annotation under construction directly. Assigning it replaces
				// what the mouse handlers continue to build on.
				return m_NewAnno;
			}
			set
			{
				m_NewAnno = value;
			}
		}

		//--------------------------------------------------------------------
		#region internal stuff

		//-------------------------------------------------------------------
		// H E L P E R F U N C T I O N S  /  S T A T I C S
		//-------------------------------------------------------------------
		#region internal static functions

		#region CalcRectangleWithScale
		/// <summary>	
		/// Retrieve the scaled rectangle of given rectangle.
		/// </summary>
		/// <param name="p_Rect">The rectangle to scale.</param>
		/// <param name="p_Scale">The scaling factor.</param>
		/// <returns>The scaled rectangle.</returns>
		public static System.Drawing.Rectangle CalcRectangleWithScale(System.Drawing.Rectangle p_Rect, float p_Scale)
		{
			// Each coordinate is multiplied by the scale and then truncated toward zero. For
			// example, (10,20,30,40) at scale 1.5 gives (15,30,45,60), and 3 at scale 0.75 gives
			// 2.25, which becomes 2.
			return new System.Drawing.Rectangle((int)(p_Scale * p_Rect.X), (int)(p_Scale * p_Rect.Y), 
												(int)(p_Scale *p_Rect.Width), (int)(p_Scale * p_Rect.Height));
		}
		#endregion
		#endregion
        //-------------------------------------------------------------------
        #region XML stuff
        /// <summary>
        /// Initializes the annotation element from a xml string
        /// </summary>
        /// <param name="xml">the xml string</param>
        /// <param name="anno">the created annotation: null on fail</param>
        internal void ReadAnnoFromXML(string xml, out AnnotationElement anno)
        {
            // anno stays null for a null or empty string, and also when the first node is not one
            // of the eight annotation element names.
            anno = null;
            if (!String.IsNullOrEmpty(xml))
            {
                using (MemoryStream stream = new MemoryStream())
                {
                    // The string is encoded as UTF-8 into a memory stream, which is rewound to
                    // position 0 so the reader starts at the first byte.
                    byte[] byteArray = System.Text.Encoding.UTF8.GetBytes(xml);
                    stream.Write(byteArray, 0, byteArray.Length);
                    stream.Position = 0;
                    using (XmlTextReader xmlreader = new XmlTextReader(stream))
                    {
                        // Without a resolver, the reader does not fetch external DTDs or entities
                        // that the XML refers to.
                        xmlreader.XmlResolver = null;
                        // Only the very first node is examined, so the annotation element must
                        // open the string. A leading XML declaration is read as the first node,
                        // and its name matches none of the names below. The string written by
                        // CreateXmlFromAnnotation has no such declaration.
                        if (xmlreader.Read())
                        {
                            if (xmlreader.Name == "annotation_note" ||
                                xmlreader.Name == "annotation_marker" ||
                                xmlreader.Name == "annotation_line" ||
                                xmlreader.Name == "annotation_freehand" ||
                                xmlreader.Name == "annotation_rectangle" ||
                                xmlreader.Name == "annotation_ellipse" ||
                                xmlreader.Name == "annotation_blackening" ||
                                xmlreader.Name == "annotation_stamp")
                            {
                                // The bool returned by the static reader is not checked here, so
                                // anno is whatever that reader assigned.
                                ReadAnnoFromXML(xmlreader, out anno);
                            }
                        }
                        xmlreader.Close();
                    }
                    stream.Close();
                }
            }
        }

        internal static bool ReadAnnoFromXML(XmlTextReader xmlreader, out AnnotationElement anno) 
        {
            anno = null;

            // The reader must already sit on the start tag of an annotation element. For any other
            // node type, the method returns false and anno stays null.
            if (xmlreader.NodeType == XmlNodeType.Element)
            {
                anno = new AnnotationElement();
                // The element is marked Loading while it parses its own content, and it is set to
                // New afterwards whatever the parse result.
                anno.Status = ArchiveStatus.Loading;
                switch (xmlreader.Name)
                {
                    case "annotation_note":
                        anno.Type = AnnotationType.Note;
                        break;

                    case "annotation_marker":
                        anno.Type = AnnotationType.Marker;
                        break;

                    case "annotation_stamp":
                        anno.Type = AnnotationType.Stamp;
                        break;

                    case "annotation_line":
                        anno.Type = AnnotationType.Line;
                        break;

                    case "annotation_rectangle":
                        anno.Type = AnnotationType.Rectangle;
                        break;

                    case "annotation_ellipse":
                        anno.Type = AnnotationType.Ellipse;
                        break;

                    case "annotation_freehand":
                        anno.Type = AnnotationType.Freehand;
                        break;

                    case "annotation_blackening":
                        anno.Type = AnnotationType.Blackening;
                        break;

                    default:
                        // For an unknown element name, false is returned, but anno still refers to
                        // the new element whose Type was never set.
                        return false;
                }
                // The element reads its own attributes and content from the reader. The result of
                // that read becomes the result of this method.
                bool result = anno.ReadFromXml(xmlreader);
                anno.Status = ArchiveStatus.New;
                return result;
            }
            return false;
        }

        /// <summary>
        /// Assignes all annotations to the annotation layer
		/// </summary>
		/// <param name="p_xml">An XML string, representing the annotations.</param>
		/// <param name="p_maxPageNr">Only annotations with a page number lower or equal this value will be read</param>
		public bool ReadFromXml(string p_xml, int p_maxPageNr, out List<AnnotationLayer> p_result)
		{
			// Reads with page offset 0 and this engine's viewer, so page numbers are kept as
			// stored.
			return ReadFromXml(p_xml, p_maxPageNr, 0, out p_result, m_Viewer);
		}

        internal static bool ReadFromXml(string p_xml, int p_maxPageNr, int pageOffset, out List<AnnotationLayer> p_result, Viewer viewer)
        {
            // The list is created first, so callers get a non-null list even when false is
            // returned. Layers whose end tag was reached before a failure remain in it.
            p_result = new List<AnnotationLayer>();

            AnnotationLayer NewLayer = null;
            AnnotationElement NewAnno = null;

            try
            {
                using (MemoryStream stream = new MemoryStream())
                {
                    byte[] byteArray = System.Text.Encoding.UTF8.GetBytes(p_xml);
                    stream.Write(byteArray, 0, byteArray.Length);
                    stream.Position = 0;
                    using (XmlTextReader xmlreader = new XmlTextReader(stream))
                    {
                        xmlreader.XmlResolver = null;
                        while (xmlreader.Read())
                        {
                            if (xmlreader.NodeType == XmlNodeType.Element)
                            {
                                // The count is taken before the loop because MoveToAttribute moves
                                // the reader onto the attributes. From then on, Name and Value
                                // refer to the current attribute.
                                int attributeCount = xmlreader.AttributeCount;

                                // The wrapper elements carry no data and are skipped.
                                if (xmlreader.Name == "annotation" ||
                                    xmlreader.Name == "layer_list")
                                {
                                    continue;
                                }
                                else if(xmlreader.Name == "layer")
                                {
                                    // Each layer start tag starts a new layer, and the layer's
                                    // renderer gets the viewer. The layer is added to the result
                                    // only at its end tag.
                                    NewLayer = new AnnotationLayer();
                                    NewLayer.Renderer.Viewer = viewer;
                                    for (int i = 0; i < attributeCount; i++)
                                    {
                                        xmlreader.MoveToAttribute(i);
                                        if (xmlreader.Name == "id")
                                        {
                                            NewLayer.ID = xmlreader.Value;
                                        }
                                        else if (xmlreader.Name == "name")
                                        {
                                            NewLayer.Name = xmlreader.Value;
                                        }
                                        else if (xmlreader.Name == "visible")
                                        {
                                            // These flags are numeric. Any nonzero value means
                                            // true, and a non-numeric value throws, which the
                                            // outer catch turns into a false result.
                                            NewLayer.SetVisible = Convert.ToInt32(xmlreader.Value) != 0;
                                        }
                                        else if (xmlreader.Name == "edit_enabled")
                                        {
                                            NewLayer.EditEnabled = Convert.ToInt32(xmlreader.Value) != 0;
                                        }
                                        else if (xmlreader.Name == "delete_enabled")
                                        {
                                            NewLayer.DeleteEnabled = Convert.ToInt32(xmlreader.Value) != 0;
                                        }
                                        else if (xmlreader.Name == "creation_date")
                                        {
                                            // The date is parsed with the invariant culture, which
                                            // matches the format CreateXml writes.
                                            NewLayer.CreationTime = Convert.ToDateTime(xmlreader.Value, DateTimeFormatInfo.InvariantInfo);
                                        }
                                    }
                                    continue;
                                }
                                else if (xmlreader.Name == "annotation_note" ||
                                         xmlreader.Name == "annotation_marker" ||
                                         xmlreader.Name == "annotation_line" ||
                                         xmlreader.Name == "annotation_freehand" ||
                                         xmlreader.Name == "annotation_rectangle" ||
                                         xmlreader.Name == "annotation_ellipse" ||
                                         xmlreader.Name == "annotation_blackening" ||
                                         xmlreader.Name == "annotation_stamp")
                                {
                                    // Any recognized annotation element that fails to read aborts
                                    // the whole read with false.
                                    if(ReadAnnoFromXML(xmlreader, out NewAnno))
                                    {
                                        // An annotation that appears outside a layer element is
                                        // treated as malformed input.
                                        if (NewLayer == null || NewAnno == null)
                                        {
                                            return false;
                                        }
                                        // The offset shifts stored page numbers. For example, page
                                        // 3 with offset 5 becomes page 8. The public overload
                                        // passes 0.
                                        if (pageOffset >= 0)
                                        {
                                            NewAnno.Page += pageOffset;
                                        }
                                        // only add new element if the page is not out of bounds
                                        if (p_maxPageNr == 0 ||( p_maxPageNr != 0 && NewAnno.Page <= p_maxPageNr))
                                        {
                                            NewLayer.Annotations.Add(NewAnno);
                                        }
                                        NewAnno = null;
                                        continue;
                                    }
                                    return false;
                                }
                            }
                            else if (xmlreader.NodeType == XmlNodeType.EndElement)
                            {
                                // End tags of the wrappers, including element_list, are ignored.
                                if (xmlreader.Name == "annotation" ||
                                    xmlreader.Name == "layer_list" ||
                                    xmlreader.Name == "element_list")
                                {
                                    continue;
                                }
                                else if (xmlreader.Name == "layer")
                                {
                                    // A layer end tag without a matching open layer makes the
                                    // input invalid.
                                    if (NewLayer == null)
                                    {
                                        return false;
                                    }
                                    p_result.Add(NewLayer);
                                    NewLayer = null;
                                }
                                continue;
                            }
                            else if (xmlreader.NodeType == XmlNodeType.XmlDeclaration)
                            {
                                continue;
                            }
                            else if (xmlreader.NodeType == XmlNodeType.None)
                            {
                                // A None node ends the read with false after closing the reader.
                                xmlreader.Close();
                                return false;
                            }
                            else
                            {
                                continue;
                            }
                        }
                        xmlreader.Close();
                    }
                    stream.Close();
                }
            }
            catch (Exception ex)
            {
                // Malformed XML, bad attribute values and errors thrown by the elements all end up
                // here. They are logged and reported as false.
                Logger.GetGUILogger().Error("AnnotationEngine.ReadFromXml", ex);
                return false;
            }
            return true;
        }

        /// <summary>
		/// Create an xml string from the existing annotations.
		/// </summary>
		/// <returns>The xml string.</returns> 
		public string CreateXmlFromAnnotation(AnnotationElement anno)
		{
			// The result stays empty for a null element, when the writer produced at most three
			// bytes, or when an exception occurs.
			string ret = "";
			if (anno != null)
			{
				try
				{
					using( MemoryStream stream = new MemoryStream() )
					{
						using( XmlTextWriter xmlwriter = new XmlTextWriter( stream, Encoding.UTF8 ) )
						{
							// Unlike CreateXml, no document declaration or wrapper elements are
							// written. The result therefore starts with the annotation element,
							// which is what the string overload of ReadAnnoFromXML expects. The -1
							// is the same value CreateXml passes for annotations that are not
							// behind saveFromBehindPageNr.
							anno.WriteXML(xmlwriter, -1);

							xmlwriter.Flush();
							if (stream.Length > 3)
							{
								xmlwriter.Close();

                                byte[] byteArray = stream.ToArray();
                                ret = Encoding.UTF8.GetString(byteArray, 0, byteArray.Length);
                            }
						}
					}
				}
				catch (Exception ex)
				{
					Logger.GetGUILogger().Error("AnnotationEngine.CreateXml", ex);
					return "";
				}
			}
			return ret;
		}

        internal static string CreateXml(int saveFromBehindPageNr, int maxPageNr, List<AnnotationLayer> layers)
        {
            // There is nothing to save for a null or empty list, or for a single stand-alone layer
            // that has no annotations. In those cases the empty string is returned.
            if (layers == null || layers.Count == 0 || 
                (layers.Count == 1 && layers[0].IsStandAloneLayer && layers[0].Annotations.Count == 0))
            {
                return "";
            }

            string ret = "";

            try
            {
                using (MemoryStream stream = new MemoryStream())
                {
                    using (XmlTextWriter xmlwriter = new XmlTextWriter(stream, Encoding.UTF8))
                    {
                        // The written structure is annotation > layer_list > layer (with
                        // attributes) > element_list > annotation elements. These are the names
                        // ReadFromXml skips or parses.
                        xmlwriter.WriteStartDocument();
                        xmlwriter.WriteStartElement("annotation");
                        xmlwriter.WriteStartElement("layer_list");
                        foreach (AnnotationLayer layer in layers)
                        {
                            // don't write standalone layers which are empty ..
                            if (layer.IsStandAloneLayer == false || layer.Annotations.Count != 0)
                            {
                                xmlwriter.WriteStartElement("layer");
                                xmlwriter.WriteAttributeString("id", layer.ID);
                                xmlwriter.WriteAttributeString("name", layer.Name);
                                // Booleans are written as 1 or 0, which ReadFromXml reads back
                                // with Convert.ToInt32 and a nonzero test.
                                xmlwriter.WriteAttributeString("visible", Convert.ToString(layer.Visible ? 1 : 0));
                                xmlwriter.WriteAttributeString("edit_enabled", Convert.ToString(layer.EditEnabled ? 1 : 0));
                                xmlwriter.WriteAttributeString("delete_enabled", Convert.ToString(layer.DeleteEnabled ? 1 : 0));
                                xmlwriter.WriteAttributeString("creation_date", Convert.ToString(layer.CreationTime, DateTimeFormatInfo.InvariantInfo));
                                xmlwriter.WriteStartElement("element_list");
                                foreach (AnnotationElement anno in layer.Annotations)
                                {
                                    // written "Applied" blackenings won't get saved,
                                    // because they are already drawn onto the page.
                                    if (anno.Type == AnnotationType.Blackening && anno.RedactType == AnnotationRedactType.Applied)
                                    {
                                        continue;
                                    }
                                    int clipWithPageNr = -1;
                                    // For annotations behind saveFromBehindPageNr, with a positive
                                    // maxPageNr, the value becomes page minus maxPageNr. For
                                    // example, with maxPageNr 10 and saveFromBehindPageNr 5, page
                                    // 7 gives -3 and page 10 gives 0. How WriteXML uses the value
                                    // is decided inside that method.
                                    if ((maxPageNr > 0) && (anno.Page > saveFromBehindPageNr))
                                    {
                                        clipWithPageNr = -(maxPageNr - anno.Page);
                                    }
                                    else
                                    {
                                        clipWithPageNr = -1;
                                    }
                                    anno.WriteXML(xmlwriter, clipWithPageNr);
                                }
                                // The first call closes element_list and the second closes layer.
                                xmlwriter.WriteEndElement();
                                xmlwriter.WriteEndElement();
                            }
                        }

                        // These close layer_list and annotation, in the reverse order of their
                        // opening.
                        xmlwriter.WriteEndElement();
                        xmlwriter.WriteEndElement();

                        xmlwriter.Flush();
                        xmlwriter.Close();
                    }

                    // The bytes are read only after the writer is closed, so everything it
                    // buffered is included.
                    byte[] byteArray = stream.ToArray();
                    ret = Encoding.UTF8.GetString(byteArray, 0, byteArray.Length);
                    stream.Close();
                }
            }
            catch (Exception ex)
            {
                // Any failure while writing is logged, and the caller receives the empty string
                // rather than partial XML.
                Logger.GetGUILogger().Error("AnnotationEngine.CreateXml", ex);
                return "";
            }
            return ret;
        }
		#endregion
		//-------------------------------------------------------------------
		// P R O C E S S I N G
		//-------------------------------------------------------------------
		
		#region Mouse
		public void OnMouseDown( PageCanvasEventArgs p_event )
		{
			// OnMouseMove checks this flag before adding freehand points, and GetCursor checks it
			// to pick the arrow cursor.
			mousedown = true;
			if( m_NewAnno != null )
			{
				// A pending annotation is dropped when the type was changed or it belongs to
				// another page canvas. This keeps a new press from extending it.
				if( m_NewAnno.Type != this.AnnoTypeId ||
                    m_NewAnno.Renderer.PageCanvas != m_PageCanvas )
				{
					m_NewAnno = null;
				}
			}
            if (AnnoTypeId == AnnotationType.None)
            {
                return;
            }

            // A freehand annotation in progress is kept, so the press adds another stroke to it.
            // Every other case asks the viewer's BeforeCreating event first, and a false reply
            // cancels the press.
            if (m_NewAnno == null || m_NewAnno.Type != AnnotationType.Freehand)
            {
                if (this.m_Viewer.SendAnnoElementEvent(AnnoEvent.BeforeCreating, null))
                {
                    // Any open note or freetext editor is closed first, which writes its text
                    // back, before a new annotation is started.
                    this.noteEditor_LostFocus(null, null);
                    this.freetextEditor_LostFocus(null, null);

                    m_NewAnno = new AnnotationElement(AnnoTypeId);
                    // SetDefaults runs before the type-specific block below, so the engine
                    // settings copied there override the renderer defaults.
                    m_NewAnno.Page = m_PageCanvas.PageNr;
                    m_NewAnno.Renderer.PageCanvas = m_PageCanvas;
                    m_NewAnno.Renderer.SetDefaults();
                    m_NewAnno.Status = ArchiveStatus.New; 
                }
                else
                {
                    return;
                }

            }

            // An ID is assigned only once, so a freehand element keeps its ID across strokes. It
            // is built from a fixed prefix, the type name, a dash, the stamp name and a dash for
            // stamps only, and a new GUID.
            if ( string.IsNullOrEmpty(m_NewAnno.ID) )
            {
                m_NewAnno.ID = "ALVAVEX" + AnnoTypeId.ToString() + "-";
                if( AnnoTypeId == AnnotationType.Stamp )
                {
                    m_NewAnno.ID += currentStamp.Name + "-";
                }
                m_NewAnno.ID += Guid.NewGuid().ToString();
            }

            // Setting Properties to draw a new Annotation
            if ( AnnoTypeId == AnnotationType.Line )
            {
                m_NewAnno.LineThickness = m_LineThickness;
                m_NewAnno.LineBeginningType = m_beginningType;
                m_NewAnno.LineEndingType = m_endingType;
                m_NewAnno.LineColor = this.LineColor;
                m_NewAnno.BackColor = lineFillColor;
            }
            else if ( AnnoTypeId == AnnotationType.Marker )
            {
                m_NewAnno.BackColor = m_MarkerColor;
            }
            else if ( AnnoTypeId == AnnotationType.Rectangle )
            {
                m_NewAnno.LineThickness = m_LineThicknessRectangle;
                m_NewAnno.LineColor = this.lineColorRectangle;
                m_NewAnno.BackColor = fillColorRectangle;
            }
            else if ( AnnoTypeId == AnnotationType.Blackening )
            {
                m_NewAnno.LineThickness = 0;
                // Blackenings get fixed drawing values. Only their fill colour comes from the
                // engine settings.
                m_NewAnno.LineColor = Color.Green;
                m_NewAnno.BackColor = fillColorBlackening;
            }
            else if ( AnnoTypeId == AnnotationType.Ellipse )
            {
                m_NewAnno.LineThickness = m_LineThicknessEllipse;
                m_NewAnno.LineColor = this.lineColorEllipse;
                m_NewAnno.BackColor = fillColorEllipse;
            }
            else if ( AnnoTypeId == AnnotationType.Freehand )
            {
                m_NewAnno.LineThickness = m_LineThicknessFreehand;
                m_NewAnno.LineColor = this.lineColorFreehand;
            }
            else if ( AnnoTypeId == AnnotationType.Note || AnnoTypeId == AnnotationType.Freetext)
            {
                m_NewAnno.BackColor = fillColorNote;
                m_NewAnno.ForeColor = fontColorNote;
            }
            else if ( AnnoTypeId == AnnotationType.Stamp )
            {
                ((AnnotationStampRenderer)m_NewAnno.Renderer).StampData = currentStamp;  
            }
            else if (AnnoTypeId == AnnotationType.DocIdent)
            {
                // no properties ..
            }
            else if(AnnoTypeId == AnnotationType.AdhocSign)
            {
                // no properties ..
            }
            else if(AnnoTypeId == AnnotationType.Hyperlink)
            {
                // Hyperlinks take the link thickness and link type. A URI link also stores the
                // target text as its content.
                m_NewAnno.LineThickness = LineThicknessLink;
				m_NewAnno.LinkType = LinkType;
                if (m_NewAnno.LinkType == AnnotationLinkType.URI)
				{
					m_NewAnno.Content = this._linkTarget;
                }
            }
            else
            {
                // Any type without a branch here leaves nothing to create, so the rest of the
                // press is skipped.
                m_NewAnno = null;
            }

            if ( m_NewAnno != null )
            {
                if (AnnoTypeId == AnnotationType.Line)
                {
                    // The first point is raised by half of m_LineThickness, using integer
                    // division, and clamped at 0. For example, Y 1 with thickness 4 gives -1,
                    // which is clamped to 0. Y 50 with thickness 5 gives 48.
                    int lineLocationY = p_event.Y - m_LineThickness / 2;
                    if (lineLocationY < 0)
                        lineLocationY = 0;
                    m_NewAnno.Path.Add(new Point(p_event.X, lineLocationY));
                }
                else if (AnnoTypeId == AnnotationType.Freehand)
                {
                    // Each press inserts a new stroke at index 0. PathsList[0] is therefore the
                    // stroke being drawn, and older strokes move back one place.
                    m_NewAnno.PathsList.Insert(0, new List<Point>());
                    int lineLocationY = p_event.Y - m_LineThickness / 2;
                    if (lineLocationY < 0)
                        lineLocationY = 0;
                    m_NewAnno.PathsList[0].Add(new Point(p_event.X, lineLocationY));
                    // The element joins the active layer only with its first stroke. Later strokes
                    // extend the element that is already in the layer.
                    if (m_NewAnno.PathsList.Count == 1)
                    {
                        m_PageCanvas.AddNewAnnoToActiveLayer( m_NewAnno );
                    }
                }
                else if (AnnoTypeId == AnnotationType.Stamp)
                {
                    // A valid stamp is centred on the click, drawn at once and added to the layer.
                    // With an invalid stamp, the method returns and nothing is added.
                    if (((AnnotationStampRenderer)m_NewAnno.Renderer).IsValid())
                    {
                        ((AnnotationStampRenderer)m_NewAnno.Renderer).CenterPoint = new Point(p_event.X, p_event.Y);
						
						// Drawing goes straight onto the surface, using the page-rotation
						// transform, so the stamp appears before the next full repaint.
						Graphics gr = this.m_PageCanvas.Surface.CreateGraphics();
						gr.Transform = this.m_PageCanvas.CalcPageRotation(0);
                        m_NewAnno.Renderer.Render(gr, true, new Rectangle() );
                        
						gr.Dispose();
						m_PageCanvas.AddNewAnnoToActiveLayer(m_NewAnno);
                    }
                    else
                    {
                        return;
                    }
                }
                else if(AnnoTypeId == AnnotationType.DocIdent)
                {
                    // A DocIdent needs only the click point. It is drawn and added immediately,
                    // without a drag.
                    m_NewAnno.Path.Add(new Point(p_event.X, p_event.Y));
					
					Graphics gr = this.m_PageCanvas.Surface.CreateGraphics();
					gr.Transform = this.m_PageCanvas.CalcPageRotation(0);
                    m_NewAnno.Renderer.Render(gr, true, new Rectangle() );
                    
					gr.Dispose();
					m_PageCanvas.AddNewAnnoToActiveLayer(m_NewAnno);
                }
                else if (AnnoTypeId == AnnotationType.Freetext)
                {
                    // A new freetext gets a minimal box: from the click to the click plus the
                    // measured size of "X" in the note font. It is then added and the editor
                    // opens. Because m_NewAnno is set, EditNote uses the engine's font settings.
                    m_NewAnno.Path.Add(new Point(p_event.X, p_event.Y));

                    Font noteFont = new Font(
                        this.PageCanvas.Viewer.AnnoEngine.NoteFontName, 
                        this.PageCanvas.Viewer.AnnoEngine.NoteFontSize,
                        this.PageCanvas.Viewer.AnnoEngine.NoteFontStyle);
                    string x = "X";
                    Size defaultSize = TextRenderer.MeasureText(x, noteFont);
                    m_NewAnno.Path.Add(new Point(p_event.X + defaultSize.Width, p_event.Y + defaultSize.Height));
                    noteFont.Dispose();
                    
                    m_PageCanvas.AddNewAnnoToActiveLayer(m_NewAnno);
                    EditNote(m_NewAnno);
                }
                else
                {
                    // Two-point shapes start with the press point. OnMouseMove and OnMouseUp
                    // supply the second point.
                    m_NewAnno.Path.Add(new Point(p_event.X, p_event.Y));
                }

            }
		}

        public void OnMouseMove(PageCanvasEventArgs p_event)
        {
            // A type change between press and move drops the pending annotation.
            if (m_NewAnno != null && m_NewAnno.Type != AnnoTypeId)
            {
                m_NewAnno = null;
            }
            // Stamps and freetexts are placed on press, so moving the mouse does nothing to them.
            if (m_NewAnno != null && AnnoTypeId != AnnotationType.Stamp 
								  && AnnoTypeId != AnnotationType.Freetext )
            {
                if (m_NewAnno.Type == AnnotationType.Freehand)
                {
                    // Freehand points are added only while the button is held and a stroke exists.
                    // Drawing starts once the stroke has at least two points to join.
                    if (mousedown && m_NewAnno.PathsList.Count > 0)
                    {
                        m_NewAnno.PathsList[0].Add(new Point(p_event.X, p_event.Y));

                        int numPoints = m_NewAnno.PathsList[0].Count;

                        if (numPoints > 1)
                        {
							using (Graphics gr = this.m_PageCanvas.Surface.CreateGraphics())
							{
								gr.Transform = this.m_PageCanvas.CalcPageRotation(0);
								m_NewAnno.Renderer.Render(gr, true, new Rectangle());
							}
                        }
                    }
                }
                else if( AnnoTypeId != AnnotationType.Freetext )
                {
                    // The new point is appended, and the middle points are then removed, so Path
                    // keeps only the start and the latest position. For example, [A,B] plus C
                    // gives [A,B,C], and RemoveRange(1,1) leaves [A,C].
                    m_NewAnno.Path.Add(new Point(p_event.X, p_event.Y));
                    if (m_NewAnno.Path.Count > 2)
                    {
                        m_NewAnno.Path.RemoveRange(1, m_NewAnno.Path.Count - 2);
                    }
                    // Draws the rubber-band outline toward the cursor as drag feedback.
                    m_NewAnno.Renderer.DrawRibbonRectangle(new Point(p_event.X, p_event.Y));
                }
            }
        }

        internal bool FreeHandAnnotationDuringCreation()
        {
            if ( m_NewAnno != null && m_NewAnno.Type == AnnotationType.Freehand )
            {
                return true;
            }
            return false;
        }

        public void OnMouseUp(PageCanvasEventArgs p_event)
        {
            // The flag is cleared first, so any later moves stop adding freehand points.
            mousedown = false;
            if (m_NewAnno != null && m_NewAnno.Type != AnnoTypeId)
            {
                m_NewAnno = null;
            }
            if (m_NewAnno != null)
            {
                if (AnnoTypeId == AnnotationType.Freehand)
                {
                    // The release point closes the current stroke, which is then redrawn.
                    // m_NewAnno is kept (see the final block of this method), so the next press
                    // adds another stroke.
                    if (m_NewAnno.PathsList.Count > 0)
                    {
                        m_NewAnno.PathsList[0].Add(new Point(p_event.X, p_event.Y));

						using (Graphics gr = this.m_PageCanvas.Surface.CreateGraphics())
						{
							gr.Transform = this.m_PageCanvas.CalcPageRotation(0);
							m_NewAnno.Renderer.Render(gr, true, new Rectangle());
						}
                    }
                }
                else if (AnnoTypeId != AnnotationType.Stamp 
						 && AnnoTypeId != AnnotationType.DocIdent
						 && AnnoTypeId != AnnotationType.Freetext )
                {
                    // The same trimming as in OnMouseMove leaves exactly the start point and the
                    // release point.
                    m_NewAnno.Path.Add(new Point(p_event.X, p_event.Y));
                    if (m_NewAnno.Path.Count > 2)
                    {
                        m_NewAnno.Path.RemoveRange(1, m_NewAnno.Path.Count - 2);
                    }

                    if (AnnoTypeId == AnnotationType.Note 
						&& m_NewAnno.Path[1].X - m_NewAnno.Path[0].X == 0 
						&& m_NewAnno.Path[1].Y - m_NewAnno.Path[0].Y == 0)
                    {
                        // Don't create empty notes
                        m_NewAnno = null;
                        return;
                    }

                    if (m_NewAnno != null)
                    {
                        if (AnnoTypeId == AnnotationType.Note ||
                            AnnoTypeId == AnnotationType.Marker ||
                            AnnoTypeId == AnnotationType.Line ||
                            AnnoTypeId == AnnotationType.Rectangle ||
							 AnnoTypeId == AnnotationType.Blackening ||
                            AnnoTypeId == AnnotationType.Ellipse ||
                            AnnoTypeId == AnnotationType.AdhocSign ||
                            AnnoTypeId == AnnotationType.Hyperlink)
                        {
                            // Drags of at most 3 pixels in both directions are discarded as plain
                            // clicks. For example, (100,100) to (102,103) is dropped, while
                            // (100,100) to (104,100) is kept because X changed by 4.
                            if (Math.Abs(m_NewAnno.Path[1].Y - m_NewAnno.Path[0].Y) <= 3 &&
                                Math.Abs(m_NewAnno.Path[1].X - m_NewAnno.Path[0].X) <= 3)
                            {
                                m_NewAnno = null;
                                return;
                            }
                            else if (AnnoTypeId != AnnotationType.AdhocSign)
                            {
                                // The shape joins the active layer and is then selected through
                                // the current document.
                                m_PageCanvas.AddNewAnnoToActiveLayer(m_NewAnno);
                                // A plain Resize ends the creation drag, so its last point is not
                                // taken as the start of the first move.
                                m_NewAnno.Renderer.Resize(new Point(p_event.X, p_event.Y));
                                m_Viewer.CurrentDocument.AddSelectedAnnotation(m_NewAnno, true);
							}
						}

                        if (AnnoTypeId == AnnotationType.AdhocSign)
                        {
                            // An adhoc signature does not become an annotation. Its dragged
                            // rectangle, taken as start point plus the difference to the end
                            // point, is turned into a signature field, which is then drawn on the
                            // surface.
                            m_Viewer.AdhocSignatureField = 
                                m_Viewer.ViewerForm.CreatePadSignField(m_PageCanvas.PageNr,
                                new Rectangle(m_NewAnno.Path[0].X, m_NewAnno.Path[0].Y,
                                              m_NewAnno.Path[1].X - m_NewAnno.Path[0].X,
                                              m_NewAnno.Path[1].Y - m_NewAnno.Path[0].Y));
                            
							using (Graphics g = m_PageCanvas.Surface.CreateGraphics())
							{
								m_Viewer.AdhocSignatureField.Render(m_PageCanvas.Surface, m_Viewer.ZoomFactor, g, m_PageCanvas.Document.FontCache);
							}

                            // The signature element is discarded once the field has been created.
                            m_NewAnno = null;
                        }
                        else
                        {
                            if( AnnoTypeId == AnnotationType.Note )
                            {
                                // A new note opens its text editor as soon as it is placed.
                                EditNote( m_NewAnno );
                            }
                        }
                    }
                }
                else if ( AnnoTypeId != AnnotationType.Freetext )
                {
                    // Only stamps and DocIdents reach this branch. Resetting the viewer's type
                    // means each choice of those types places one annotation.
                    this.m_Viewer.AnnotationTypeId = AnnotationType.None;
                }
                // Freehand keeps m_NewAnno for further strokes. Freetext keeps it so that
                // freetextEditor_LostFocus can remove the element again if it is left empty.
                if( AnnoTypeId != AnnotationType.Freehand 
					&& AnnoTypeId != AnnotationType.Freetext )
                {
                    m_NewAnno = null;
                }
            }
        }
        #endregion

        #region Notes & Freetexts
        /// <summary>
        /// Enables note editing. Only valid for Notes, and Freetexts
        /// </summary>
        public void EditNote( AnnotationElement note )
        {
			// The element is selected even when its layer or the element itself forbids editing,
			// in which case no editor opens.
			this.m_Viewer.AddSelectedAnnotation( note, true );
			
			if( note.Layer != null && note.Layer.EditEnabled && note.EditEnabled )
			{
				// A false reply from the BeforeEditing event leaves the element selected but not
				// being edited.
				if( !this.m_Viewer.SendAnnoElementEvent(AnnoEvent.BeforeEditing, note) )
				{
					return;
				}
				if( note.Type == AnnotationType.Note )
				{
					// noteEditorElement records the element so that ClearNoteEditor and
					// OnScaleChanged can find it later.
					noteEditorElement = note;

					noteEditor = new TextBox();
					noteEditor.Parent = this.m_PageCanvas.Surface;

					//use defaults of the note
					noteEditor.AcceptsReturn = false;
					noteEditor.Multiline = true;
					noteEditor.Text	= noteEditorElement.Content;
					noteEditor.BorderStyle = BorderStyle.None;
					noteEditor.Font = new System.Drawing.Font(note.Font.Name, Global.Scaled( note.Font.Size, this.m_Viewer.ZoomFactor ), note.Font.Style);
					// Each channel is blended toward white by the colour's transparency, because
					// the box is given an opaque colour. For example, yellow (255,255,0) with
					// alpha 128 gives B = 0 + (127/255)*255 = 127, so the result is (255,255,127).
					// An opaque colour is unchanged.
					int R = note.BackColor.R + (int)(((255.0f - note.BackColor.A) / 255.0f) * (255 - note.BackColor.R));
					int G = note.BackColor.G + (int)(((255.0f - note.BackColor.A) / 255.0f) * (255 - note.BackColor.G));
					int B = note.BackColor.B + (int)(((255.0f - note.BackColor.A) / 255.0f) * (255 - note.BackColor.B));
					noteEditor.BackColor = System.Drawing.Color.FromArgb(255, R, G, B);
					// The text colour comes from the engine setting, not from the note's own
					// ForeColor.
					noteEditor.ForeColor = this.fontColorNote;
					// The two path points are normalized into a model rectangle, then mapped to
					// page coordinates so the box covers the note.
					noteEditor.Bounds = m_PageCanvas.ModelToPageTrsf(Global.NormalizedRectangle(note.Path[0], note.Path[1]));
					// Losing focus writes the text back to the element and disposes the box.
					noteEditor.LostFocus += new System.EventHandler(this.noteEditor_LostFocus);
					noteEditor.Focus();
				
				}
				else if (note.Type == AnnotationType.Freetext)
				{
					this.noteEditorElement = note;

					//this is for transparecy of the RichTextBox
					this.freetextEditor = new AlphaRichTextBox(false);
					this.freetextEditor.Parent = this.m_PageCanvas.Surface;
					this.freetextEditor.Multiline = true;
					// Rtf replaces the plain text set just before it. The element's own Rtf and
					// text are then cleared while editing, and freetextEditor_LostFocus writes
					// them back.
					this.freetextEditor.Text = noteEditorElement.Content;
					this.freetextEditor.Rtf = noteEditorElement.RtfContent;
					this.noteEditorElement.RtfContent = "";

					this.noteEditorElement.Content = "";
					this.freetextEditor.ScrollBars = RichTextBoxScrollBars.None;
					this.freetextEditor.BorderStyle = BorderStyle.None;
					this.freetextEditor.WordWrap = false;

					// A freetext just created takes the engine's current font and colour. An
					// existing one keeps its own font and colour, scaled by the zoom factor.
					if (m_NewAnno != null)
					{	//the new created freetext doesn't have attributes yet
						this.freetextEditor.Font = new System.Drawing.Font(
							this.PageCanvas.Viewer.AnnoEngine.NoteFontName, Global.
                            Scaled(this.PageCanvas.Viewer.AnnoEngine.NoteFontSize,
                            this.m_Viewer.ZoomFactor), 
							this.PageCanvas.Viewer.AnnoEngine.NoteFontStyle);
						this.freetextEditor.ForeColor = this.fontColorNote;
					}
					else
					{
						this.freetextEditor.Font = new System.Drawing.Font(note.Font.Name, Global.Scaled(note.Font.Size, this.m_Viewer.ZoomFactor), note.Font.Style);
						this.freetextEditor.ForeColor = note.ForeColor;
						this.freetextEditor.SelectionFont = new System.Drawing.Font(note.Font.Name, Global.Scaled(note.Font.Size, this.m_Viewer.ZoomFactor), note.Font.Style);
						this.freetextEditor.SelectionColor = note.ForeColor;
					}
					// The same blend toward white as for notes, so the box shows the fill colour
					// without transparency.
					int R = note.BackColor.R + (int)(((255.0f - note.BackColor.A) / 255.0f) * (255 - note.BackColor.R));
					int G = note.BackColor.G + (int)(((255.0f - note.BackColor.A) / 255.0f) * (255 - note.BackColor.G));
					int B = note.BackColor.B + (int)(((255.0f - note.BackColor.A) / 255.0f) * (255 - note.BackColor.B));
					freetextEditor.BackColor = System.Drawing.Color.FromArgb(255, R, G, B);
					
					Rectangle pageClientRect = m_PageCanvas.PageToModelTrsf(m_PageCanvas.Surface.ClientRectangle);
					int modelWidth = pageClientRect.X;
					int modelWidth2 = pageClientRect.Width;
					int modelHeight = pageClientRect.Y;
					int modelHeight2 = pageClientRect.Height;

					// The box starts at the element's stored bounds. TextWidthChanged and
					// TextHeightChanged resize it as text is typed.
					freetextEditor.Bounds = m_PageCanvas.ModelToPageTrsf(Global.NormalizedRectangle(note.Path[0], note.Path[1]));
					// KeyDown sets the flags that freetextEditor_TextChanged reads to tell an
					// Enter, a deletion and an ordinary insert apart.
					this.freetextEditor.LostFocus += new System.EventHandler(this.freetextEditor_LostFocus);
					this.freetextEditor.KeyDown += new KeyEventHandler(this.freetextEditor_OnKeyDown);
					this.freetextEditor.KeyUp += new KeyEventHandler(this.freetextEditor_OnKeyUp);
					this.freetextEditor.TextChanged += new System.EventHandler(this.freetextEditor_TextChanged);

					// The caret is moved to the start and then to the end of the text.
					this.freetextEditor.SelectionStart = 0;
					this.freetextEditor.SelectionStart = this.freetextEditor.Text.Length;

					// The box's maximum line width and total height are seeded from whatever line
					// data the element already holds.
					this.ReassignMaxLineInfo();
					this.ReassignMaxHeightInfo();

					freetextEditor.Focus();
				}
			}
        }
        #endregion

        private void freetextEditor_MouseDown(object sender, MouseEventArgs e)
        {
            ChangeAnnotationSettingsInUI();
        }

        /// <summary>
        /// Changes the properties (Font, Color, etc) in the UI to mach with absolute cursor
        /// position (via SelectionStart) of the text cursor in the RichTextBox.
        /// </summary>
        internal void ChangeAnnotationSettingsInUI()
        {
            // The caret's line is recorded, and the font and colour at the caret are copied into
            // the viewer's note settings. The size is truncated to an int, so 10.5 becomes 10. The
            // same font and colour are then reassigned to the selection.
            freetextEditor.CurrentLineIndex = freetextEditor.GetLineFromCharIndex(freetextEditor.SelectionStart);
            System.Drawing.Font resultNoteFont = this.freetextEditor.SelectionFont;
            System.Drawing.Color resultNoteColor = this.freetextEditor.SelectionColor;
             
            this.m_Viewer.NoteFontSize = (int)resultNoteFont.Size; 
            this.m_Viewer.FontColorNote = resultNoteColor;

            this.m_Viewer.NoteFontName = resultNoteFont.Name;
            this.m_Viewer.NoteFontStyle = resultNoteFont.Style;

            this.freetextEditor.SelectionFont = resultNoteFont;
            this.freetextEditor.SelectionColor = resultNoteColor;
        }

        private void RecalcLineHeight(int p_LineIndex)
        {
            // The method returns without changes when the index is past the box's lines, when no
            // element is being edited, or when the element's line list has fewer entries.
            if (p_LineIndex > this.freetextEditor.Lines.Length)
            {
                return;
            }
            if (noteEditorElement == null)
            {
                return;
            }
            int noLines = noteEditorElement.FreetextLineList.Count;
            if (p_LineIndex > noLines)
            {
                // because of carriage return core sets it directly: of the last we've no info yet
                return;
            }

            FreetextLine thisLine = noteEditorElement.FreetextLineList[p_LineIndex];
            List<FreetextChar> charList = thisLine.FreetextCharList;
            int charCount = charList.Count;
            char letter;
            int letterFontHeight = 0;
            Font letterFont;
            // An empty line still needs a height, so the height of "x" in the selection font is
            // used.
            if (charCount == 0)
            {
                Size letterSize = TextRenderer.MeasureText("x", this.freetextEditor.SelectionFont);
                noteEditorElement.FreetextLineList[p_LineIndex].Height = letterSize.Height;
                return;
            }
            noteEditorElement.FreetextLineList[p_LineIndex].Height = 0;
            // The line height is the largest character height. Heights not yet known (0 or less)
            // are measured once and cached on the character. For example, characters of heights
            // 14, 18 and 14 give 18.
            for (int i = 0; i < charCount; i++)
            {
                if (noteEditorElement.FreetextLineList[p_LineIndex].FreetextCharList[i].Height <= 0)
                {
                    letter = charList[i].Content;
                    letterFont = charList[i].FontStyle;
                    Size letterSize = TextRenderer.MeasureText(letter.ToString(), letterFont);
                    letterFontHeight = letterSize.Height;
                    this.noteEditorElement.FreetextLineList[p_LineIndex].FreetextCharList[i].Height = letterFontHeight;
                }
                else
                {
                    letterFontHeight = noteEditorElement.FreetextLineList[p_LineIndex].FreetextCharList[i].Height;
                }
                // determine longest character
                if (noteEditorElement.FreetextLineList[p_LineIndex].Height < letterFontHeight)
                {
                    noteEditorElement.FreetextLineList[p_LineIndex].Height = letterFontHeight;
                }
            }
        }

        /// <summary>
        /// Recalculates width info on actual note editor text line 
        /// </summary>
        /// <param name="p_LineIndex">index of line (0 based)</param>
        /// <returns>line width in pixels</returns>
        private int RecalcLineWidth(int p_LineIndex)
        {
            // The width is the x position of the line's last character plus that character's
            // measured width. For example, a last character at X 120 measuring 9 gives 129. An
            // empty line gives 0.
            if (p_LineIndex < this.freetextEditor.Lines.Length)
            {
                string line = this.freetextEditor.Lines[p_LineIndex];
                int lineLength = line.Length;
                if (lineLength == 0)
                {
                    return 0;
                }
                int currentSelectionStart = freetextEditor.SelectionStart;
                int newSelectionStart = this.freetextEditor.GetFirstCharIndexFromLine(p_LineIndex);
                freetextEditor.SelectionStart = newSelectionStart;
                newSelectionStart += lineLength - 1;
                Point point = this.freetextEditor.GetPositionFromCharIndex(newSelectionStart);
                if (point.Y < 0)
                {
                    point.Y = 0;
                }
                char letter = freetextEditor.GetCharFromPosition(point);
                // After a space key, 'x' is measured in place of the character found, and the flag
                // is cleared here.
                if (freetextEditor.IsSpaceKeyDown)
                {
                    // wegen Leerzeichen
                    letter = 'x';
                    freetextEditor.IsSpaceKeyDown = false;
                }
                freetextEditor.SelectionStart = newSelectionStart + 1;
                Size letterSize = TextRenderer.MeasureText(letter.ToString(), freetextEditor.SelectionFont);
                int lineWidth = point.X + letterSize.Width;	
                // The caret is moved to the start, then to the end, and finally back to where it
                // was before the measurement.
                freetextEditor.SelectionStart = 0;
                freetextEditor.SelectionStart = freetextEditor.TextLength;
                freetextEditor.SelectionStart = currentSelectionStart;
                return lineWidth;
            }
            // the line info is calculated only on first keystroke of new line
            return -1;
        }


        private void ReassignMaxLineInfo()
        {
            // LineMaxWidth becomes the largest stored line width, or 0 when the element has no
            // lines. Lines stored as -1 never raise it.
            int maximumLineWidth = 0;

            freetextEditor.LineMaxWidth = 0;
            int lineCount = this.noteEditorElement.FreetextLineList.Count;
            for (int i = 0; i < lineCount; i++)
            {
                maximumLineWidth = noteEditorElement.FreetextLineList[i].Width;
                if (maximumLineWidth > freetextEditor.LineMaxWidth)
                {
                    freetextEditor.LineMaxWidth = maximumLineWidth;
                }
            }
        }
		
		private void TextWidthChanged()
		{
			Point pathPos;
			// The box width is the model rectangle from Path[0] to Path[0] plus (LineMaxWidth,
			// MaxHeight), mapped to page coordinates.
			pathPos = new Point(noteEditorElement.Path[0].X + freetextEditor.LineMaxWidth, noteEditorElement.Path[0].Y + freetextEditor.MaxHeight);
			freetextEditor.Width = m_PageCanvas.ModelToPageTrsf(Global.NormalizedRectangle(noteEditorElement.Path[0], pathPos)).Width;
			freetextEditor.DrawRibbonRectangle();
		}

		private void ReassignMaxHeightInfo()
        {
            // MaxHeight becomes the sum of all line heights. For example, lines of 18, 14 and 14
            // give 46.
            freetextEditor.MaxHeight = 0;
            for (int noLines = noteEditorElement.FreetextLineList.Count, i = 0; i < noLines; i++)
            {
                freetextEditor.MaxHeight += noteEditorElement.FreetextLineList[i].Height;
            }
            Point meinePos = noteEditorElement.Path[0];
			new Point( meinePos.X + freetextEditor.LineMaxWidth, noteEditorElement.Path[0].Y + freetextEditor.MaxHeight + 2 );
        }

		private void TextHeightChanged()
		{
			Point pathPos;
			// The same corner as in TextWidthChanged, with 2 extra model units of height below the
			// last line.
			pathPos = new Point(noteEditorElement.Path[0].X + freetextEditor.LineMaxWidth, noteEditorElement.Path[0].Y + freetextEditor.MaxHeight + 2);
			freetextEditor.Height = m_PageCanvas.ModelToPageTrsf(Global.NormalizedRectangle(noteEditorElement.Path[0], pathPos)).Height;
			freetextEditor.DrawRibbonRectangle();
		}

        private void freetextEditor_TextChanged(object sender, System.EventArgs e)
        {
            string lastText = freetextEditor.Text;
            // The handler tells three cases apart using the flags set in freetextEditor_OnKeyDown:
            // Enter, deletion, and an ordinary insert or overflow wrap. letter and letterPosition
            // describe the character just before the caret.
            freetextEditor.CurrentLineIndex = freetextEditor.GetLineFromCharIndex(freetextEditor.SelectionStart);
            int beforeInsertionSelectionStart = freetextEditor.SelectionStart;
            char letter = new char();
            Point letterPosition = new Point(0, 0);
            if (beforeInsertionSelectionStart > 0)
            {
                letter = freetextEditor.Text[beforeInsertionSelectionStart - 1];
                letterPosition = freetextEditor.GetPositionFromCharIndex(beforeInsertionSelectionStart - 1);
                freetextEditor.GetCharFromPosition(letterPosition);
            }

            // The line list needs at least one entry before any index into it is used below.
            if (noteEditorElement.FreetextLineList.Count == 0)
            {
                // the first line counter is set upon initialization
                noteEditorElement.FreetextLineList.Add(new FreetextLine());
            }

            if (freetextEditor.IsEnterKeyDown)
            {
                System.Drawing.Font theLetterFont = freetextEditor.SelectionFont;
                System.Drawing.Color theLetterColor = freetextEditor.SelectionColor;
                int beforeReturnSelectionStart = freetextEditor.SelectionStart;
                // An empty entry is inserted at the caret's line, which is the new line after the
                // break. The line before it and the new line then have their width and height
                // recomputed.
                noteEditorElement.FreetextLineList.Insert(freetextEditor.CurrentLineIndex, new FreetextLine());

                //last line info
                freetextEditor.SelectionStart = this.freetextEditor.GetFirstCharIndexFromLine(freetextEditor.CurrentLineIndex - 1);
                noteEditorElement.FreetextLineList[freetextEditor.CurrentLineIndex - 1].Width =
                    RecalcLineWidth(freetextEditor.CurrentLineIndex - 1);
                this.RecalcLineHeight(freetextEditor.CurrentLineIndex - 1);

                // new last line info
                freetextEditor.SelectionStart = this.freetextEditor.GetFirstCharIndexFromLine(freetextEditor.CurrentLineIndex);
                noteEditorElement.FreetextLineList[freetextEditor.CurrentLineIndex].Width = 
                    RecalcLineWidth(freetextEditor.CurrentLineIndex);
                this.RecalcLineHeight(freetextEditor.CurrentLineIndex);


                // With both lines updated, the box is resized, the caret is restored, and the
                // engine's unscaled font and colour are reapplied for the text that follows.
                ReassignMaxLineInfo();
                ReassignMaxHeightInfo();
                TextHeightChanged();
                TextWidthChanged();
                freetextEditor.SelectionStart = 0;
                freetextEditor.SelectionStart = freetextEditor.TextLength;
                freetextEditor.SelectionStart = beforeReturnSelectionStart;
                freetextEditor.AnnoFontChanged(new System.Drawing.Font(
                    this.m_NoteFontName,
                    this.m_NoteFontSize,
                    this.m_NoteFontStyle));
                freetextEditor.AnnoForeColorChanged(this.fontColorNote);

                freetextEditor.IsEnterKeyDown = false;
            }
            else if (freetextEditor.IsCharDeleted)
            {
                char dummy = freetextEditor.DeletedChar;
                dummy.CompareTo(Convert.ToChar(0));
                // A '\0' means KeyDown recorded no character, so the layout is left unchanged and
                // only the deletion flag is reset below.
                if (freetextEditor.DeletedChar.CompareTo(Convert.ToChar(0)) != 0)
                {
                    // A deleted line break merges the next line into this one. The widths are
                    // added, the taller height is kept, the characters are appended, and the next
                    // entry is removed. For example, widths 80 and 50 give 130.
                    if (freetextEditor.DeletedChar.Equals('\n'))
                    {
                        int oldLineWidth = this.noteEditorElement.FreetextLineList[freetextEditor.CurrentLineIndex].Width;
						int nextLineWidth = this.noteEditorElement.FreetextLineList[freetextEditor.CurrentLineIndex + 1].Width;
                        this.noteEditorElement.FreetextLineList[freetextEditor.CurrentLineIndex].Width +=
                            this.noteEditorElement.FreetextLineList[freetextEditor.CurrentLineIndex + 1].Width;
                        if (this.noteEditorElement.FreetextLineList[freetextEditor.CurrentLineIndex].Height <
                            this.noteEditorElement.FreetextLineList[freetextEditor.CurrentLineIndex + 1].Height)
                        {   //if next newline in text doesn't have height => maybe modal bracket is used or was used in first place
                            this.noteEditorElement.FreetextLineList[freetextEditor.CurrentLineIndex].Height =
                            this.noteEditorElement.FreetextLineList[freetextEditor.CurrentLineIndex + 1].Height;
                        }

                        int charCount = this.noteEditorElement.FreetextLineList[freetextEditor.CurrentLineIndex + 1].FreetextCharList.Count;
                        for (int i = 0; i < charCount; i++)
                        {   // extending content text 
                            this.noteEditorElement.FreetextLineList[freetextEditor.CurrentLineIndex].FreetextCharList.Add(
                                this.noteEditorElement.FreetextLineList[freetextEditor.CurrentLineIndex + 1].FreetextCharList[i]);
                        }
                        // remove next newline content
                        this.noteEditorElement.FreetextLineList.RemoveAt(freetextEditor.CurrentLineIndex + 1);
                        ReassignMaxLineInfo();
                    }
                    else
                    {
                        this.noteEditorElement.FreetextLineList[freetextEditor.CurrentLineIndex].Width =
                            RecalcLineWidth(freetextEditor.CurrentLineIndex);
                        // The removed character's position in the line is the caret position
                        // before the change minus the line's first index. For example, a line
                        // starting at 20 with the caret at 25 gives index 5.
                        int firstCharInCurrentLine = freetextEditor.GetFirstCharIndexOfCurrentLine();
                        int index = beforeInsertionSelectionStart - firstCharInCurrentLine;
                        this.noteEditorElement.FreetextLineList[freetextEditor.CurrentLineIndex].FreetextCharList.RemoveAt(index);
                        this.RecalcLineHeight(freetextEditor.CurrentLineIndex);
                        ReassignMaxLineInfo();
                    }
                    // Every deletion that was recorded resizes the box and returns the caret to
                    // its earlier position.
                    ReassignMaxHeightInfo();
                    TextHeightChanged();
					TextWidthChanged();
                    freetextEditor.DeletedChar = Convert.ToChar(0);
                    freetextEditor.SelectionStart = 0;
                    freetextEditor.SelectionStart = freetextEditor.TextLength;
                    freetextEditor.SelectionStart = beforeInsertionSelectionStart;
                }
                freetextEditor.IsCharDeleted = false;
            }
            else
            {
                // The line still fits when its width is at most the model client right edge minus
                // the box's X and a 10-unit margin. For example, with a right edge of 600 and a
                // box X of 100, lines up to 490 fit.
                Rectangle pageClientRect = m_PageCanvas.PageToModelTrsf(m_PageCanvas.Surface.ClientRectangle);
                int modalBacketRight = pageClientRect.X + pageClientRect.Width;
                int lineWidth = this.RecalcLineWidth(freetextEditor.CurrentLineIndex);
                if (lineWidth <= (modalBacketRight - freetextEditor.Bounds.X - 10))
                {
                    // reset the line width
                    this.noteEditorElement.FreetextLineList[freetextEditor.CurrentLineIndex].Width = lineWidth;
                                        
                    ReassignMaxLineInfo();
                    float letterFontSize = freetextEditor.SelectionFont.Size;
					// The character's font is stored at zoom 1. For example, an 18-point selection
					// at zoom 1.5 is stored as 12 points.
					if( m_Viewer.ZoomFactor != 1.0f )
					{
						letterFontSize = freetextEditor.SelectionFont.Size / m_Viewer.ZoomFactor;
					}
					
                    System.Drawing.Font theLetterFont = new System.Drawing.Font(
                        freetextEditor.SelectionFont.Name,
						letterFontSize,
						freetextEditor.SelectionFont.Style);
                    FreetextChar theLetter = new FreetextChar(letterPosition, theLetterFont, freetextEditor.SelectionColor, letter);

                    int charCount = this.noteEditorElement.FreetextLineList[freetextEditor.CurrentLineIndex].FreetextCharList.Count;
                    int firstCharInCurrentLine = freetextEditor.GetFirstCharIndexOfCurrentLine();
                    // The typed character sits one position before the caret. For example, a line
                    // starting at 20 with the caret at 26 gives index 5.
                    int index = beforeInsertionSelectionStart - firstCharInCurrentLine - 1;
                    this.noteEditorElement.FreetextLineList[freetextEditor.CurrentLineIndex].FreetextCharList.Insert(index, theLetter);

                    this.RecalcLineHeight(freetextEditor.CurrentLineIndex);
                    ReassignMaxHeightInfo();
                    TextHeightChanged();
					TextWidthChanged();
                    freetextEditor.SelectionStart = 0;
                    freetextEditor.SelectionStart = freetextEditor.TextLength;
                    freetextEditor.SelectionStart = beforeInsertionSelectionStart;
                }
                else
                {   // newline needed
                    beforeInsertionSelectionStart = freetextEditor.SelectionStart;
                    // The handler is detached while the line break is inserted, so setting Text
                    // does not run this method again. The break goes before the last character of
                    // the whole text.
                    freetextEditor.TextChanged -= new System.EventHandler(this.freetextEditor_TextChanged);
                    freetextEditor.Text = freetextEditor.Text.Insert(freetextEditor.TextLength - 1, "\n");
                    freetextEditor.TextChanged += new System.EventHandler(this.freetextEditor_TextChanged);
                    freetextEditor.SelectionStart = beforeInsertionSelectionStart + 1;
                    // The caret moves past the new break, and a new line entry is created for the
                    // line it now sits on. The typed character is recorded there.
                    freetextEditor.CurrentLineIndex = freetextEditor.GetLineFromCharIndex(freetextEditor.SelectionStart);
                    //newline info
                    noteEditorElement.FreetextLineList.Insert(freetextEditor.CurrentLineIndex, new FreetextLine());
                    beforeInsertionSelectionStart = freetextEditor.SelectionStart;
                    float letterFontSize = freetextEditor.SelectionFont.Size;
					if( m_Viewer.ZoomFactor != 1.0f )
					{
						letterFontSize = freetextEditor.SelectionFont.Size / m_Viewer.ZoomFactor;
					}
					
					System.Drawing.Font theLetterFont = new System.Drawing.Font(
						freetextEditor.SelectionFont.Name,
						letterFontSize,
						freetextEditor.SelectionFont.Style);
                    FreetextChar theLetter;
                    // After a space key, a space is recorded rather than the character read before
                    // the wrap.
                    if (freetextEditor.IsSpaceKeyDown)
                    {
                        theLetter = new FreetextChar(letterPosition, theLetterFont, freetextEditor.SelectionColor, ' ');
                    }
                    else
                    {
                        theLetter = new FreetextChar(letterPosition, theLetterFont, freetextEditor.SelectionColor, letter);
                    }

                    int firstCharInCurrentLine = freetextEditor.GetFirstCharIndexOfCurrentLine();
                    int index = beforeInsertionSelectionStart - firstCharInCurrentLine - 1;
                    this.noteEditorElement.FreetextLineList[freetextEditor.CurrentLineIndex].FreetextCharList.Insert(index, theLetter);

                    this.noteEditorElement.FreetextLineList[freetextEditor.CurrentLineIndex].Width =
                        RecalcLineWidth(freetextEditor.CurrentLineIndex);
                    this.RecalcLineHeight(freetextEditor.CurrentLineIndex);
                    ReassignMaxLineInfo();
                    ReassignMaxHeightInfo();
                    TextHeightChanged();
					TextWidthChanged();
                    freetextEditor.SelectionStart = 0;
                    freetextEditor.SelectionStart = freetextEditor.TextLength;
                }
            }
        }

        private void freetextEditor_OnKeyUp(object sender, KeyEventArgs e)
        {
			// Resumes the layout that KeyDown suspended on the same key stroke.
			FreetextEditor.ResumeLayout();
        }
        
        private void freetextEditor_OnKeyDown(object sender, KeyEventArgs e)
        {
			FreetextEditor.SuspendLayout();
			
			string lastText = freetextEditor.Text;
            // The flags set here are read by freetextEditor_TextChanged, which runs after the key
            // has changed the text.
            switch (e.KeyCode)
            {
                case Keys.Back:
                case Keys.Delete:
                case Keys.EraseEof:
                    {
                        if (freetextEditor.TextLength > 0)
                        {
                            // Delete records the character after the caret. Back records the one
                            // before it, only when the caret is past position 1. Otherwise '\0'
                            // stays, and TextChanged skips updating the layout.
                            if (e.KeyCode == Keys.Delete)
                            {
                                if (freetextEditor.SelectionStart < freetextEditor.TextLength)
                                {
                                    freetextEditor.DeletedChar = freetextEditor.Text[freetextEditor.SelectionStart];
                                }
                            }
                            else if (freetextEditor.SelectionStart > 1)
                            {
                                freetextEditor.DeletedChar = freetextEditor.Text[freetextEditor.SelectionStart - 1];
                            }
                        }
                        // The deletion flag is set even when the box is empty.
                        freetextEditor.IsCharDeleted = true;
                        break;
                    }
                case Keys.Return:
                    {
                        freetextEditor.IsEnterKeyDown = true;
                        break;
                    }
                case Keys.Space:
                    {
                        freetextEditor.IsSpaceKeyDown = true;
                        break;
                    }
            }
        }

        private int Unscaled(int p_Value)
        {
            // The value is divided by the zoom factor and rounded with Math.Round's default
            // to-even rule. For example, 30 at zoom 2 gives 15, and 25 gives 12.5, which rounds to
            // 12.
            int result = (int)Math.Round(p_Value / this.m_Viewer.ZoomFactor, 0);
            return result;
        }

        internal void OnScaleChanged(float ratio)
        {
			// The open editor is placed again from the element's two path points, using the
			// canvas's current model-to-page mapping. The note editor is checked first.
			if( noteEditor != null )
			{
                noteEditor.Bounds =
                m_PageCanvas.ModelToPageTrsf(Global.NormalizedRectangle(noteEditorElement.Path[0], noteEditorElement.Path[1]));
			}
			else if( freetextEditor != null )
			{
                freetextEditor.Bounds =
                m_PageCanvas.ModelToPageTrsf(Global.NormalizedRectangle(noteEditorElement.Path[0], noteEditorElement.Path[1]));
			}
        }

        internal void HandleEditorReturn()
        {
            // Lets other code end note editing the same way losing focus does.
            this.noteEditor_LostFocus(null, null);
        }

        internal void HandleFreetextLostFocus()
        {
            // Lets other code end freetext editing the same way losing focus does, including
            // removing the element if it is empty.
            this.freetextEditor_LostFocus(null, null);
        }

		private void noteEditor_LostFocus(object sender, System.EventArgs e)
		{
			ClearNoteEditor();
		}

        internal bool ClearNoteEditor()
        {
            // The text is stored on noteEditorElement before the box is disposed.
            // noteEditorElement itself is not cleared, and the method returns true in every case.
            if (noteEditor != null)
			{
				noteEditorElement.Content = noteEditor.Text;
				// Cleared before Dispose: Mono raises LostFocus while destroying the focused box,
				// which came back here and disposed it again without end.
				TextBox editor = noteEditor;
				noteEditor = null;
				editor.Dispose();
			}
            return true;
        }

		private void freetextEditor_LostFocus(object sender, System.EventArgs e)
		{
			if (freetextEditor != null)
			{
				// Something happens only when an element is being created or edited. When both are
				// set and the text is empty, the new element is the one removed.
				if (m_NewAnno != null || noteEditorElement != null)
				{
					if (freetextEditor.Text.Length <= 0
						|| (m_NewAnno != null && m_NewAnno.Path.Count < 1)
						|| (noteEditorElement != null && noteEditorElement.Path.Count < 1))
					{
						// A new freetext is simply removed from its layer. An existing one first
						// raises the Deleted event, so the viewer's listeners learn of it.
						if (m_NewAnno != null)
						{
							m_NewAnno.Layer.RemoveAnnotation(m_NewAnno);
							m_NewAnno.Dispose();
							m_NewAnno = null;
						}
						else
						{
							this.m_Viewer.SendAnnoElementEvent(AnnoEvent.Deleted, noteEditorElement);
							noteEditorElement.Layer.RemoveAnnotation(noteEditorElement);
							noteEditorElement.Dispose();
							noteEditorElement = null;
						}
						m_PageCanvas.Surface.Refresh();
						// Mono raises LostFocus while destroying the focused box, which would come
						// back here and dispose it again without end.
						freetextEditor.LostFocus -= new System.EventHandler(this.freetextEditor_LostFocus);
						freetextEditor.Dispose();
						freetextEditor = null;
						return;
					}

					// The editor's final text becomes the element's content, and the element is
					// resized to the corner at Path[0] plus (LineMaxWidth, MaxHeight).
					Graphics gr = m_PageCanvas.Surface.CreateGraphics();
					gr.Transform = m_PageCanvas.CalcPageRotation(0);
					Point theBottomRightPoint;
					theBottomRightPoint = noteEditorElement.Path[0];
					theBottomRightPoint = new Point(theBottomRightPoint.X + freetextEditor.LineMaxWidth, noteEditorElement.Path[0].Y + freetextEditor.MaxHeight);
					noteEditorElement.RtfContent = freetextEditor.Rtf;
					noteEditorElement.Content = freetextEditor.Text;
					// Resize is called twice toward the same corner, first with the lower-border
					// hit and then with the right-border hit.
					noteEditorElement.AnnoHit = AnnotationHit.LowerBorderHit;
					noteEditorElement.Renderer.Resize(theBottomRightPoint);
					noteEditorElement.AnnoHit = AnnotationHit.RightBorderHit;
					noteEditorElement.Renderer.Resize(theBottomRightPoint);

					noteEditorElement.Renderer.Render(gr, false, new Rectangle() );

					// ClickDownPoint is set to (-1,-1) after the edit.
					noteEditorElement.Renderer.ClickDownPoint = new Point(-1, -1);
					this.m_Viewer.SendAnnoElementEvent(AnnoEvent.Edited, noteEditorElement);

					// The Annotations bit is added to the document's Changed flags without
					// clearing the others.
					this.m_Viewer.CurrentDocument.Changed |= ChangedType.Annotations;

					m_PageCanvas.Surface.Refresh();
					gr.Dispose();
					freetextEditor.LostFocus -= new System.EventHandler(this.freetextEditor_LostFocus);
					freetextEditor.Dispose();
					freetextEditor = null;
				}
			}
		}

        internal void AnnoFontChanged()
        {
            // A new font is built for each open editor from the engine's name, size and style,
            // with the size scaled by the current zoom factor.
            if( this.freetextEditor != null )
            {
                Font noteFont = new Font(this.m_NoteFontName,
                    Global.Scaled(m_NoteFontSize, this.m_Viewer.ZoomFactor),
                    this.m_NoteFontStyle);
                freetextEditor.AnnoFontChanged( noteFont );
            }
            if( this.noteEditor != null )
            {
                Font noteFont = new Font(this.m_NoteFontName,
                    Global.Scaled(m_NoteFontSize, this.m_Viewer.ZoomFactor),
                    this.m_NoteFontStyle);
                noteEditor.Font= noteFont;
            }
        }

        internal void AnnoForeColorChanged()
        {
            // Only an open freetext editor receives the new text colour.
            if (this.freetextEditor != null)
            {
                freetextEditor.AnnoForeColorChanged( this.fontColorNote );
            }
        }

        internal void AnnoBackColorChanged()
        {
            // Only an open freetext editor receives the new fill colour.
            if (this.freetextEditor != null)
            {
                freetextEditor.AnnoBackColorChanged( this.fillColorNote );
            }
        }

        internal Cursor GetCursor(AnnotationType p_Type, out bool success)
        {
            success = true;
            // With a stamp selected, the cursor comes from a temporary stamp element's renderer.
            // Otherwise the cursor is a cross, or an arrow while a freehand line is being drawn
            // with the button held.
            if( p_Type == AnnotationType.Stamp && this.currentStamp != null )
            {
				AnnotationElement tempAnnoElement = new AnnotationElement( AnnotationType.Stamp );
				if (this.currentStamp == null)
				{
					success = false;
					return Cursors.Cross;
				}
				((AnnotationStampRenderer)tempAnnoElement.Renderer).StampData = this.currentStamp;
				return tempAnnoElement.Renderer.Cursor;
            }
			// occures when draw freehand line and move mouse over viewer surface
			if( mousedown && this.FreeHandAnnotationDuringCreation() )
			{
				return Cursors.Arrow;
			}
			return Cursors.Cross;
        }

        internal TextBox NoteEditor
        {
            get
            {
                // Returns null whenever no note is being edited.
                return this.noteEditor;
            }
        }

		internal AlphaRichTextBox FreetextEditor
		{
			get
			{
				// Returns null whenever no freetext is being edited.
				return this.freetextEditor;
			}
		}
		#endregion
		//-------------------------------------------------------------------
        #region private members
		
		private AnnotationType m_AnnoTypeId;
		private PageCanvas m_PageCanvas = null;

		/// <summary>
		/// Every thickness defaults to 2, and the link type defaults to URI.
		/// </summary>
		private int m_LineThickness = 2;
		private int m_LineThicknessLink = 2;
		private int m_LineThicknessEllipse = 2;
		private int m_LineThicknessFreehand = 2;
		private int m_LineThicknessRectangle = 2;
		private AnnotationLinkType _linkType = AnnotationLinkType.URI;
		private LineEndingType m_beginningType = LineEndingType.None;
		private LineEndingType m_endingType = LineEndingType.None;
		/// <summary>
		/// Lines default to red, fills to yellow, blackenings to black, and note text to black.
		/// </summary>
		private Color lineColor = Color.Red;
		private Color lineColorEllipse = Color.Red;
		private Color lineColorRectangle = Color.Red;
		private Color lineColorFreehand = Color.Red;
		private Color lineFillColor = Color.Yellow;
		/// <summary>
		/// The annotation under construction between mouse down and mouse up, and across strokes
		/// for freehand. Freetext keeps it until its editor loses focus.
		/// </summary>
		private AnnotationElement m_NewAnno = null;
		private Color m_MarkerColor = Color.Yellow;
		private Color fillColorRectangle = Color.Yellow;
		private Color fillColorBlackening = Color.Black;
		private Color fillColorNote = Color.Yellow;
		private Color fillColorEllipse = Color.Yellow;
		private Color fontColorNote = System.Drawing.Color.Black;
		/// <summary>
		/// Notes and freetexts default to Arial, 12 points, regular.
		/// </summary>
		private string m_NoteFontName = "Arial";
		private string _linkTarget = "http://";
		private float m_NoteFontSize = 12.0f;
		private System.Drawing.FontStyle m_NoteFontStyle = System.Drawing.FontStyle.Regular;
		/// <summary>
		/// The element open in the note editor or the freetext editor. The freetext handlers read
		/// and update its line list.
		/// </summary>
		private AnnotationElement noteEditorElement = null;
		private TextBox noteEditor = null;
		private AlphaRichTextBox freetextEditor = null;
		private StampData currentStamp = null;
        /// <summary>
        /// True between OnMouseDown and OnMouseUp.
        /// </summary>
        private bool mousedown = false;
        private Viewer m_Viewer;
		private string m_StampID = "";
		private string m_DocIdent = "";
        #endregion
		
	}
}
