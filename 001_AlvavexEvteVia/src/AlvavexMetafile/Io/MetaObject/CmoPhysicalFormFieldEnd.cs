namespace Alvavex.EvteVia.AlvavexMetafile.Io.MetaObject
{
	/// <summary>
	/// Ends the records of a CmoPhysicalFormField; no data follows the id.
	/// </summary>
	internal sealed class CmoPhysicalFormFieldEnd : MetaObject
	{
		internal override METAID GetId()
		{
			return METAID.ENDPHYSICALFORMFIELD;
		}

		internal override int Read(MetaFileStream a_InputStream, int a_MaxDataLength)
		{
			return 0;
		}

		internal override void Render(IMetaFileRenderer a_Renderer)
		{
		}
	}
}
