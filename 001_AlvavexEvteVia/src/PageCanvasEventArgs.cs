/*
 * Carries an X/Y integer point for page canvas events. Both values are set once in the constructor
 * and are read-only after that.
 */
using System;

namespace Alvavex.EvteVia
{
	public class PageCanvasEventArgs : System.EventArgs
	{
		private int m_x;
		private int m_y;

		public PageCanvasEventArgs(int p_x, int p_y)
		{
			m_x = p_x;
			m_y = p_y;
		}

		public int X
		{
			get {return m_x;}
		}

		public int Y
		{
			get {return m_y;}
		}
	}
}
