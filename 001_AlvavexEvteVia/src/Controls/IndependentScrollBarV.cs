/*
 * Builds the vertical form of an independent scroll bar by creating either an Elegant.Ui
 * VerticalScrollBar or a Windows Forms VScrollBar, depending on the constructor flag, and hooking
 * its value-change, focus and key events to handlers on this instance.
 */
namespace Alvavex.EvteVia.Controls
{
    using Elegant.Ui;
    using System;
    using System.Windows.Forms;

    class IndependentScrollBarV : IndependentScrollBar
    {
        internal IndependentScrollBarV(bool useElegantUI) : base(useElegantUI)
        {
            // Only one of the two scroll-bar fields is assigned here, chosen by the same flag that
            // is passed to the base constructor, so code that touches either field has to follow
            // that flag.
            if(useElegantUI) 
            {
                this.noscrollingPanelScrollBarE = new VerticalScrollBar();
                this.noscrollingPanelScrollBarE.ValueChanged += new EventHandler<ScrollBarValueChangedEventArgs>(this.noscrollingPanelE_ValueChanged);
                this.noscrollingPanelScrollBarE.GotFocus += new EventHandler(this.noscrollingPanel_GotFocus);
                this.noscrollingPanelScrollBarE.KeyDown += new KeyEventHandler(this.noscrollingPanelScrollBar_KeyDown);
            } 
            else 
            {
                this.noscrollingPanelScrollBarW = new System.Windows.Forms.VScrollBar();
                this.noscrollingPanelScrollBarW.ValueChanged += new System.EventHandler(this.noscrollingPanelW_ValueChanged);
                this.noscrollingPanelScrollBarW.GotFocus += new System.EventHandler(this.noscrollingPanel_GotFocus);
                this.noscrollingPanelScrollBarW.KeyDown += new System.Windows.Forms.KeyEventHandler(this.noscrollingPanelScrollBar_KeyDown);
            }
        }

	}
}
