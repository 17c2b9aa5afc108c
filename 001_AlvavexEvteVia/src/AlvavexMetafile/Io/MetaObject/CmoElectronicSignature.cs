/*
 * Holds one electronic-signature record of the metafile. Read fills the fields from the stream in
 * a fixed order and reports a data length, and Render later hands the stored values to the
 * renderer's ElectronicSignature call. Read has to run before Render, since the fields start out
 * with default values.
 */
namespace Alvavex.EvteVia.AlvavexMetafile.Io.MetaObject
{
	/// <summary>
	/// CmoElectronicSignature.
	/// </summary>
	internal sealed class CmoElectronicSignature : MetaObject
	{
        //--------------------------------------------------------------------
		// Render
		//--------------------------------------------------------------------
		internal override void Render(IMetaFileRenderer a_Renderer)
		{	
            a_Renderer.ElectronicSignature(
                m_Pfad,
                m_X,
                m_Y,
                m_SpicwgoalPlusscaleX,
                m_SpicwgoalPlusscaleY,
                m_Index,
                m_RequiredElecSign
                );
		}

		//--------------------------------------------------------------------
		// GetId
		//--------------------------------------------------------------------
		internal override MetaObject.METAID GetId()
		{
		    return MetaObject.METAID.ELECTRONICSIGNATURE;
		}

		//--------------------------------------------------------------------
		// Read
		//--------------------------------------------------------------------
		internal override int Read(MetaFileStream a_InputStream, int a_MaxDataLength)
		{
            // The read order (index, path, X, Y, the two scale values, then the flag) follows the
            // record layout in the stream, and changing it would misread every later field.
            m_Index = a_InputStream.ReadInt();
 
            m_Pfad = a_InputStream.ReadUTF();
            m_X = a_InputStream.ReadInt();
            m_Y = a_InputStream.ReadInt();

            m_SpicwgoalPlusscaleX = a_InputStream.ReadInt();
            m_SpicwgoalPlusscaleY = a_InputStream.ReadInt();
            m_RequiredElecSign = a_InputStream.ReadBoolean();

            // For a path of 10 characters this returns 6*4 + 10 + 4 = 38.
            return 6*4 + m_Pfad.Length + 4;
		}

        internal string m_Pfad;
        internal int m_X;
        internal int m_Y;
        internal int m_SpicwgoalPlusscaleX;
        internal int m_SpicwgoalPlusscaleY;
        internal int m_Index;
        internal bool m_RequiredElecSign;
    }
}
