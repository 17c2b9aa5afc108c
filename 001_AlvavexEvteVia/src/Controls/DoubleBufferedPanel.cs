using System.Windows.Forms;

namespace Alvavex.EvteVia.Controls
{
    /// <summary>
    /// A panel that paints through a back buffer, so the page table does not flicker.
    /// </summary>
    public class DoubleBufferedPanel : Panel
    {
        public DoubleBufferedPanel()
        {
            this.DoubleBuffered = true;
        }
    }
}
