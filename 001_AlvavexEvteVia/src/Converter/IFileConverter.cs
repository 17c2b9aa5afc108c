/*
 * Contract for a file converter. Callers set source and destination mime types, file names or
 * in-memory DocumentData, then call Convert, which reports success as a bool.
 */
using System;
using Alvavex.EvteVia.Comed;

namespace Alvavex.EvteVia.Converter {
    //
    // IFileConverter
    //
    // Class implementing the IFileConverter interface should implement
    // file conversion stuff.
    //
    // interface to WrtxtConverter6.dll and PdfConverter.dll

    public interface IFileConverter {
        /// <summary>
        /// Progress and failure are reported through these events, and error details through
        /// ComodErrNr and ComodErrText.
        /// </summary>
        event FileConverterEventHandler PageCompleted;
        event FileConverterEventHandler FileCompleted;
        event FileConverterEventHandler OnConvertError;

        // converter member variables
        MimeType SourceMimeType {get; set;}
        MimeType DestMimeType {get; set;}
        string SourceFileName {get; set;}
        string DestFileName {get; set;}
        int ComodErrNr { get; }
        string ComodErrText { get; }
        bool IsStopped {get; set;}
        byte[] DocumentData { get; set;}
        string NativeDllPath {get; set;}
        int InsertAtPageNr {get; set;}
        object Data {get; set;}
        string PagesToConvert {get; set;}
        string RequestedPages {get; set;}

        bool Convert();
    }
}
