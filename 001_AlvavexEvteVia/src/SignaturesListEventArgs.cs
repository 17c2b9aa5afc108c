/*
 * Holds a logical form field with its page and number, each set once by the constructor and
 * exposed only through getters.
 */
namespace Alvavex.EvteVia
{
	public class SignaturesListEventArgs
	{
		public SignaturesListEventArgs(LogicalFormField field, int page, int num)
		{
			m_field = field;
			m_page = page;
			m_num = num;

		}
		private LogicalFormField m_field;
		public LogicalFormField @field
		{
			get { return m_field; }
		}

		private int m_page;
		public int Page
		{
			get { return m_page; }
		}
		private int m_num;
		public int Num
		{
			get
			{
				return m_num;
			}
		}
	}
}
