/*
 * Tags each PdfObject subclass by kind so callers can branch on a value instead of a type check.
 */
namespace Alvavex.EvteVia.Data_Form.DataReader
{
    enum PdfObjectType
    {
        PdfInvalid,
        PdfString,
        PdfInt,
        PdfBool,
        PdfFixedValue,
        PdfRealValue,
        PdfArray,
        PdfDictionary,
        PdfStream
    }
}
