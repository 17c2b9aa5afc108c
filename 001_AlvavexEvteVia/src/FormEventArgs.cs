using System;

namespace Alvavex.EvteVia
{
	/// <summary>
	/// Event data for a form field, with an option to cancel the action.
	/// </summary>
	public class FormEventArgs : EventArgs
	{
		private Boolean m_Cancel;
		private FormField m_field;

		/// <summary>
		/// Cancel starts as false, so the action goes ahead unless a handler sets it.
		/// </summary>
		public FormEventArgs(FormField field)
		{
			m_field=field;
		}

		public Boolean Cancel
		{
			get
			{
				return m_Cancel;
			}
			set
			{
				m_Cancel=value;
			}
		}

		public FormField Field
		{
			get
			{
				return m_field;
			}
			set
			{
				m_field=value;
			}
		}
	}
}
