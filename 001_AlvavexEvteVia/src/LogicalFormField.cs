using System;
using System.Collections.Generic;
using Alvavex.EvteVia.AlvavexMetafile.Io.MetaObject;

namespace Alvavex.EvteVia
{
	/// <summary>
	/// Occurs when a physical form field (widget) was added to a logical form field.
	/// </summary>
	public delegate void AddPhysicalFormFieldEventHandler(object sender, AddPhysicalFormFieldEventArgs e);

	/// <summary>
	/// Carries the physical form field that was added to its logical form field.
	/// </summary>
	public class AddPhysicalFormFieldEventArgs : EventArgs
	{
		private IFormField m_PhysicalFormField;

		public AddPhysicalFormFieldEventArgs(IFormField physicalFormField)
		{
			m_PhysicalFormField = physicalFormField;
		}

		public IFormField PhysicalFormField
		{
			get { return m_PhysicalFormField; }
		}
	}

	/// <summary>
	/// The logical form field (the field dictionary of the PDF): name, type, states, options and the
	/// value shared by all of its physical fields (widgets).
	/// <para>Built from a CmoLogicalFormField record. Its options are read by name: "Value" is the
	/// field value, each "State" is one state (export) name, each "Option" one display option.</para>
	/// </summary>
	public class LogicalFormField
	{
		private string m_Name = "";
		private LogicalFormfieldType m_Type = LogicalFormfieldType.None;
		private string[] m_States = new string[0];
		private string[] m_Options = new string[0];
		private string m_Value = "";
		private List<IFormField> m_PhysicalFormFields = new List<IFormField>();

		public LogicalFormField()
		{
		}

		internal LogicalFormField(CmoLogicalFormField p_Record)
		{
			m_Name = p_Record.m_Name;
			m_Type = p_Record.Type;
			List<string> states = new List<string>();
			List<string> options = new List<string>();
			if (p_Record.m_OptionNames != null)
			{
				for (int i = 0; i < p_Record.m_OptionNames.Length; i++)
				{
					switch (p_Record.m_OptionNames[i])
					{
						case "Value":
							m_Value = p_Record.m_OptionValues[i];
							break;
						case "State":
							states.Add(p_Record.m_OptionValues[i]);
							break;
						case "Option":
							options.Add(p_Record.m_OptionValues[i]);
							break;
					}
				}
			}
			m_States = states.ToArray();
			m_Options = options.ToArray();
		}

		public string Name
		{
			get { return m_Name; }
			internal set { m_Name = value; }
		}

		public LogicalFormfieldType Type
		{
			get { return m_Type; }
			internal set { m_Type = value; }
		}

		/// <summary>
		/// The state (export) names; for buttons the first one is the off state.
		/// </summary>
		public string[] States
		{
			get { return m_States; }
			internal set { m_States = value; }
		}

		/// <summary>
		/// The display options of a list or combo box, parallel to <see cref="States"/>.
		/// </summary>
		public string[] Options
		{
			get { return m_Options; }
			internal set { m_Options = value; }
		}

		/// <summary>
		/// The pages of the physical fields, comma separated in the order they were added.
		/// </summary>
		public string Pages
		{
			get
			{
				string pages = "";
				foreach (IFormField physical in m_PhysicalFormFields)
					pages += (pages.Length == 0 ? "" : ",") + physical.Page;
				return pages;
			}
		}

		public bool IsSignature
		{
			get { return m_Type == LogicalFormfieldType.Signature || m_Type == LogicalFormfieldType.AlvavexSignature; }
		}

		public IEnumerable<IFormField> PhysicalFormFields
		{
			get { return m_PhysicalFormFields; }
		}

		/// <summary>
		/// The stored value, as the physical fields and the form data exchange it.
		/// </summary>
		internal string Value
		{
			get { return m_Value; }
			set { m_Value = value; }
		}

		/// <summary>
		/// Returns the value. With p_Raw the stored value is returned as it is; otherwise it is mapped
		/// to one of the two button states: an empty value, "Off" or the off state give p_Off, any
		/// other value gives p_On.
		/// </summary>
		public string GetValue(bool p_Raw, string p_On = null, string p_Off = null)
		{
			if (p_Raw)
				return m_Value;
			if (String.IsNullOrEmpty(m_Value) || m_Value == "Off" || m_Value == p_Off)
				return p_Off;
			return p_On;
		}

		/// <summary>
		/// Fires after a physical field was added, see <see cref="AddPhysicalFormField"/>.
		/// </summary>
		public event AddPhysicalFormFieldEventHandler OnPhysicalFieldAdded;

		internal void AddPhysicalFormField(IFormField p_Field)
		{
			m_PhysicalFormFields.Add(p_Field);
			if (OnPhysicalFieldAdded != null)
				OnPhysicalFieldAdded(this, new AddPhysicalFormFieldEventArgs(p_Field));
		}

		/// <summary>
		/// Drops the physical fields, e.g. before the page records are read again; the value stays.
		/// </summary>
		internal void ClearPhysicalFormFields()
		{
			m_PhysicalFormFields.Clear();
		}
	}
}
