/*
 * Holds the appearance and behaviour settings for one PDF form field as plain get/set properties,
 * with no validation and no links between them. Border and text colors default to black and the
 * background to Color.Empty. Printable starts on, FontName is an empty string, Caption and Font
 * are null, and all other flags are false and numbers 0. Font, FontName and FontSize are stored
 * separately, so setting one never updates the others. Code that reads the style decides which of
 * them applies.
 */
using System.Drawing;

namespace Alvavex.EvteVia
{
    /// <summary>
    /// FontStyle for PDF-FormFields
    /// </summary>
    public class FormFieldStyle
    {
        #region Declarations

        private string m_Caption;
        private string m_FontName = string.Empty;
        private Font m_Font;
        private float m_FontSize;
        private Color m_BorderColor = Color.Black;
        /// <summary>
        /// Color.Empty by default, whose IsEmpty is true. This lets a reader tell "no background
        /// chosen" apart from a background set to a real color.
        /// </summary>
        private Color m_BackColor = Color.Empty;
        private Color m_ForeColor = Color.Black;
        private float m_BorderWidth;
        private FormFieldBorderStyle m_BorderStyle;
        private FormFieldJustification m_Justification;
        /// <summary>
        /// The only flag that starts true; a new style gives a printable field unless this is
        /// cleared.
        /// </summary>
        private bool m_Printable = true;
        private bool m_ReadOnly;
        private bool m_Required;
        private bool m_Comb;
        private bool m_NoScroll;
        private bool m_NoToggleOff;
        private bool m_NoToggleOn;
        private bool m_RadiosInUnison;
        private bool m_MultiLine;
        private int m_MaxLen;
        private int m_Orientation;
        
        /// <summary>
        /// Null until set; no default text is assigned.
        /// </summary>
        public string Caption
        {
            get
            {
                return m_Caption;
            }
            set
            {
                m_Caption = value;
            }
        }

        public Color BorderColor
        {
            get
            {
                return m_BorderColor;
            }
            set
            {
                m_BorderColor = value;
            }
        }

        public Color BackColor
        {
            get
            {
                return m_BackColor;
            }
            set
            {
                m_BackColor = value;
            }
        }

        public Color ForeColor
        {
            get
            {
                return m_ForeColor;
            }
            set
            {
                m_ForeColor = value;
            }
        }

        /// <summary>
        /// Stores the reference it is given. Nothing here copies or disposes the Font, so its owner
        /// keeps control of its lifetime.
        /// </summary>
        public Font Font
        {
            get
            {
                return m_Font;
            }
            set
            {
                m_Font = value;
            }
        }
        
        public string FontName
        {
            get
            {
                return m_FontName;
            }
            set
            {
                m_FontName = value;
            }
        }

        /// <summary>
        /// Any float is accepted, including 0 and negative values; 0 is also the default.
        /// </summary>
        public float FontSize
        {
            get
            {
                return m_FontSize;
            }
            set
            {
                m_FontSize = value;
            }
        }

        /// <summary>
        /// Defaults to 0; as with FontSize, no range is enforced.
        /// </summary>
        public float BorderWidth
        {
            get
            {
                return m_BorderWidth;
            }
            set
            {
                m_BorderWidth = value;
            }
        }

        public FormFieldBorderStyle BorderStyle
        {
            get
            {
                return m_BorderStyle;
            }
            set
            {
                m_BorderStyle = value;
            }
        }

        public FormFieldJustification Justification
        {
            get
            {
                return m_Justification;
            }
            set
            {
                m_Justification = value;
            }
        }

        /// <summary>
        /// A plain integer with no check, so any value is kept as given.
        /// </summary>
        public int Orientation
        {
            get
            {
                return m_Orientation;
            }
            set
            {
                m_Orientation = value;
            }
        }

        public bool Printable
        {
            get
            {
                return m_Printable;
            }
            set
            {
                m_Printable = value;
            }
        }

        public bool ReadOnly
        {
            get
            {
                return m_ReadOnly;
            }
            set
            {
                m_ReadOnly = value;
            }
        }

        /// <summary>
        /// Independent of ReadOnly; both can be true at once.
        /// </summary>
        public bool Required
        {
            get
            {
                return m_Required;
            }
            set
            {
                m_Required = value;
            }
        }

        public bool Comb
        {
            get
            {
                return m_Comb;
            }
            set
            {
                m_Comb = value;
            }
        }

        public bool NoScroll
        {
            get
            {
                return m_NoScroll;
            }
            set
            {
                m_NoScroll = value;
            }
        }

        /// <summary>
        /// Backed by m_NoToggleOff; the property and field names differ only by "To".
        /// </summary>
        public bool NoToggleToOff
        {
            get
            {
                return m_NoToggleOff;
            }
            set
            {
                m_NoToggleOff = value;
            }
        }

        /// <summary>
        /// Backed by m_NoToggleOn.
        /// </summary>
        public bool NoToggleToOn
        {
            get
            {
                return m_NoToggleOn;
            }
            set
            {
                m_NoToggleOn = value;
            }
        }

        public bool RadiosInUnison
        {
            get
            {
                return m_RadiosInUnison;
            }
            set
            {
                m_RadiosInUnison = value;
            }
        }

        /// <summary>
        /// Defaults to 0. Negative values are kept as well, since the setter checks nothing.
        /// </summary>
        public int MaxLen
        {
            get
            {
                return m_MaxLen;
            }
            set
            {
                m_MaxLen = value;
            }
        }

        
        /// <summary>
        /// Independent of Comb and MaxLen; nothing here prevents setting several of them together.
        /// </summary>
        public bool MultiLine
        {
            get
            {
                return m_MultiLine;
            }
            set
            {
                m_MultiLine = value;
            }
        }
     
        #endregion
    }
}
