/*
 * Carries either a page number or drag-over flags, depending on which constructor is used; the
 * fields the chosen constructor does not set keep their defaults of 0 and false.
 */
namespace Alvavex.EvteVia
{
using System;
public class ThumbnailEventArgs : System.EventArgs
{
	private int m_PageNr;
	private bool before;
	private bool _dragOverSource;
	public ThumbnailEventArgs(int p_PageNr)
	{
		this.m_PageNr = p_PageNr;
	}
	/// <summary>
	/// PageNr stays 0 for args built this way.
	/// </summary>
	public ThumbnailEventArgs(bool before, bool dragOverSource)
	{
		this.before = before;
		_dragOverSource = dragOverSource;
	}
	public int PageNr
	{
		get
		{
			return m_PageNr;
		}
	}
	/// <summary>
	/// tops area of thumbnail in montage (only used for MontageOrder)
	/// </summary>
	public bool TopArea
	{
		get
		{
			return before;
		}
	}
	public bool DragOverSource
	{
		get
		{
			return _dragOverSource;
		}
	}
}
}
