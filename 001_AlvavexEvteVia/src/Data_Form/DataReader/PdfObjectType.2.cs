/*
 * Kinds of PDF object the data reader distinguishes, with UnKnown as zero.
 */
namespace Alvavex.EvteVia.Data_Form.DataReader {
    internal enum PdfObjectType {
        UnKnown = 0,
        PdfString = 1,
        PdfFixedValue = 2,
        PdfDictionary = 3,
        PdfStream = 4,
        PdfArray = 5,
        PdfInt = 6,
        PdfBool = 7
    }
}
