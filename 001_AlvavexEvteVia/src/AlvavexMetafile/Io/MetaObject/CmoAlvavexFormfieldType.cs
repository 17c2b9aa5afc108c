/*
 * Form field control kinds, from text box to signature pad; -1 means unknown.
 */
namespace Alvavex.EvteVia.AlvavexMetafile.Io.MetaObject {
    public enum CmoAlvavexFormfieldType {
        Unknown = -1,
        TextBox = 0,
        CheckBox = 1,
        RadioButton = 2,
        RadioGroup = 3,
        TextArea = 4,
        DropDown = 5,
        ListBox = 6,
        PushButton = 7,
        SubmitButton = 8,
        PadSignature = 9
    };
}
