using System;
using System.Windows.Forms;

namespace Alvavex.EvteVia
{
    /// <summary>
    /// Carries everything needed to show a message box, so the receiver can display it and the
    /// sender can tell which box it was by its Id.
    /// </summary>
    public class MessageBoxShowEventArgs : EventArgs
    {
        /// <summary>
        /// Text to show
        /// </summary>
        public string Text = "";

        public MessageBoxId Id;
        
        /// <summary>
        /// Caption of the MessageBox
        /// </summary>
        public string Caption = "";

        /// <summary>
        /// Button, which should be shown
        /// </summary>
        public MessageBoxButtons Buttons;
        
        /// <summary>
        /// Icon for the MessageBox
        /// </summary>
        public MessageBoxIcon Icon;
        
        /// <summary>
        /// Default button
        /// </summary>
        public MessageBoxDefaultButton DefaultButton;

        /// <summary>
        /// The caption is stored after the buttons and icon, but all six values are always set
        /// here.
        /// </summary>
        public MessageBoxShowEventArgs(
            MessageBoxId id,
            string text,
            string caption,
            MessageBoxButtons buttons,
            MessageBoxIcon icon,
            MessageBoxDefaultButton defaultButton)
        {
            Id = id;
            Text = text;
            Buttons = buttons;
            Icon = icon;
            Caption = caption;
            DefaultButton = defaultButton;
        }
    }
}
