using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Text;
using Alvavex.EvteVia.AlvavexMetafile.Io.MetaObject;

namespace Alvavex.EvteVia
{
	/// <summary>
	/// The form of one document: builds the logical form fields and their physical fields (widgets)
	/// from the metafile records of the pages, hit tests and focuses them, and gives access to
	/// their values by index (IFormDataReader) and as <see cref="FormData"/>.
	/// <para>Record coordinates are twips; a field keeps them as OriginalPos and gets its Pos in
	/// unscaled page pixels from the source resolution (<see cref="SourceDpiX"/>/Y).</para>
	/// </summary>
	public class ViewerForm
	{
		#region Declarations

		private Document m_Document;
		private Viewer m_Viewer;
		private List<LogicalFormField> m_LogicalFields = new List<LogicalFormField>();
		private Dictionary<int, List<IFormField>> m_PageFields = new Dictionary<int, List<IFormField>>();
		/// <summary>the field that the following appearance, action and map records belong to</summary>
		private IFormField m_LastField = null;
		private IFormField m_CurrentEditField = null;
		private double m_SourceDpiX = 1440;
		private double m_SourceDpiY = 1440;
		private bool m_IsWriteDisabled = false;
		private bool m_Syncing = false;
		private int m_FieldCount = 0;
		private PrivateFontCollection m_EmbeddedFontCollection;

		/// <summary>Fires after the value of a field was changed.</summary>
		public event FieldEventHandler FormChanged;
		/// <summary>Fires when a field changes its state (e.g. enters the edit mode); can be cancelled.</summary>
		public event FormEventHandler FormFieldStateChanged;
		/// <summary>Fires when a signature field got a signature.</summary>
		public event FormEventHandler SignatureFieldSigned;

		#endregion

		public ViewerForm(Document document)
		{
			m_Document = document;
			m_Viewer = document.Viewer;
		}

		#region Properties

		public List<LogicalFormField> LogicalFields
		{
			get { return m_LogicalFields; }
		}

		/// <summary>
		/// The field in edit mode. Setting it takes the former field out of the edit mode (which its
		/// leave actions can refuse) and puts the new one in; a field that refuses stays out.
		/// </summary>
		public IFormField CurrentEditField
		{
			get { return m_CurrentEditField; }
			set
			{
				if (m_CurrentEditField == value)
					return;
				if (m_CurrentEditField != null)
				{
					if (!m_CurrentEditField.ChangeState(FormFieldMode.Display))
						return;
					((FormField)m_CurrentEditField).InvalidateRect();
				}
				m_CurrentEditField = null;
				if (value != null && value.ChangeState(FormFieldMode.Edit) && value.Mode == FormFieldMode.Edit)
				{
					m_CurrentEditField = value;
					((FormField)value).InvalidateRect();
				}
			}
		}

		/// <summary>
		/// Set once a signed signature field was found: the form data must not be changed anymore.
		/// </summary>
		public bool IsWriteDisabled
		{
			get { return m_IsWriteDisabled; }
			set { m_IsWriteDisabled = value; }
		}

		public double SourceDpiX
		{
			get { return m_SourceDpiX; }
			set
			{
				m_SourceDpiX = value;
				UpdatePositions();
			}
		}

		public double SourceDpiY
		{
			get { return m_SourceDpiY; }
			set
			{
				m_SourceDpiY = value;
				UpdatePositions();
			}
		}

		public PrivateFontCollection EmbeddedFontCollection
		{
			get { return m_EmbeddedFontCollection; }
			set { m_EmbeddedFontCollection = value; }
		}

		/// <summary>
		/// One entry per logical field with a value (push buttons and signatures have none): the
		/// field name and its value as the fields exchange it (button state name, export value,
		/// list values joined by '|'). Setting it fills the fields of the same name; entries
		/// without data or without a field are skipped.
		/// </summary>
		public FormData[] FormData
		{
			get
			{
				List<FormData> result = new List<FormData>();
				foreach (LogicalFormField logical in m_LogicalFields)
				{
					if (logical.Type == LogicalFormfieldType.Push || logical.IsSignature)
						continue;
					FormData data = new FormData();
					data.Name = logical.Name;
					data.Data = logical.Value;
					result.Add(data);
				}
				return result.ToArray();
			}
			set
			{
				if (m_IsWriteDisabled)
					return;
				foreach (FormData data in value)
				{
					LogicalFormField logical = FindLogicalField(data.Name);
					if (logical != null && data.Data != null)
						SetValue(logical, data.Data);
				}
			}
		}

		#endregion

		#region Building the fields from the records

		internal void DeclareField(CmoLogicalFormField p_Record)
		{
			// After ReInitLogicalFormfields the records come again: the field and its value stay.
			if (FindLogicalField(p_Record.m_Name) == null)
				m_LogicalFields.Add(new LogicalFormField(p_Record));
		}

		internal void CreateField(CmoPhysicalFormField p_Record, int p_Page)
		{
			m_LastField = null;
			if (p_Record.Hidden)
				return;
			LogicalFormField logical = FindOrDeclare(p_Record.m_Name, LogicalFormfieldType.None);
			FormField field = NewField(logical.Type);
			for (int i = 0; i < p_Record.m_OptionCount; i++)
			{
				string value = p_Record.m_OptionValues[i];
				switch (p_Record.m_OptionNames[i])
				{
					case "Flags":
						field.Style.ReadOnly = value.Contains("ReadOnly");
						field.Style.Required = value.Contains("Required");
						field.Style.MultiLine = value.Contains("MultiLine");
						field.Style.NoToggleToOff = value.Contains("NoToggleToOff");
						break;
					case "State":
						if (field is FormFieldButtonBase)
							field.SetProperty("State", value);
						break;
					case "Index":
						field.SetProperty("Index", value);
						break;
				}
			}
			AddField(field, logical, p_Page, Rectangle.FromLTRB(Math.Min(p_Record.m_X1, p_Record.m_X2), Math.Min(p_Record.m_Y1, p_Record.m_Y2),
				Math.Max(p_Record.m_X1, p_Record.m_X2), Math.Max(p_Record.m_Y1, p_Record.m_Y2)));
		}

		/// <summary>
		/// A form field of the ALVAVEX format; the options of a drop down or list box are separated by ';'.
		/// </summary>
		internal void CreateField(CmoAlvavexFormfield p_Record, int p_Page)
		{
			LogicalFormfieldType type;
			switch (p_Record.m_FieldType)
			{
				case CmoAlvavexFormfieldType.CheckBox: type = LogicalFormfieldType.Check; break;
				case CmoAlvavexFormfieldType.RadioButton:
				case CmoAlvavexFormfieldType.RadioGroup: type = LogicalFormfieldType.Radio; break;
				case CmoAlvavexFormfieldType.DropDown: type = LogicalFormfieldType.Combo; break;
				case CmoAlvavexFormfieldType.ListBox: type = LogicalFormfieldType.List; break;
				case CmoAlvavexFormfieldType.PushButton:
				case CmoAlvavexFormfieldType.SubmitButton: type = LogicalFormfieldType.Push; break;
				case CmoAlvavexFormfieldType.PadSignature: type = LogicalFormfieldType.AlvavexSignature; break;
				default: type = LogicalFormfieldType.Text; break;
			}
			LogicalFormField logical = FindOrDeclare(p_Record.m_Name, type);
			if ((type == LogicalFormfieldType.Combo || type == LogicalFormfieldType.List) && logical.Options.Length == 0 && p_Record.m_FieldOptions.Length > 0)
			{
				logical.Options = p_Record.m_FieldOptions.Split(';');
				logical.States = logical.Options;
			}
			FormField field = NewField(logical.Type);
			field.Style.ReadOnly = p_Record.m_Readonly != 0 || p_Record.m_Disabled != 0;
			field.Style.Required = p_Record.m_Mandatory != 0;
			field.Style.MultiLine = p_Record.m_FieldType == CmoAlvavexFormfieldType.TextArea;
			field.SetProperty("Index", p_Record.m_Index.ToString());
			AddField(field, logical, p_Page, Rectangle.FromLTRB(p_Record.m_Left, p_Record.m_Top, p_Record.m_Right, p_Record.m_Bottom));
		}

		/// <summary>
		/// An electronic signature place: position and size (twips) and its number.
		/// </summary>
		internal void CreateField(CmoElectronicSignature p_Record, int p_Page)
		{
			LogicalFormField logical = FindOrDeclare("ElectronicSignature" + p_Record.m_Index, LogicalFormfieldType.AlvavexSignature);
			FormField field = NewField(logical.Type);
			field.Style.Required = p_Record.m_RequiredElecSign;
			AddField(field, logical, p_Page, new Rectangle(p_Record.m_X, p_Record.m_Y, p_Record.m_SpicwgoalPlusscaleX, p_Record.m_SpicwgoalPlusscaleY));
		}

		/// <summary>
		/// A text of a form: a text field at the position, one line high, holding the text.
		/// </summary>
		internal void CreateField(CmoFormText p_Record, int p_Page)
		{
			LogicalFormField logical = FindOrDeclare("FormText" + (m_FieldCount + 1), LogicalFormfieldType.Text);
			logical.Value = p_Record.m_Text;
			AddField(NewField(logical.Type), logical, p_Page, new Rectangle(p_Record.m_X, p_Record.m_Y, Math.Max(1, p_Record.m_Text.Length) * 120, 240));
		}

		/// <summary>
		/// A check box of a form, as high and wide as the ascent of its line; it is checked when fresh is set.
		/// </summary>
		internal void CreateField(CmoFormCheckBox p_Record, int p_Page)
		{
			LogicalFormField logical = FindOrDeclare("Field" + p_Record.m_FormFieldNr, LogicalFormfieldType.Check);
			logical.States = new string[] { "Off", "Yes" };
			logical.Value = (p_Record.m_FfreshN != 0) ? "Yes" : "Off";
			AddField(NewField(logical.Type), logical, p_Page, new Rectangle(p_Record.m_X, p_Record.m_Y - p_Record.m_Nascent, p_Record.m_Nascent, p_Record.m_Nascent));
		}

		/// <summary>
		/// A drop down list of a form; its entries follow as FORMDROPDOWNTEXT records.
		/// </summary>
		internal void CreateField(CmoFormDropDownList p_Record, int p_Page)
		{
			LogicalFormField logical = FindOrDeclare("Field" + p_Record.m_FormFieldNr, LogicalFormfieldType.Combo);
			AddField(NewField(logical.Type), logical, p_Page, new Rectangle(p_Record.m_X, p_Record.m_Y, p_Record.m_NWidth, p_Record.m_NHeight));
		}

		/// <summary>
		/// One entry of the drop down list before it.
		/// </summary>
		internal void CreateField(CmoFormDropDownText p_Record, int p_Page)
		{
			if (m_LastField == null || m_LastField.LogicalFormField.Type != LogicalFormfieldType.Combo)
				return;
			LogicalFormField logical = m_LastField.LogicalFormField;
			List<string> options = new List<string>(logical.Options);
			options.Add(p_Record.m_Text);
			logical.Options = options.ToArray();
			logical.States = logical.Options;
			if (String.IsNullOrEmpty(logical.Value))
				logical.Value = p_Record.m_Text;
		}

		internal void AddAppearance(CmoEMFGraphicsBlock p_Record, int p_Page)
		{
			if (m_LastField != null)
				m_LastField.AddAppearance(p_Record.m_EMFData, p_Record.m_Name);
		}

		internal void AddAction(CmoAction p_Record)
		{
			if (m_LastField != null)
				m_LastField.AddAction(p_Record.m_Trigger, p_Record.m_Type);
		}

		internal void AddMap(CmoMap p_Record)
		{
			if (m_LastField != null)
				m_LastField.AddMap(p_Record.m_OptionNames, p_Record.m_OptionValues);
		}

		/// <summary>
		/// Creates an ad hoc signature field (for the signature pad) in a rectangle of unscaled page pixels.
		/// </summary>
		internal FormSignature CreatePadSignField(int p_Page, Rectangle p_Rect)
		{
			Rectangle pos = Rectangle.FromLTRB(Math.Min(p_Rect.Left, p_Rect.Right), Math.Min(p_Rect.Top, p_Rect.Bottom),
				Math.Max(p_Rect.Left, p_Rect.Right), Math.Max(p_Rect.Top, p_Rect.Bottom));
			LogicalFormField logical = FindOrDeclare("Pseudo_AlvavexSignature" + (m_FieldCount + 1), LogicalFormfieldType.AlvavexSignature);
			FormSignature field = (FormSignature)NewField(logical.Type);
			AddField(field, logical, p_Page, new Rectangle((int)Global.CalcXToTwips(pos.X, m_SourceDpiX), (int)Global.CalcYToTwips(pos.Y, m_SourceDpiY),
				(int)Global.CalcXToTwips(pos.Width, m_SourceDpiX), (int)Global.CalcYToTwips(pos.Height, m_SourceDpiY)));
			field.Pos = pos;
			return field;
		}

		/// <summary>
		/// A page was inserted before p_PageNr: the fields of that page and the following move one page on.
		/// </summary>
		internal void InsertPage(int p_PageNr)
		{
			Dictionary<int, List<IFormField>> pageFields = new Dictionary<int, List<IFormField>>();
			foreach (KeyValuePair<int, List<IFormField>> page in m_PageFields)
			{
				int pageNr = (page.Key >= p_PageNr) ? page.Key + 1 : page.Key;
				foreach (IFormField field in page.Value)
					field.Page = pageNr;
				pageFields[pageNr] = page.Value;
			}
			m_PageFields = pageFields;
		}

		/// <summary>
		/// Drops all physical fields before the records of the pages are read again; the logical
		/// fields keep their values, and the fields read again are numbered from the start.
		/// </summary>
		internal void ReInitLogicalFormfields()
		{
			m_CurrentEditField = null;
			m_LastField = null;
			m_PageFields.Clear();
			m_FieldCount = 0;
			foreach (LogicalFormField field in m_LogicalFields)
				field.ClearPhysicalFormFields();
		}

		internal void Clear()
		{
			m_CurrentEditField = null;
			m_LastField = null;
			m_PageFields.Clear();
			m_LogicalFields.Clear();
			m_FieldCount = 0;
			m_IsWriteDisabled = false;
		}

		#endregion

		#region Hit test and interaction

		public List<IFormField> GetPageFields(int p_Page)
		{
			List<IFormField> fields;
			if (!m_PageFields.TryGetValue(p_Page, out fields))
				return new List<IFormField>();
			return fields;
		}

		/// <summary>
		/// Returns the field at the unscaled page position, or null.
		/// </summary>
		public IFormField HitTest(int x, int y, int p_Page)
		{
			foreach (IFormField field in GetPageFields(p_Page))
			{
				if (field.Contains(x, y))
					return field;
			}
			return null;
		}

		/// <summary>
		/// A click on a field puts it in the edit mode; a click beside the fields ends the editing.
		/// Once the form is write disabled only signature fields can be entered.
		/// </summary>
		internal void HandleFieldClick(IFormField p_Field, int x, int y)
		{
			if (p_Field != null && m_IsWriteDisabled && !p_Field.IsSignature)
				return;
			CurrentEditField = p_Field;
		}

		/// <summary>
		/// Moves the edit mode to the next (or previous) field with a tab stop, in page order, and
		/// scrolls to it; after the last field the first one follows.
		/// </summary>
		internal void HandleTabKey(bool p_Forward)
		{
			List<int> pages = new List<int>(m_PageFields.Keys);
			pages.Sort();
			List<IFormField> order = new List<IFormField>();
			foreach (int page in pages)
			{
				foreach (IFormField field in m_PageFields[page])
				{
					if (field.TabStop && !field.Style.ReadOnly)
						order.Add(field);
				}
			}
			if (order.Count == 0)
				return;
			int index = order.IndexOf(m_CurrentEditField);
			if (index < 0)
				index = p_Forward ? 0 : order.Count - 1;
			else
				index = (index + (p_Forward ? 1 : order.Count - 1)) % order.Count;
			CurrentEditField = order[index];
			if (m_CurrentEditField != null)
				((FormField)m_CurrentEditField).ScrollToField();
		}

		#endregion

		#region Queries

		public bool HasFields()
		{
			return m_LogicalFields.Count > 0;
		}

		public bool HasSignatureFields()
		{
			return GetSignatureLogicalFields().Count > 0;
		}

		public bool HasAlvavexSigFields()
		{
			foreach (LogicalFormField field in m_LogicalFields)
			{
				if (field.Type == LogicalFormfieldType.AlvavexSignature)
					return true;
			}
			return false;
		}

		public List<LogicalFormField> GetSignatureLogicalFields()
		{
			List<LogicalFormField> result = new List<LogicalFormField>();
			foreach (LogicalFormField field in m_LogicalFields)
			{
				if (field.IsSignature)
					result.Add(field);
			}
			return result;
		}

		/// <summary>
		/// A signature field that already holds a signature makes the form write disabled.
		/// </summary>
		internal void CheckForSignatures()
		{
			foreach (LogicalFormField field in GetSignatureLogicalFields())
			{
				if (field.Value != null && field.Value.Contains("<signature>"))
					IsWriteDisabled = true;
			}
		}

		#endregion

		#region Data access (IFormDataReader)

		public string GetFieldName(int i)
		{
			return m_LogicalFields[i].Name;
		}

		public LogicalFormfieldType GetFieldType(int i)
		{
			return m_LogicalFields[i].Type;
		}

		/// <summary>
		/// The states of the field separated by ",".
		/// </summary>
		public string GetFieldStates(int i)
		{
			return String.Join(",", m_LogicalFields[i].States);
		}

		public string GetFieldValue(int i)
		{
			return m_LogicalFields[i].Value;
		}

		public void SetFieldValue(int i, string s)
		{
			if (m_IsWriteDisabled)
				return;
			SetValue(m_LogicalFields[i], s);
		}

		#endregion

		#region Helpers

		private LogicalFormField FindLogicalField(string p_Name)
		{
			foreach (LogicalFormField field in m_LogicalFields)
			{
				if (field.Name == p_Name)
					return field;
			}
			return null;
		}

		private LogicalFormField FindOrDeclare(string p_Name, LogicalFormfieldType p_Type)
		{
			LogicalFormField field = FindLogicalField(p_Name);
			if (field == null)
			{
				field = new LogicalFormField();
				field.Name = p_Name;
				field.Type = p_Type;
				m_LogicalFields.Add(field);
			}
			return field;
		}

		private FormField NewField(LogicalFormfieldType p_Type)
		{
			switch (p_Type)
			{
				case LogicalFormfieldType.Check:
				case LogicalFormfieldType.Radio:
					return new FormFieldCheckbox();
				case LogicalFormfieldType.Push:
					return new FormFieldPushbutton();
				case LogicalFormfieldType.List:
					return new FormFieldListbox();
				case LogicalFormfieldType.Combo:
					return new FormFieldCombobox();
				case LogicalFormfieldType.Signature:
				case LogicalFormfieldType.AlvavexSignature:
					return new FormSignature(m_Viewer);
				default:
					return new FormFieldTextbox();
			}
		}

		private void AddField(FormField p_Field, LogicalFormField p_Logical, int p_Page, Rectangle p_Twips)
		{
			p_Field.LogicalFormField = p_Logical;
			p_Field.Viewer = m_Viewer;
			p_Field.ViewerForm = this;
			p_Field.Page = p_Page;
			p_Field.Mode = FormFieldMode.Display;
			p_Field.OriginalPos = p_Twips;
			p_Field.Pos = ToPixels(p_Twips);
			if (p_Field.Style.Font == null)
				p_Field.Style.Font = new Font(FontFamily.GenericSansSerif, 10f);
			p_Field.FieldValueChanged += new FieldEventHandler(Field_FieldValueChanged);
			p_Field.FieldStateChanged += new FieldEventHandler(Field_FieldStateChanged);

			List<IFormField> fields;
			if (!m_PageFields.TryGetValue(p_Page, out fields))
			{
				fields = new List<IFormField>();
				m_PageFields.Add(p_Page, fields);
			}
			fields.Add(p_Field);
			m_FieldCount++;
			m_LastField = p_Field;
			p_Logical.AddPhysicalFormField(p_Field);
		}

		private Rectangle ToPixels(Rectangle p_Twips)
		{
			return new Rectangle((int)Global.CalcXFromTwips(p_Twips.X, m_SourceDpiX), (int)Global.CalcYFromTwips(p_Twips.Y, m_SourceDpiY),
				(int)Global.CalcXFromTwips(p_Twips.Width, m_SourceDpiX), (int)Global.CalcYFromTwips(p_Twips.Height, m_SourceDpiY));
		}

		private void UpdatePositions()
		{
			foreach (List<IFormField> fields in m_PageFields.Values)
			{
				foreach (IFormField field in fields)
					field.Pos = ToPixels(field.OriginalPos);
			}
		}

		/// <summary>
		/// Stores the value in the logical field and shows it in the physical fields; each field
		/// reads the logical value again when it is drawn first.
		/// </summary>
		private void SetValue(LogicalFormField p_Field, string p_Value)
		{
			p_Field.Value = p_Value;
			SyncPhysicalFields(p_Field, null, p_Value);
			if (FormChanged != null)
				FormChanged(this, new FieldEventArgs(p_Field.Name, p_Value));
		}

		private void SyncPhysicalFields(LogicalFormField p_Field, IFormField p_Except, string p_Value)
		{
			m_Syncing = true;
			try
			{
				foreach (IFormField field in p_Field.PhysicalFormFields)
				{
					// A list box can take a value only once its control exists (first Render).
					if (field != p_Except && (field.IsInited || !(field is FormFieldListbox)))
						field.SetValue(p_Value);
				}
			}
			finally
			{
				m_Syncing = false;
			}
		}

		/// <summary>
		/// A physical field changed its value: the logical field and the other widgets of the same
		/// field take it over (for radio buttons this unchecks the others).
		/// </summary>
		private void Field_FieldValueChanged(object sender, FieldEventArgs e)
		{
			if (m_Syncing)
				return;
			IFormField field = (IFormField)sender;
			field.LogicalFormField.Value = e.Value;
			SyncPhysicalFields(field.LogicalFormField, field, e.Value);
			if (FormChanged != null)
				FormChanged(this, e);
			if (field.IsSignature && e.Value != null && e.Value.Contains("<signature>") && SignatureFieldSigned != null)
				SignatureFieldSigned(this, new FormEventArgs((FormField)field));
		}

		private void Field_FieldStateChanged(object sender, FieldEventArgs e)
		{
			FormEventArgs args = new FormEventArgs((FormField)sender);
			if (FormFieldStateChanged != null)
				FormFieldStateChanged(this, args);
			e.Cancel = args.Cancel;
		}

		#endregion
	}
}
