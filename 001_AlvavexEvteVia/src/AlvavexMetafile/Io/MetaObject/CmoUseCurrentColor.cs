// Alvavex namespace
namespace Alvavex.EvteVia.AlvavexMetafile.Io.MetaObject
{
	/// <summary>Dieses MetaObjekt definiert das use current color.</summary>
	internal class CmoUseCurrentColor : MetaObject
	{
		/// <summary>Liefert METAID.USECURRENTCOLOR.</summary>
		internal override MetaObject.METAID GetId()
		{
			return MetaObject.METAID.USECURRENTCOLOR;
		}
		/// <summary>Liest vom MetaFileStream.</summary>
		internal override int Read(MetaFileStream a_InputStream, int a_MaxDataLength)
		{
			// The record carries one integer. It is read only to advance the stream and is then
			// discarded.
			a_InputStream.ReadInt();
			return 4;
		}
		/// <summary>Ruft auf Render.Usecurrentkolor über MetaFileBuffer.</summary>
		internal override void Render(IMetaFileRenderer a_Renderer)
		{
			// No stored state is needed; the renderer gets a call with no arguments.
			a_Renderer.UseCurrentColor();
		}
	}
}
