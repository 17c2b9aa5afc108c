// Stand-in for the Elegant.Ui ribbon library (a library no registry serves): named commands that
// ribbon buttons execute by their CommandName.
using System;
using System.Collections.Generic;

namespace Elegant.Ui
{
	public delegate void CommandExecutedEventHandler(object sender, CommandExecutedEventArgs e);
	public delegate void CommandDataEventHandler(object sender, CommandDataEventArgs e);

	public class CommandExecutedEventArgs : EventArgs
	{
		public CommandExecutedEventArgs(Command command, object invoker) { Command = command; Invoker = invoker; }
		public Command Command { get; private set; }
		/// <summary>The control that executed the command, or null when code did.</summary>
		public object Invoker { get; private set; }
	}

	public class CommandDataEventArgs : EventArgs
	{
		public CommandDataEventArgs(object oldData) { OldData = oldData; }
		public object OldData { get; private set; }
	}

	/// <summary>A named command; controls whose CommandName matches execute it and follow its Enabled/Pressed state.</summary>
	public class Command
	{
		private static readonly Dictionary<string, Command> s_commands = new Dictionary<string, Command>();
		private static readonly Dictionary<string, List<System.Windows.Forms.Control>> s_bound = new Dictionary<string, List<System.Windows.Forms.Control>>();
		private bool m_Enabled = true;
		private bool m_Pressed;

		public Command(string name)
		{
			Name = name;
			s_commands[name] = this;
		}

		public string Name { get; private set; }

		public event CommandExecutedEventHandler Executed;
		public event CommandDataEventHandler DataChanged;

		public static Command Find(string name)
		{
			Command c;
			return name != null && s_commands.TryGetValue(name, out c) ? c : null;
		}

		public void Execute()
		{
			Execute(null);
		}

		public void Execute(object invoker)
		{
			if (m_Enabled && Executed != null)
				Executed(this, new CommandExecutedEventArgs(this, invoker));
		}

		public void ChangeData(object oldData)
		{
			if (DataChanged != null)
				DataChanged(this, new CommandDataEventArgs(oldData));
		}

		public bool Enabled
		{
			get { return m_Enabled; }
			set { m_Enabled = value; foreach (System.Windows.Forms.Control c in BoundControls(Name)) c.Enabled = value; }
		}

		public bool Pressed
		{
			get { return m_Pressed; }
			set
			{
				m_Pressed = value;
				foreach (System.Windows.Forms.Control c in BoundControls(Name))
				{
					if (c is ButtonCore) ((ButtonCore)c).Pressed = value;
					else if (c is System.Windows.Forms.CheckBox) ((System.Windows.Forms.CheckBox)c).Checked = value;
				}
			}
		}

		internal static void Bind(System.Windows.Forms.Control control, string oldName, string newName)
		{
			if (!string.IsNullOrEmpty(oldName) && s_bound.ContainsKey(oldName))
				s_bound[oldName].Remove(control);
			if (string.IsNullOrEmpty(newName))
				return;
			if (!s_bound.ContainsKey(newName))
				s_bound[newName] = new List<System.Windows.Forms.Control>();
			s_bound[newName].Add(control);
			control.Disposed += delegate { s_bound[newName].Remove(control); };
			Command c = Find(newName);
			if (c != null && !c.Enabled)
				control.Enabled = false;
		}

		private static List<System.Windows.Forms.Control> BoundControls(string name)
		{
			List<System.Windows.Forms.Control> list;
			return s_bound.TryGetValue(name, out list) ? new List<System.Windows.Forms.Control>(list) : new List<System.Windows.Forms.Control>();
		}
	}
}
