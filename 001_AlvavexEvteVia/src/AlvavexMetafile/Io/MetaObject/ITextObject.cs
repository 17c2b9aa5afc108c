/*
 * Gives get and set access to an object's text as raw bytes.
 */
namespace Alvavex.EvteVia.AlvavexMetafile.Io.MetaObject {
    internal interface ITextObject {
        byte[] GetText();
        void SetText(byte[] a_Text);
    }
}
