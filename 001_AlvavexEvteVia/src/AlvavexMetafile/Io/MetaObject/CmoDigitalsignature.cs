/*
 * Reads a digital-signature record from a metafile stream as three UTF strings, Type, Filter and
 * SubFilter in that order, and draws nothing when rendered.
 */
using System;

namespace Alvavex.EvteVia.AlvavexMetafile.Io.MetaObject
{
	class CmoDigitalSignature : MetaObject
	{
		#region member field and properties

		internal String Type;

		internal String Filter;

		internal String SubFilter;

		#endregion

		#region methods

		internal override METAID  GetId()
		{
			return METAID.DIGITALSIGNATURE;
		}

		internal override int Read(MetaFileStream a_InputStream, int a_MaxDataLength)
		{
			Type = a_InputStream.ReadUTF();
			Filter = a_InputStream.ReadUTF();
			SubFilter = a_InputStream.ReadUTF();
			// Returns 12 plus the three string lengths: for lengths 3, 5 and 0 that is 12 + 8 =
			// 20.
			return 0x0c + Type.Length + Filter.Length + SubFilter.Length;
		}

		internal override void Render(IMetaFileRenderer a_Renderer)
		{
		}


		#endregion
	}
}
