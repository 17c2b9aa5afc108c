/*
 * Data kinds of a form field, with -1 meaning unknown.
 */
namespace Alvavex.EvteVia.AlvavexMetafile.Io.MetaObject {
    public enum CmoAlvavexFormfieldArt {
        UnknownArt = -1,
        StringField = 0,
        IntField = 1,
        FloatField = 2,
        DateField = 3
    };
}
