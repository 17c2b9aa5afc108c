using System.Windows.Forms;

namespace Alvavex.EvteVia.Controls
{
    /// <summary>
    /// The group box of the option dialogs.
    /// </summary>
    internal class ElegantGroupBox : GroupBox
    {
    }
}
