/*
 * Creates a horizontal scroll bar, either an Elegant.Ui HorizontalScrollBar or a WinForms
 * HScrollBar depending on the flag. It hooks the bar's ValueChanged event to the base-class
 * handler for that toolkit.
 */
using System;
using Elegant.Ui;

namespace Alvavex.EvteVia.Controls
{
    /// <summary>
    /// Horizontal variant of the independent scroll bar.
    /// </summary>
    internal class IndependentScrollBarH : IndependentScrollBar
    {
        internal IndependentScrollBarH(bool useElegantUI) : base(useElegantUI)
        {
            if (useElegantUI)
            {
                noscrollingPanelScrollBarE = new HorizontalScrollBar();
                // The two toolkits raise ValueChanged with different event argument types, so each
                // variant is hooked to its own handler.
                noscrollingPanelScrollBarE.ValueChanged += new EventHandler<ScrollBarValueChangedEventArgs>(noscrollingPanelE_ValueChanged);
            }
            else
            {
                noscrollingPanelScrollBarW = new System.Windows.Forms.HScrollBar();
                noscrollingPanelScrollBarW.ValueChanged += new EventHandler(noscrollingPanelW_ValueChanged);
            }
        }
    }
}
