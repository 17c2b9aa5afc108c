/*
 * A push-button form field that holds no value. Mouse down and up only set and clear Pressed.
 * ChangeState checks style and leave-event approval before it switches Mode and raises the enter
 * and state-changed events.
 */
using System.Windows.Forms;

namespace Alvavex.EvteVia
{
	/// <summary>
	/// Summary description for FormFieldPushbutton.
	/// </summary>
	public class FormFieldPushbutton : FormFieldButtonBase
	{
		public FormFieldPushbutton()
		{
		}

		protected override void InitControl(Control parent)
		{
		}

		public override IFormField Copy()
		{
			FormFieldPushbutton b = new FormFieldPushbutton();
			CopyData(b);
			return b;
		}

		private void DrawAppearances() {
		}

		public override string GetValue()
		{
			// Because this is empty, every FieldEventArgs built in ChangeState carries an empty
			// value.
			return "";
		}

		/// <summary>
		/// Wird verwendet, um den Wert an das Formularfeld zu übergeben.
		/// </summary>
		/// <param name="a_Value">
		/// Der Wert des Formularfelds.
		/// </param>
		
		public override void SetValue(string a_Value) {
		}

		public override bool OnMouseDown(int x, int y)
		{
			// Both mouse handlers return true, reporting the event as handled.
			Pressed = true;
			return true;
		}

		public override bool OnMouseUp(int x, int y)
		{
			Pressed = false;
			return true;
		}

		public override bool OnMouseEnter()
		{
			return false;
		}

		public override bool OnMouseExit()
		{
			return false;
		}
		public override bool OnKeyPressed(Keys key)
		{
			return false;
		}

		public override bool ChangeState(FormFieldMode state)
		{
			// A read-only style reports success without changing Mode or raising any event.
			if ((Style.ReadOnly == true))
			{
				return true;
			}

			if (state == Mode)
			{
				return true;
			}
			// Switching to ReadOnly needs the leave handler's approval; a false result aborts and
			// leaves Mode unchanged.
			if (state == FormFieldMode.ReadOnly)
			{
				if (OnFieldLeave(new FieldEventArgs(Name, GetValue())) == false)
				{
					return false;
				}
			}
			// Mode is updated before the enter and state-changed events are raised.
			Mode = state;
			if (state == FormFieldMode.Edit)
			{
				OnFieldEnter(new FieldEventArgs(Name, GetValue()));
			}
			OnFieldStateChanged(new FieldEventArgs(Name, GetValue()));

			return true;
		}
	}
}
