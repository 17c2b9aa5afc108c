// Alvavex namespace
namespace Alvavex.EvteVia.AlvavexMetafile.Io.MetaObject
{
	/// <summary>Dieses MetaObjekt lädt die Bitmap von einem Pfad.</summary>
	internal sealed class CmoBitmapPfad : MetaObject
	{
		/// <summary>Dateiname</summary>
		internal string m_pfad;
		/// <summary>X-Ordinate</summary>
		internal int m_X;
		/// <summary>Y-Ordinate</summary>
		internal int m_Y;
		/// <summary>Skalierung des Bildes horizontal</summary>
		internal int m_spicwgoalPlusscaleX;
		/// <summary>Skalierung des Bildes vertikal</summary>
		internal int m_spicwgoalPlusscaleY;

		/// <summary>Liefert METAID.BITMAPPFAD.</summary>
		internal override MetaObject.METAID GetId()
		{
			return MetaObject.METAID.BITMAPPFAD;
		}

		/// <summary>Ruft auf Render.BitmapPfad über MetaFileBuffer.</summary>
		internal override void Render(IMetaFileRenderer a_Renderer)
		{
			// Passes the path, the position and both scale values in the same order they were
			// read.
			a_Renderer.BitmapPfad(m_pfad, m_X, m_Y, m_spicwgoalPlusscaleX, m_spicwgoalPlusscaleY);
		}
		/// <summary>Liest vom MetaFileStream.</summary>
		internal override int Read(MetaFileStream a_InputStream, int a_MaxDataLength)
		{
			// The path string is read first, then four integers; this order must match the record
			// layout.
			m_pfad = a_InputStream.ReadUTF();
			m_X = a_InputStream.ReadInt();
			m_Y = a_InputStream.ReadInt();
			m_spicwgoalPlusscaleX = a_InputStream.ReadInt();
			m_spicwgoalPlusscaleY = a_InputStream.ReadInt();
			// Counts 4 bytes for each of the four integers, 4 more for the string prefix, and the
			// path length. Example: a path of 10 characters gives 10 + 20 = 30.
			return (m_pfad.Length + (4 * 5));
		}
	}
}
