namespace Alvavex.EvteVia.AlvavexMetafile.Io.MetaObject
{
	/// <summary>
	/// Action of the form field created last, with the event that triggers it. Its parameters
	/// follow in a CmoMap record.
	/// </summary>
	internal sealed class CmoAction : MetaObject
	{
		internal ActionType m_Type;
		internal ActionTriggerType m_Trigger;

		internal override METAID GetId()
		{
			return METAID.ACTION;
		}

		internal override int Read(MetaFileStream a_InputStream, int a_MaxDataLength)
		{
			m_Type = (ActionType)a_InputStream.ReadInt();
			m_Trigger = (ActionTriggerType)a_InputStream.ReadInt();
			return 2 * 4;
		}

		internal override void Render(IMetaFileRenderer a_Renderer)
		{
			a_Renderer.Action(m_Type, m_Trigger);
		}
	}
}
