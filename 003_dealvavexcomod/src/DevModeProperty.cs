using System.Windows.Forms;

using de.alvavex.comod;
using de.alvavex.comod.common;
using de.alvavex.comod.native;



namespace de.alvavex.comod
{
    /// <summary>
    /// Defines which devicemode/dev shold be returned
    /// </summary>
    public enum DevModeProperty
    {
        /// <summary>
        /// These numeric values are part of the native contract, so renumbering them changes which
        /// device mode is returned.
        /// </summary>
        Default = 0x00,
        Current = 0x01,
        Printer = 0x02,
        Global = 0x03,
        Application = 0x04
    }
}
