/*
 * Presents one scroll-bar interface over either a Windows Forms ScrollBar or an Elegant.Ui
 * ScrollBarBase, chosen by the flag given to the constructor. Every property and method branches
 * on that flag and forwards to the selected field only. The protected handler methods relay the
 * wrapped control's ValueChanged, GotFocus and KeyDown events to the delegate fields, so callers
 * can subscribe without knowing which control type is in use. Value is held between 0 and Maximum
 * minus LargeChange, and changing LargeChange applies that limit again.
 */
using System;
using System.Windows.Forms;
using Alvavex.EvteVia.Controls;
using Alvavex.EvteVia.ViewerFragment;
using Alvavex.EvteVia.Annotation;

namespace Alvavex.EvteVia.Controls
{
    class IndependentScrollBar
    {
        /// <summary>
        /// Wrapped control used when useElegantUi is false.
        /// </summary>
        protected System.Windows.Forms.ScrollBar noscrollingPanelScrollBarW;
        /// <summary>
        /// Wrapped control used when useElegantUi is true.
        /// </summary>
        protected Elegant.Ui.ScrollBarBase noscrollingPanelScrollBarE;
        /// <summary>
        /// Subscriber delegates; each stays null until a caller assigns it, and the relay methods
        /// skip the call while it is null.
        /// </summary>
        internal EventHandler ValueChanged;
        internal EventHandler GotFocus;
        internal KeyEventHandler KeyDown;

        /// <summary>
        /// Relay for the Windows Forms control; sender and args are passed through unchanged.
        /// </summary>
        protected void noscrollingPanelW_ValueChanged(object sender, EventArgs e)
        {
            if (ValueChanged != null)
            {
                ValueChanged(sender, e);
            }
        }

        /// <summary>
        /// Relay for the Elegant.Ui control; its ScrollBarValueChangedEventArgs reaches the same
        /// ValueChanged delegate typed as plain EventArgs.
        /// </summary>
        protected void noscrollingPanelE_ValueChanged(object sender, Elegant.Ui.ScrollBarValueChangedEventArgs e)
        {
            if (ValueChanged != null)
            {
                ValueChanged(sender, e);
            }
        }

        protected void noscrollingPanel_GotFocus(object sender, EventArgs e)
        {
            if (GotFocus != null)
            {
                GotFocus(sender, e);
            }
        }

        protected void noscrollingPanelScrollBar_KeyDown(object sender, KeyEventArgs e)
        {
            if (KeyDown != null)
            {
                KeyDown(sender, e);
            }
        }

        /// <summary>
        /// Set by the constructor; every member below reads it to pick the control.
        /// </summary>
        protected bool useElegantUi;
        internal IndependentScrollBar(bool useElegantUI)
        {
            useElegantUi = useElegantUI;
        }

        /// <summary>
        /// The active control typed as a plain Control, used by Visible and by callers that need
        /// only common Control members.
        /// </summary>
        internal Control Control
        {
            get
            {
                return useElegantUi ? noscrollingPanelScrollBarE : noscrollingPanelScrollBarW;
            }
        }

        internal bool Visible
        {
            get
            {
                return (Control).Visible;
            }
            set
            {
                (Control).Visible = value;
            }
        }

        internal int Value
        {
            get
            {
                return useElegantUi ? noscrollingPanelScrollBarE.Value : noscrollingPanelScrollBarW.Value;
            }
            set
            {
                // Clamps before assigning: with Maximum 100 and LargeChange 20, a value of 95
                // becomes 80 and -5 becomes 0. With Maximum 10 and LargeChange 20, the upper bound
                // is negative, so Math.Max makes it 0.
                if (value > Maximum - LargeChange)
                {
                    value = Math.Max(0, Maximum - LargeChange);
                }
                else if (value < 0)
                {
                    value = 0;
                }
                if (useElegantUi)
                {
                    noscrollingPanelScrollBarE.Value = value;
                }
                else
                {
                    noscrollingPanelScrollBarW.Value = value;
                }
            }
        }
        internal int Maximum
        {
            get
            {
                return useElegantUi ? noscrollingPanelScrollBarE.Maximum : noscrollingPanelScrollBarW.Maximum;
            }
            set
            {
                // Assigns only when the new value differs from the current one; Value is not
                // clamped again here.
                if (useElegantUi)
                {
                    if (noscrollingPanelScrollBarE.Maximum != value)
                    {
                        noscrollingPanelScrollBarE.Maximum = value;
                    }
                }
                else if (noscrollingPanelScrollBarW.Maximum != value)
                {
                    noscrollingPanelScrollBarW.Maximum = value;
                }
            }
        }
        internal int LargeChange
        {
            get
            {
                return useElegantUi ? noscrollingPanelScrollBarE.LargeChange : noscrollingPanelScrollBarW.LargeChange;
            }
            set
            {
                if (useElegantUi)
                {
                    noscrollingPanelScrollBarE.LargeChange = value;
                }
                else
                {
                    noscrollingPanelScrollBarW.LargeChange = value;
                }
                // Applies the Value limit again through the Value setter after the change, e.g.
                // Maximum 100, Value 90 and a new LargeChange of 30 give Value 70.
                if (Value > Maximum - value)
                {
                    Value = Math.Max(0, Maximum - value);
                }
            }
        }
        internal int Width
        {
            get
            {
                return useElegantUi ? noscrollingPanelScrollBarE.Width : noscrollingPanelScrollBarW.Width;
            }
        }
        internal int Height
        {
            get
            {
                return useElegantUi ? noscrollingPanelScrollBarE.Height : noscrollingPanelScrollBarW.Height;
            }
            set
            {
                if (useElegantUi)
                {
                    noscrollingPanelScrollBarE.Height = value;
                }
                else
                {
                    noscrollingPanelScrollBarW.Height = value;
                }
            }
        }
        internal int SmallChange
        {
            get
            {
                return useElegantUi ? noscrollingPanelScrollBarE.SmallChange : noscrollingPanelScrollBarW.SmallChange;
            }
            set
            {
                if (useElegantUi)
                {
                    noscrollingPanelScrollBarE.SmallChange = value;
                }
                else
                {
                    noscrollingPanelScrollBarW.SmallChange = value;
                }
            }
        }
        internal int Minimum
        {
            get
            {
                return useElegantUi ? noscrollingPanelScrollBarE.Minimum : noscrollingPanelScrollBarW.Minimum;
            }
            // Forwarded as is; the Value clamp above uses 0 as its lower bound whatever Minimum
            // holds.
            set
            {
                if (useElegantUi)
                {
                    noscrollingPanelScrollBarE.Minimum = value;
                }
                else
                {
                    noscrollingPanelScrollBarW.Minimum = value;
                }
            }
        }
        internal Control Parent
        {
            // Write-only; attaches the active control to the given parent.
            set
            {
                if (useElegantUi)
                {
                    noscrollingPanelScrollBarE.Parent = value;
                }
                else
                {
                    noscrollingPanelScrollBarW.Parent = value;
                }
            }
        }

        internal DockStyle DockStyle
        {
            set
            {
                if (useElegantUi)
                {
                    noscrollingPanelScrollBarE.Dock = value;
                }
                else
                {
                    noscrollingPanelScrollBarW.Dock = value;
                }
            }
        }

        internal void Show()
        {
            if (useElegantUi)
            {
                noscrollingPanelScrollBarE.Show();
            }
            else
            {
                noscrollingPanelScrollBarW.Show();
            }
        }

        internal void Hide()
        {
            if (useElegantUi)
            {
                noscrollingPanelScrollBarE.Hide();
            }
            else
            {
                noscrollingPanelScrollBarW.Hide();
            }
        }
        internal void BringToFront()
        {
            if (useElegantUi)
            {
                noscrollingPanelScrollBarE.BringToFront();
            }
            else
            {
                noscrollingPanelScrollBarW.BringToFront();
            }
        }
    }
}
