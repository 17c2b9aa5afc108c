using System;
using System.Reflection;
using System.Text;
using System.Collections;

namespace Alvavex.EvteVia.AlvavexMetafile.Io.MetaObject
{
	/// <summary>
	///	Abstract superclass of all meta objects.
	///	
	/// </summary>
	internal abstract class MetaObject
	{
		// Constants needet for reading or specifiing meta objects
		internal const int METAFILE_SPECIFICATION_51 = 0x05000000;
		/// <summary>
		/// Each version is packed as major in the top byte and minor in the second byte, so 5.2 is
		/// 0x05000200.
		/// </summary>
		internal const int METAFILE_SPECIFICATION_52 = 0x05000200;
		internal const int METAFILE_SPECIFICATION_53 = 0x05000300;
		// Last value is reserved for PDF
		internal const int METAFILE_SPECIFICATION_PDF = 0x05000301;

		// Data size definitions
		internal const byte SIZE_BYTE = 1;
		internal const byte SIZE_CHAR = 1;
		internal const byte SIZE_SHORT = 2;
		internal const byte SIZE_INT = 4;
		internal const byte SIZE_BOOL = 4;
		/// <summary>
		/// A LONG takes four bytes here, the same size as INT.
		/// </summary>
		internal const byte SIZE_LONG = 4;
		internal const byte SIZE_FLOAT = 4;
		internal const byte SIZE_DOUBLE = 8;


		// String encoding
		internal const string ENCODING_UNICODE_LITTLE_NAME = "UnicodeLittle";
		// Character set
		internal const short CHARSET_ANSI = 0;										
		internal const short CHARSET_DEFAULT = 1;						
		internal const short CHARSET_SYMBOL = 2;								

		// Known objects
		internal const int METAID_UNKNOWN = 0xFF;

		/// <summary>
		/// Meta ids are fixed and are designed as public byte.
		/// The types are in a list at the bottom of this class.
		/// </summary>
		internal abstract METAID GetId();

		/// <summary>
		/// Read the next meta object from a Meta File Stream.
		/// </summary>
		/// <param name="inputStream">The filestream to read from.</param>
		/// <param name="a_MaxDataLength">The maximum length of rest of the data.</param>
		/// <returns>Readed data length</returns>
		internal abstract int Read(MetaFileStream inputStream, int a_MaxDataLength);

		/// <summary>
		/// Prints the object on the graphical device
		/// </summary>
		/// <param name="a_Renderer">Rendering device</param>
		internal abstract void Render(IMetaFileRenderer a_Renderer);

		/// <summary>
		/// Returns a readable String version of this MetaObject.
		/// </summary>
		internal string ToString()
		{
			// Builds a debug dump using reflection, and all failures are swallowed so a partial
			// string can still come back.
			Type myType = this.GetType();
			FieldInfo[] fields;
			StringBuilder myBuf = new StringBuilder();
			String sep = "\n";
			
			try 
			{
				myBuf.Append(myType.Name);
				myBuf.Append(sep);
				// GetFields with no arguments returns only public fields, so the internal m_
				// fields of the subclasses are not listed.
				fields = myType.GetFields();
				myBuf.Append(sep);
				for (int i=0; i<fields.Length; i++) 
				{
					myBuf.Append(fields[i].Name + ": ");
					// This holds the FieldInfo itself rather than the field's value, so the array
					// branch below is never taken and the member description is printed.
					Object fieldValue = fields[i];
					if (fieldValue != null) 
					{
						if (fieldValue.GetType().IsArray) 
						{
							Array arr =  ((Array) fieldValue);
							int len = arr.Length;
							myBuf.Append("{");
							// walk through array
							int cnt=0;
							IEnumerator myEnumerator = arr.GetEnumerator();
							// Arrays with 101 or more elements print no items at all, only the
							// empty braces.
							while(myEnumerator.MoveNext() && (len < 101))
							{
								myBuf.Append(myEnumerator.ToString());
								if (cnt == (len-1))
								{
									// No separator is added after the last item, so three items
									// print as "{a, b, c}".
									myBuf.Append("");
								}
								else
								{
									myBuf.Append(", ");
								}
								cnt++;
							}
							myBuf.Append("}");
						}
						else // ordinary object
						{
							myBuf.Append(fieldValue.ToString());
						}
					}
					myBuf.Append(sep);
				}
				// The hash code is included so that two dumps with the same field text can still
				// be told apart.
				myBuf.Append("OBJECT HASHCODE: " + this.GetHashCode());
				myBuf.Append(sep);
				myBuf.Append(sep);
			}
			catch {}
			return myBuf.ToString();
		}
		
		///<summary>
		/// Returns deep clone of current object, NOT including content of reference types
		///</summary>
		internal Object Clone() 
		{
			return this.MemberwiseClone();
		}

		/// <summary>
		/// Since there are about 90 different MetaObjects our list,
		/// it makes sense to collect the different types in a list to keep it
		/// readable. You could also say all this used stuff for data types.
		/// </summary>
		internal enum METAID : int
		{
			WRITETEXT						= 1,          // Text write (std)             
			LOGFONT							= 2,          // Font selection (std)         
			MOVETO							= 3,	      // Line move to (std)           
			DRAWLINETO						= 4,          // Line draw line to (std)      
			SHOWBITMAP						= 5,	      // Bitmap Show (std)            
			BITMAPWIN						= 6,	      // Windows bitmap               
			BITMAPWINCOLOR					= 7,          // Windows bitmap with color    
			BITMAPBINAER					= 8,	      // binary bitmap                
			STARTPAGE						= 9,	      // new page                     
			USEFONT							= 10,         // use selected font            
			FILLRECT						= 11,         // select brush, draw rect      
			FRAMERECT						= 12,     	  // select pen only, draw rect   
			XYOFFSET						= 13,         // offset for all following x,y 
			OS2RULE							= 14,         // now arrows in OS2            
			OS2USEFONT						= 15,         // font for OS2 without Pfad    
			OS2FRAMEREGION					= 16,         // viv.Region in OS2            
			OS2USEPEN						= 17,	      // Line style and color for OS  
			OS2USEBRUSH						= 18,         // brush and text color OS2     
			OS2LINETO						= 19,	      // draw line                    
			BITMAPPFAD						= 20,	      // Bitmap with path (std)       

			METAFILEPFAD					= 21,	      // Metafile with path (std)     
			METAFILEOBJECT					= 22,	      // Metafile instead of Bitmap   
			PATBLTOBJECT					= 23,	      // fill area with brush         
			// Uses the brush pattern currently selected into the device context to fill          
			// the destination rectangle, combining the brush pattern with the destination pixels 
			// using a specified raster operation.                                                
			TEXTCOLOR						= 24,	      // text color                   
			EXCLUDECLIPREGION				= 25,	      // exapmle Form-filed number(exclude)
			ELLIPSE							= 26,	      // example Ellipse              
			POLYLINE						= 27,	      // polyline	                    
			STARTDOC2						= 28,	 	  // start doc angle,.., azim     
			NEXTDOCU						= 29,	      // NextDocuInsert               
			FILENAMEO						= 30,	      // open filename                
			PARAMETERFILE					= 31,	      // parameter file               
			HYPERLINKOBJ					= 32,	      // 4? characters, type + data   
			POLYGON							= 33,	      // polygon                      
			TEXTCOLOR2						= 34,	      // other text color             
			WRITETEXTRECT					= 35,         // text in rect (left:-1) clipped
			PIE								= 36,	      // PIE pie, endX, endY, Win 3.0 
			DRIVDATAOBJ						= 37,         // driver data (OS2)            
			FORMTEXT						= 38,	      // Text Form                    
			FORMCHECKBOX					= 39,	      // CheckBox Kreuz Form          
			FORMDROPDOWNTEXT				= 40,	      // Drop Down for object in Row  
			FORMDROPDOWNLIST				= 41,	      // DropDown list for checkbox (date, times in row) 
			BEGINRICHEDITTEXT				= 42,	      // ausgewähltes Zeichendefinitionsteil von RT-Writer
			ENDRICHEDITTEXT					= 43,	      // File für gefaxte Dateien     
			RTFPASSAGE						= 44,	      // Absatz in gewähltem Zeilenbreite
			RTFHEADER						= 45,	      // RTF-Header für den folgenden Absatz
			FONTMETRICSO					= 46,	      // gewählte Schriftbreite für Zeichen
			ELECTRONICSIGNATURE				= 47,         // electronic signature
			POLYBEZIER						= 48,	      // Polybezier               

			JPEGBINAER						= 49,	      // JPEG binary
			CIBFILLIN						= 50,	      // ALVAVEX fill in text
			BEGINPATH						= 51,	      // Beginning of a new path
			ENDPATH							= 52,	      // End of a path
			ENDSUBPATH						= 53,	      // End of subpath
			UNICODETEXT						= 54,	      // Unicode text
			POLYBEZIERTO					= 55,	      // Draw a polybezier from the current position
			POLYLINETO						= 56,	      // Draw a polyline from the current position

			EXTTEXTOUT						= 57,	      // Like W32-Function EXTTEXTOUT
			DOCPROPERTY						= 58,		  // Embedded document property
			LOGICALFORMFIELD				= 59,		  // Embedded Form Field
			PHYSICALFORMFIELD				= 60,		  // Embedded Form Field
			GRAPHICSBLOCK					= 61,		  // Graphics block
			BEGINFONT						= 62,		  // Begin font definition block
			FONTCHAR						= 63,		  // Define a character in a font
			ENDFONT							= 64,		  // End of font block
			USECURRENTCOLOR					= 65,		  // Use color defined by last text color call
			BITMAPTRANSPARENCY				= 66,		  // Transparency mode for image
			EXTTEXTOUTUNICODE				= 67,         // Like W32-Function EXTTEXTOUT as UNICODE
			RESETCLIPPINGPATH				= 68,		  // Clear the current clipping path
			DOCBEGIN						= 69,		  // Document begin
			DOCEND							= 70,		  // Document end
			EXTTEXTOUT2						= 71,		  // Varian of EXTTEXTOUT with customizable character placement

			METAINFORMATION					= 72,		  // Meta infomations function
			ACTION							= 73,		  // PDF Action definition
			MAP								= 74,		  // Imagemap information
			PDFPERMISSIONS					= 75,		  // PDF Permissions
			ENDPHYSICALFORMFIELD			= 76,		  // Physical Form Field End
			EMFGRAPHICSBLOCK				= 77,		  // EMF Graphics Block
			ENDPAGE							= 78,		  // Ends a previous started page          

			ANNOTATION						= 79,		  // PDF Annotation
			OUTLINE							= 80,		  // PDF Outline
			EMBEDDEDFILE					= 81,		  // Embedded File
			DASHPATTERN						= 82,		  // Pen dash pattern setting (OS2 only)
			CIBFORMFIELD					= 83,		  // ALVAVEX special FormField Object
			DIGITALSIGNATURE				= 84, 		  // Digital signature field
			ALVAVEX_LAYER						= 85,         // ALVAVEX Layer Array
			VARIABLES						= 86,         // ALVAVEX variables data with correlation to layers
			CIBFONTMETRICS					= 87,         // ALVAVEX font metrics data
			XFDF							= 88,		  // Import Form Data - Data 
			PAGEINFO						= 89,		  // Page Konfiguration Infos
			TEXTRECT						= 90,         // bounding rectangle for text pieces
			EXTERNALIMAGE                   = 91,         // required media beyond the metafile
			/// <summary>
			/// This must stay last and equal to the highest id plus one, because it is used as the
			/// count of values.
			/// </summary>
			METAOBJECTS_COUNT				= 92,		  // calculated number of enumeration values
		}
	}
}
