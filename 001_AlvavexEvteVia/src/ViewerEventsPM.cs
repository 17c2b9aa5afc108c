/*
 * A part of ViewerFrame that declares shared viewer data: a static ascending table of thirteen
 * zoom percentages from 10 to 3200, a static shared-memory slot, a progress command enum, and
 * delegate types whose signatures match status-text, progress and event handlers.
 * ViewerFrameHelperEventArgs carries an event type, an item and a value, plus a writable
 * ReturnValue.
 */
namespace Alvavex.EvteVia
{
using System;
using System.Windows.Forms;
using System.Runtime.CompilerServices;
/// <summary>
/// Summary description for ViewerFrame.
/// </summary>
public partial class ViewerFrame : Form
{
	/// Declaration Section
	internal static float[] m_ZoomVisibleFaktors = new float[] {10.0F,25.0F,50.0F,75.0F,100.0F,125.0F,150.0F,200.0F,400.0F,800.0F,1600.0F,2400.0F,3200.0F};
	/// <summary>
	/// Static, so every ViewerFrame instance shares this one slot; it starts null.
	/// </summary>
	internal static Alvavex.Service.IPC.MemoryMappedFile SharedMemory = null;

	private enum ProgressCommand
	{
		/// <summary>
		/// Unknown is the enum default, so an unset ProgressCommand reads as Unknown.
		/// </summary>
		Unknown = 0,
		Hide = 1,
		Show = 2,
		Step = 3,
	}

	private delegate void SetLabelStatusTextDelegate(string p_text);
	private delegate void SetProgressValueDelegate(ProgressCommand cmd, int pagenr, int pagecount);
	private delegate void _viewer_OnUIEventDelegate(object sender, ViewerEventArgs e);
	private delegate void m_Eventargs(object sender, System.EventArgs e);

	private void toggleButtonMouseCommandMode_Click(object sender, System.EventArgs e)
	{
		// The mouse command toggle puts the viewer into mode None.
		_viewer.ViewerMode = ViewerMode.None;
	}
}
public class ViewerFrameHelperEventArgs : System.EventArgs
{
	private ViewerFrameHelperEventType m_EventType;
	private System.Object m_Item;
	private System.Object m_Value;
	private System.Object m_ReturnValue;
	/// <summary>
	/// Determines if the PDF viewer pops up over other applications on open, default is yes
	/// </summary>
	private bool _bringToFrontOnOpen = true;
	public ViewerFrameHelperEventArgs(ViewerFrameHelperEventType p_eventType, System.Object p_item, System.Object p_value)
	{
		this.m_EventType = p_eventType;
		this.m_Item = p_item;
		this.m_Value = p_value;
	}
	public ViewerFrameHelperEventType EventType
	{
		get
		{
			return m_EventType;
		}
		set
		{
			m_EventType = value;
		}
	}
	public System.Object Item
	{
		get
		{
			return m_Item;
		}
		set
		{
			m_Item = value;
		}
	}
	public System.Object Value
	{
		get
		{
			return m_Value;
		}
		set
		{
			m_Value = value;
		}
	}
	/// <summary>
	/// The constructor leaves this null. Because the args object is passed by reference, a receiver
	/// can set this value and the raiser can read it after the event.
	/// </summary>
	public System.Object ReturnValue
	{
		get
		{
			return m_ReturnValue;
		}
		set
		{
			m_ReturnValue = value;
		}
	}
}
}
