namespace Alvavex.EvteVia
{
	/// <summary>
	/// Kind of a form field action, as the metafile's action record gives it.
	/// </summary>
	public enum ActionType
	{
	}

	/// <summary>
	/// Event of a form field that triggers an action.
	/// </summary>
	public enum ActionTriggerType
	{
		ChangeValue,
		LoseFocus,
		BeforeFormat
	}

	/// <summary>
	/// An action of a form field: on its trigger it runs the command (one per option name) that
	/// the map record after the action gave.
	/// </summary>
	internal class Action
	{
		internal Action(FormField a_Field, ActionTriggerType a_Trigger, ActionType a_Type)
		{
			Trigger = a_Trigger;
		}

		internal ActionTriggerType Trigger { get; private set; }

		/// <summary>
		/// Option names of the map, e.g. the script language.
		/// </summary>
		internal string[] Option { get; set; }

		/// <summary>
		/// Option values of the map, e.g. the script.
		/// </summary>
		internal string[] Command { get; set; }

		/// <summary>
		/// Runs the action for the field. The commands are document scripts (validation,
		/// formatting); the viewer has no script engine, so no command vetoes and the action
		/// succeeds.
		/// </summary>
		internal bool Execute(Viewer a_Viewer)
		{
			Logger.GetGUILogger().Debug("Form field action " + Trigger + " not run: no script engine for " +
				(Command == null ? 0 : Command.Length) + " command(s)");
			return true;
		}
	}
}
