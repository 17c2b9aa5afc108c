namespace Alvavex.EvteVia.Globals_and_Helpers
{
    /// <summary>
    /// What ClipboardData carries.
    /// </summary>
    public enum ClipboardDataType
    {
        CopyPages
    }
}
