using System;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;
using Alvavex.EvteVia.AlvavexMetafile.Io;
using System.Collections.Generic;
using Alvavex.EvteVia;

namespace Alvavex.EvteVia
{
	/// <summary>
	/// Our baseclass for all supported Formfield (Abstract-> only supports basic functions for all
	/// formfields like mouseevents but no data access functionality 
	/// </summary>
	public abstract class FormField : IFormField
	{

		private FormFieldType m_ID = FormFieldType.Unknown;

		private bool m_TabStop = true;
		private bool m_IsButton = false;
        private bool m_Checked = false;
		private bool m_Changed = false;
		private bool m_IsInited = false;
		private LogicalFormField m_LogicalFormField = new LogicalFormField();
		private FormFieldStyle m_Style = new FormFieldStyle();
		private int m_Page = 0;
		private string dataType = "S";
		private string formattedValue = "";
		private Rectangle m_Pos = new Rectangle();
		private Rectangle m_OriginalPos = new Rectangle();
		private float m_CurrentScale = 1;
		private bool m_ScaleChanged = true;
		private FormFieldMode m_Mode = FormFieldMode.None;
		private string m_TypeName = "None";
		private Control m_Surface = null;
		private bool m_Highlight = false;
		private ViewerForm m_ViewerForm = null;
		private Viewer viewer = null;
		private System.Collections.Hashtable m_Appearances = new System.Collections.Hashtable(5);
		private System.Collections.Generic.List<byte[]> m_AppearancesList = new List<byte[]>(5);
		private static Pen m_FocusPen = new Pen(new SolidBrush(Color.Black), 3);
		private List<Action> m_Action = null;

		private const int FocusRectMargin = 2;

		protected FormField()
		{
		}

		public abstract bool OnMouseDown(int x, int y);
		public abstract bool OnMouseUp(int x, int y);
		public abstract bool OnMouseEnter();
		public abstract bool OnMouseExit();
		public abstract bool OnKeyPressed(Keys key);
		public abstract void SetValue(string a_Value);
		public abstract string GetValue();
		public abstract void InitValue();
		internal abstract void Render(Control Surface, float scale, Graphics g, FontCache fc);
		public abstract bool ChangeState(FormFieldMode state);

		/// <summary>
		/// Sets the designer properties of the form-field.
		/// </summary>
		public virtual void SetProperty(string Name, string Value)
		{
			switch (Name)
			{
				case "Index":
					// Index is stored as the field's FormFieldId, and any other property name
					// throws.
					m_ID = (FormFieldType) Convert.ToInt32(Value);
					break;
				default:
					throw new NotImplementedException("FormField.SetProperty: " + Name);
			};
		}

		/// <summary>
		/// returns the page the form field is located
		/// </summary>
		public int Page
		{
			get { return m_Page; }
			set { m_Page = value; }
		}

		/// <summary>
		/// gets/sets the state of the button field.
		/// </summary>
		public virtual bool Checked
		{
			get { return m_Checked; }
			set { m_Checked = value; }
		}

		/// <summary>
		/// Gets/Sets the changed state
		/// </summary>
		public bool Changed
		{
			get { return m_Changed; }
			set 
			{
				// FieldValueChanged fires before m_Changed is updated, and it fires on every set
				// to true, even when the flag was already true.
				if (value == true)
					OnFieldValueChanged(new FieldEventArgs(Name, GetValue()));
				m_Changed = value;
				return;
			}
		}

		/// <summary>
		/// gets/sets if the rendering was already done.
		/// </summary>
		public bool IsInited
		{
			get {return m_IsInited;}
			set {m_IsInited=value;}
		}

		/// <summary>
		/// Gets/Sets if the form field should be handled as a buttonfield.
		/// </summary>
		public virtual bool IsButton
		{
			get {return m_IsButton;}
			set {m_IsButton = value;}
		}

		/// <summary>
		/// Gets if the form field should be handled as a signaturefield.
		/// </summary>
		public virtual bool IsSignature
		{
			get {return m_LogicalFormField.IsSignature;}
		}

		/// <summary>
		/// Gets/Sets the data type that should be used by the back end
		/// </summary>
		public string DataType
		{
			get { return this.dataType; }
			set { this.dataType = value; }
		}

		/// <summary>
		/// <para>Gets/Sets the formatted value string for the <see cref="FormField"/>.</para>
		/// <para> If no formatting has taken place, the value string is the same as
		/// immediately after entered.</para>
		/// </summary>
		public string FormattedValue
		{
			// An empty formatted value falls back to the raw value, so this never returns an empty
			// string just because formatting has not happened yet.
			get { return (String.IsNullOrEmpty(this.formattedValue)) ? GetValue() : this.formattedValue; }
			set { this.formattedValue = value; }
		}

		/// <summary>
		/// Gets/Sets the logical field for this formfield.
		/// </summary>
		public LogicalFormField LogicalFormField
		{
			get {return m_LogicalFormField;}
			set {m_LogicalFormField = value;}
		}

		/// <summary>
		/// Gets/Sets the name of the widget annotation dictionary.
		/// </summary>
		public string Name
		{
			get {return m_LogicalFormField.Name;}
			// The name belongs to the logical field, so it cannot be set on the widget.
			set {throw new NotSupportedException("FormField.Name");}
		}

        /// <summary>
        /// Gets/Sets the grouped fields value. If the fields have the same name, its possible
        /// to group them.
        /// During rendering the highlight are drawn for all fields with the same grouped value.
        /// </summary>
		public string GroupName
		{
			get { return this.m_LogicalFormField.Name; }
			set { throw new NotSupportedException("FormField.Name"); }
		}

		/// <summary>
		/// gets/sets the formfield unique ID
		/// </summary>
		[Obsolete("ID has been deprecated. Please investigate the use of FormFieldId")]
		public int ID
		{
			get {return (int) this.m_ID;}
			set {this.m_ID = (FormFieldType) value;}
		}

		/// <summary>
		/// gets/sets the formfield unique ID
		/// </summary>
		public FormFieldType FormFieldId
		{
			get { return this.m_ID; }
			set { this.m_ID = value; }
		}

		/// <summary>
		/// gets/sets the viewform associated with the form field.
		/// </summary>
		internal ViewerForm ViewerForm
		{
			get {return m_ViewerForm;}
			set {m_ViewerForm = value;}
		}

		/// <summary>
		/// gets/sets the viewer associated with the form field.
		/// </summary>
		internal Viewer Viewer
		{
			get {return viewer;}
			set {viewer = value;}
		}

		/// <summary>
		/// Gets/Sets if the formfield is accessable via tabkey.
		/// </summary>
		public bool TabStop
		{
			get {return this.m_TabStop;}
			set {this.m_TabStop = value;}
		}

		/// <summary>
		/// gets/sets the value for the 'Constrained Areas'.
		/// Here the data for the sizes were saved as they should be.
		/// When rendering we scale upon this area.
		/// </summary>
		public Rectangle Pos
		{
			get {return this.m_Pos;}
			set {this.m_Pos=value;}
		}

		/// <summary>
		/// gets/sets for the original size of the control.
		/// The ViewerForm is using this for rescaling.
		/// </summary>
		public Rectangle OriginalPos
		{
			get {return m_OriginalPos;}
			set {m_OriginalPos = value;}
		}

		/// <summary>
		/// gets/sets the mode of the formfield.
		/// </summary>
		public FormFieldMode Mode
		{
			get {return m_Mode;}
			set {m_Mode = value;}
		}

		/// <summary>
		/// gets/sets the highlight state of the form-field.
		/// </summary>
		public bool Highlight
		{
			get {return m_Highlight;}
			set {m_Highlight = value;}
		}

		/// <summary>
		/// gets/sets the style of the form-field.
		/// </summary>
		public FormFieldStyle Style
		{
			get {return m_Style;}
			set {m_Style = value;}
		}

		/// <summary>
		/// Gets the font used for the form-field.
		/// </summary>
		public Font Font
		{
			get {return m_Style.Font;}
		}

		/// <summary>
		/// Sets the background color of the form-field.
		/// </summary>
		public Color BackgroundColor
		{
			set {m_Style.BackColor = value;}
		}

		/// <summary>
		/// Sets the foreground color of the form-field.
		/// Used for text in textboxes, checkbox check-marks etc.
		/// </summary>
		public Color ForeColor
		{
			set {m_Style.ForeColor=value;}
		}

		/// <summary>
		/// Copies common data to an empty form-field object. For all other common data copying or
		/// object specific construction the derived class needs to override this function.
		/// </summary>
		/// <param name="field">The object to copy to.</param>
		public void CopyData(IFormField field)
		{
			// Style and LogicalFormField are assigned by reference, so the copy shares them with
			// this field. Changed is assigned through its setter, which raises FieldValueChanged
			// on the copy when the flag is true.
			field.Style = m_Style;
			field.Highlight = m_Highlight;
			field.Mode = m_Mode;
			field.OriginalPos = m_OriginalPos;
			field.Pos = m_Pos;
			field.TabStop = m_TabStop;
			((FormField)field).Viewer = viewer;
			((FormField)field).ViewerForm = m_ViewerForm;
			field.FormFieldId = m_ID;
			field.LogicalFormField = m_LogicalFormField;
			field.FormattedValue = this.formattedValue;
			field.Page = m_Page;
            field.DataType = this.dataType;
			field.IsInited = m_IsInited;
			field.IsButton = m_IsButton;
			field.Changed = m_Changed;
			field.Checked = m_Checked;
		}

		/// <summary>
		/// Adds an action to the form-field. The Viewer will execute predefined actions on certain events like for example
		/// keypress, formatting, value changed. This action will not specifically change field states rendering for example a
		/// lost focus action will not simply switch to display mode, it will execute general Javascript that may include toggling
		/// a read-only state and hence rerendering the field.
		/// This function needs to be called right after the creation of the form-field because the map function assumes a last
		/// action to which it can set the map. Therefore each action needs an additional call to <see cref="FormField.AddMap()"/>
		/// </summary>
		/// <param name="trigger">The trigger type for the action. An action will be executed after such an event has occured on the form-field.</param>
		/// <param name="type">The type the of action which should be executed</param>
		public void AddAction(ActionTriggerType trigger, ActionType type)
		{
			if (m_Action == null)
				m_Action = new List<Action>();
			Action act = new Action(this, trigger, type);
			m_Action.Add(act);
		}

		/// <summary>
		/// Adds a map to the last action. For each action (<see cref="FormField.AddAction()"/>) there should be one map which is
		/// somewhat the parameter of the action.
		/// </summary>
		/// <param name="optionName">The names of the option</param>
		/// <param name="optionValue">the values (e.g. script) of the option</param>
		public void AddMap(string[] optionName, string[] optionValue)
		{
			// This applies to the most recent AddAction. If no action has been added yet, this
			// throws.
			m_Action[m_Action.Count - 1].Option = optionName;
			m_Action[m_Action.Count - 1].Command = optionValue;
		}

		/// <summary>
		/// Adds an appearance emf as byte-array
		/// <para>It is normally drawn every time we render the control on
		/// screen, like the listbox for example.</para>
		/// <para>For values like on and off it registers as on and off appearance which
		/// are used for state-changes (the emf saved as m_Appearance[0] is shown for state=on
		/// and the emf saved as m_Appearance[1] is shown for state=off). Furthermore the appearances
		/// name can be used to register arbitrary appearances to the control.</para>
		/// </summary>
		/// <param name="EMFData">The appearance emf as byte-array</param>
		/// <param name="Name">the name of the appearance</param>
		public void AddAppearance(byte[] EMFData, string Name)
		{
			// When a name is already registered, the first appearance is kept and the new data is
			// dropped. This also keeps the index list and the name table the same length.
			if (m_Appearances.ContainsKey(Name))
			{
				Logger.GetNativeLogger().Error("ViewMetaFile.HandleMetaObject-AddAppearance alread THERE!: id: ");
				return;
			}
			m_Appearances.Add(Name, EMFData);
			// The list keeps insertion order so that GetAppearance(int) can address appearances by
			// position, which the Hashtable does not preserve.
			m_AppearancesList.Add(EMFData);
		}

		/// <summary>
		/// Gets all registered appearance names, see <see cref="FormField.AddAppearance()"/>.
		/// </summary>
		/// <returns>All registered appearance names.</returns>
		protected string[] GetAppearanceNames()
		{
			if (m_Appearances.Count <= 0)
				return null;

			string[] names = new string[m_Appearances.Count];
			IEnumerator it = m_Appearances.Keys.GetEnumerator();
			int i = 0;
			while (it.MoveNext())
			{
				names[i] = it.Current.ToString();
				++i;
			}
			return names;
		}

		/// <summary>
		/// Gets the appearance by an specific name, see <see cref="FormField.AddAppearance()"/>.
		/// </summary>
		/// <param name="Name">The name of the appearance</param>
		/// <returns>The byte-array of the appearance</returns>
		protected byte[] GetAppearance(string Name)
		{
			// An unknown name returns null.
			return (byte[])m_Appearances[Name];
		}
		/// <summary>
		/// Gets the appearance by an specific name, see <see cref="FormField.AddAppearance()"/>.
		/// </summary>
		/// <param name="Index">The index of the appearance</param>
		/// <returns>The byte-array of the appearance</returns>
		protected byte[] GetAppearance(int Index)
		{
			if (Index < 0 || Index >= m_AppearancesList.Count)
				return null;
			return m_AppearancesList[Index];
		}

		/// <summary>
		/// A static function to convert any emf appearance byte-array to a Metafile and get the bounds.
		/// </summary>
		/// <param name="Appearance">The byte-array of the appearance</param>
		/// <param name="Bounds">The bounds of the Metafile (they are saved in the emf header).</param>
		/// <returns>The Metafile representing the provided byte-array.</returns>
		protected static System.Drawing.Imaging.Metafile AppearanceAsMetafile(ref byte[] Appearance, out Rectangle Bounds)
		{
			System.IO.MemoryStream stream;
            stream = new System.IO.MemoryStream(Appearance);
            System.Drawing.Imaging.Metafile mf = new System.Drawing.Imaging.Metafile(stream);
            // The bounds come from the EMF header at the start of the byte array and are
            // independent of the parsed metafile.
            ENHMETAHEADER rect = (ENHMETAHEADER)Alvavex.EvteVia.Global.RawDeserialize(Appearance, 0, typeof(ENHMETAHEADER));
			Bounds = new Rectangle(rect.rclBounds.Left, rect.rclBounds.Top, rect.rclBounds.Width, rect.rclBounds.Height);
            return mf;
		}

		/// <summary>
		/// A static function to convert any emf appearance byte-array to a ViewMetafile and get the bounds.
		/// See <see cref="FormField.AppearanceAsMetafile()"/>
		/// </summary>
		/// <param name="Appearance">The byte-array of the appearance</param>
		/// <param name="Bounds">The bounds of the Metafile (they are saved in the emf header).</param>
		/// <returns>The ViewMetafile representing the provided byte-array.</returns>
		internal ViewMetafile AppearanceAsViewMetafile(ref byte[] Appearance, out Rectangle Bounds)
		{
			System.IO.MemoryStream stream;
			stream = new System.IO.MemoryStream(Appearance);
			ViewMetafile mf = new ViewMetafile(stream, this.Viewer, this.Viewer.RenderMode);
			ENHMETAHEADER rect = (ENHMETAHEADER)Alvavex.EvteVia.Global.RawDeserialize(Appearance, 0, typeof(ENHMETAHEADER));
			Bounds = new Rectangle(rect.rclBounds.Left, rect.rclBounds.Top, rect.rclBounds.Width, rect.rclBounds.Height);
			return mf;
		}

		/// <summary>
		/// Collision detection point inside or outside for example to check if the mouse is
		/// in the form-field.
		/// </summary>
		/// <param name="x">x-coordinate, absolute (form) coordinate.</param>
		/// <param name="y">y-coordinate, absolute (form) coordinate.</param>
		/// <returns>true if the point is contained in the form-field.</returns>
		public bool Contains(int x, int y)
		{
			// The comparisons are strict, so points exactly on the edge count as outside.
			return ((x > this.m_Pos.X)&&
				(x < this.m_Pos.Right)&&
				(y > this.m_Pos.Y)&&
				(y < this.m_Pos.Bottom));
		}

		/// <summary>
		/// Collision detection between rectangle and visible form-field area.
		/// </summary>
		/// <param name="rect">The rectangle for which we want to check for collision.</param>
		/// <returns>true if a collision was detected</returns>
		public bool Intersects(Rectangle rect)
		{
			// without a usable surface, assume that form-field is contained in the dirty-area of the viewer.
			rect.Intersect(this.m_Pos);
			// Without a live surface, the field always counts as intersecting so that it gets
			// repainted.
			return (rect != Rectangle.Empty) || (m_Surface == null || m_Surface.IsDisposed);
		}

		/// <summary>
		/// Returns true if the scale has changed since we rendered the last time
		/// </summary>
		public bool ScaleChanged
		{
			get {return m_ScaleChanged;}
		}

		/// <summary>
		/// Gets/Sets the current scale of the last rendering.
		/// </summary>
		public float CurrentScale
		{
			get {return m_CurrentScale;}
			set
			{
				// ScaleChanged compares only against the previous assignment, so setting the same
				// value again clears it.
				m_ScaleChanged = (m_CurrentScale != value);
				m_CurrentScale = value;
			}
		}

		/// <summary>
		/// gets/sets the surface (parent) for rendering
		/// </summary>
		public Control Surface
		{
			get {return m_Surface;}
			set {m_Surface = value;}
		}

		/// <summary>
		/// Calculated the needed scroll values so that the formfield will be in the center of the
		/// visible viewer screen rect.
		/// </summary>
		/// <returns>The needed Point to center the form-field</returns>
		private Size ScrollValues()
		{
			int hScroll = 0;
			int vScroll = 0;
			Rectangle screenRect = this.viewer.DocumentPanelScreenArea;
			// Both rectangles are in screen coordinates so they can be compared directly.
			Rectangle rectFormField = this.Surface.RectangleToScreen(ScaledRect(this.Pos));
			// get the distance on the left side
			if ((screenRect.Left < rectFormField.Left) &&
				(screenRect.Right > rectFormField.Right))
				hScroll = 0;
			else
				if (rectFormField.Left < screenRect.Left)
					hScroll = rectFormField.Left - screenRect.Left - 10;
				else
					hScroll = (rectFormField.Right - screenRect.Right) + 10 + 20;

			if ((screenRect.Top < rectFormField.Top) &&
				(screenRect.Bottom > rectFormField.Bottom))
				vScroll = 0;
			else
				if (rectFormField.Top < screenRect.Top)
					vScroll = rectFormField.Top - screenRect.Top - 50;
				else
					vScroll = (rectFormField.Bottom - screenRect.Bottom) + 50 + 30;

			return new Size(hScroll, vScroll);
		}

		/// <summary>
		/// returns true, if the rectangle is visible within the parent window (no window on top)
		/// </summary>
		/// <param name="rc">the rectangle to check</param>
		/// <returns>true, if the rect is visible</returns>
		private bool RectInWindow(Rectangle rc)
		{
			// check if the corner points are there (that's all we can do - the other part of the
			// rectangle is allways relative (the top window is in the middle, so the formfield is
			// not visible upon the sides, if both corners are visible, it's sufficient for us
			bool result = User32Library.WindowFromPoint(new System.Drawing.Point(rc.Left, rc.Top)) == this.Surface.Handle
				&& User32Library.WindowFromPoint(new System.Drawing.Point(rc.Right, rc.Bottom)) == this.Surface.Handle;
			return result;
		}

		/// <summary>
		/// Should create a copy of the formfield instance.
		/// </summary>
		/// <returns>The copy of this formfield</returns>
		public virtual IFormField Copy()
		{
			return null;
		}

		/// <summary>
		/// Scrolls if necessary to a certain formfield, so that the formfield is visible in the
		/// window.
		/// </summary>
		public bool ScrollToField()
		{
			this.viewer.CurrentDocument.ScrollingState.ScrollToUnscaledRect(
				Page, new System.Drawing.PointF(Pos.Location.X, Pos.Location.Y), 
				Page, new System.Drawing.PointF(Pos.Right, Pos.Bottom),
				3, false);
            return true;
		}

		/// <summary>
		/// Draws a focus rectangle for the formfield
		/// </summary>
		/// <param name="draw">Should the field be drawn, or removed</param>
		public void DrawFocusRect(bool draw)
		{
			// For text fields the dashed frame is skipped, but scrolling to the field still
			// happens.
			bool isInnerSet = this.LogicalFormField.Type == LogicalFormfieldType.Text
					  || this.LogicalFormField.Type == LogicalFormfieldType.TextField;
			
			if ((m_Surface != null)&&(m_Surface.IsDisposed == false))
			{
				// The rectangle is recomputed after ScrollToField because scrolling can change the
				// surface's screen position.
				Rectangle TextRect = ScaledRect(Pos);
				TextRect.Inflate(0, 0);
				TextRect = m_Surface.RectangleToScreen(TextRect);
				if (draw && !RectInWindow(TextRect))
					ScrollToField();
				TextRect = ScaledRect(Pos);
				TextRect.Inflate(0, 0);
				TextRect = m_Surface.RectangleToScreen(TextRect);
				if (!isInnerSet)
					ControlPaint.DrawReversibleFrame(TextRect, Color.Black, FrameStyle.Dashed);
			}
		}

		/// <summary>
		/// gets the scaled pos without borders (so that the scroll will orientate much better
		/// </summary>
		/// <returns>the rectangle without the border of the form field - the formfields border</returns>
		public Rectangle InnerScaledPos()
		{
			Rectangle res = ScaledRect(Pos);
			if (this.Style.BorderWidth > 0)
			{
				// The border width is scaled and rounded, and the negative inflate shrinks the
				// rectangle inward. For example, a border width of 2 at scale 1.5 shrinks each
				// side by 3 pixels.
				int TotalMargin = (int)Math.Ceiling(-1 * this.Style.BorderWidth * this.m_CurrentScale);
				res.Inflate(TotalMargin, TotalMargin);
			}
			return res;
		}

		/// <summary>
		/// Scales an unscaled rectangle according to the current scale.
		/// </summary>
		/// <param name="p_Rect">The unscaled rectangle representing the form-field position.</param>
		/// <returns>The scaled rectangle of the passed p_Rect variable, see <see cref="FormField.CurrentScale"/></returns>
		public Rectangle ScaledRect(Rectangle p_Rect)
		{

			// Each coordinate is rounded on its own, so the scaled width is not always Right minus
			// Left after scaling.
			Rectangle scaledRect = new Rectangle((int)Math.Round(p_Rect.X * this.m_CurrentScale),
				(int)Math.Round(p_Rect.Y * this.m_CurrentScale),
				(int)Math.Round(p_Rect.Width * this.m_CurrentScale),
				(int)Math.Round(p_Rect.Height * this.m_CurrentScale));

			return scaledRect;
		}

		/// <summary>
		/// Scales an unscaled point according to the current scale.
		/// </summary>
		/// <param name="p_Point">The unscaled point representing the form-field position.</param>
		/// <returns>The scaled point of the passed p_Point variable, see <see cref="FormField.CurrentScale"/></returns>
		public Point ScaledPos(Point p_Point)
		{
			Point scaledPos = new Point((int)Math.Round(p_Point.X * this.m_CurrentScale),
				(int)Math.Round(p_Point.Y * this.m_CurrentScale));

			return scaledPos;
		}

		public void InvalidateRect()
		{
			if ((m_Surface != null)&&(m_Surface.IsDisposed == false))
			{
				if (Mode == FormFieldMode.Edit)
				{
                    m_Surface.Invalidate(ScaledRect(this.Pos));
				}
				else
				{
					Rectangle rc = ScaledRect(this.Pos);
					m_Surface.Invalidate(rc);
				}

			}
		}

		/// <summary>
		/// Calculates a pixel rectangle from a twips size.
		/// </summary>
		/// <param name="p_Twips">The twips size.</param>
		/// <param name="p_xDPI">The x dpi of the given video device.</param>
		/// <param name="p_yDPI">The y dpi of the given video device</param>
		public Rectangle ConvertTwipsSizeToPixelRect(Size p_Twips, double p_xDPI, double p_yDPI)
		{
			return new Rectangle(0, 0, (int)Global.CalcXFromTwips(p_Twips.Width, p_xDPI), (int)Global.CalcYFromTwips(p_Twips.Height, p_yDPI));
		}

		private Action TriggerAction(ActionTriggerType trigger)
		{
			if (this.m_Action != null)
			{
				// The first action registered for a trigger wins, and any later ones for the same
				// trigger are ignored.
				for (int i = 0; i < m_Action.Count; ++i)
				{
					if (m_Action[i].Trigger == trigger)
						return m_Action[i];
				}
			}
			return null;
		}

		/// <summary>
		/// Occurs when the state (f.e. button pressed, a value changed) of the field was changed.
		/// </summary>
		public event FieldEventHandler FieldStateChanged;

		/// <summary>
		/// Occurs when the state (f.e. button pressed, a value changed) of the field was changed.
		/// </summary>
		protected void OnFieldStateChanged(FieldEventArgs e)
		{
			if (FieldStateChanged != null)
				FieldStateChanged(this, e);
		}

		/// <summary>
		/// Occurs when the value (string) of the field was changed.
		/// </summary>
		public event FieldEventHandler FieldValueChanged;

		/// <summary>
		/// Occurs when the state (f.e. button pressed, a value changed) of the field was changed.
		/// </summary>
		protected void OnFieldValueChanged(FieldEventArgs e)
		{
			if (FieldValueChanged != null)
				FieldValueChanged(this, e);
		}

		/// <summary>
		/// Occurs when the focus should be changed from one field to another.
		/// </summary>
		public event FieldEventHandler FieldLeave;

		/// <summary>
		/// Occurs when the state (f.e. button pressed, a value changed) of the field was changed.
		/// </summary>
		protected bool OnFieldLeave(FieldEventArgs e)
		{
			Action act = null;
			act = TriggerAction(ActionTriggerType.ChangeValue);
			// A failed value-change action cancels the leave before the format action runs.
			if ((act != null) && (!act.Execute(this.viewer)))
				return false;

			// The LoseFocus action runs before the BeforeFormat action.
			act = TriggerAction(ActionTriggerType.LoseFocus);
			if ((act != null) && (!act.Execute(this.viewer)))
				return false;
			act = TriggerAction(ActionTriggerType.BeforeFormat);
			if ((act != null) && (!act.Execute(this.viewer)))
				return false;

			// FieldLeave is raised only after every action has succeeded.
			if (FieldLeave != null)
				FieldLeave(this, e);
			return true;
		}

		/// <summary>
		/// Occurs when the focus is changed to this formfield.
		/// </summary>
		public event FieldEventHandler FieldEnter;

		/// <summary>
		/// Occurs when the state (f.e. button pressed, a value changed) of the field was changed.
		/// </summary>
		protected void OnFieldEnter(FieldEventArgs e)
		{
			if (FieldEnter != null)
				FieldEnter(this, e);
		}
	}
}
