/*
 * Converts a TIFF image, given as a file path or an in-memory byte array, into a new TIFF through
 * a native format job, keeping the source's horizontal resolution and color depth. Convert opens
 * the source with GDI+ to read its TIFF tags and maps them to job properties. It then loads and
 * saves through the job, whose module path comes from NativeDllPath and the process bitness.
 * Failures are stored in the error fields, and FileCompleted is raised with the outcome. Setting
 * IsStopped to true detaches all event handlers.
 */
using System;
using System.Collections.Generic;
using de.alvavex.comod;
using Alvavex.EvteVia;
using System.IO;
using System.Drawing.Imaging;
using System.Drawing;

namespace Alvavex.EvteVia.Converter
{
    /// <summary>
    /// Callers set the source (DocumentData or SourceFileName) and optionally DestFileName,
    /// NativeDllPath and RedactionData, then call Convert; the output side is fixed to TIFF.
    /// </summary>
    class TIFF2TIFF : IFileConverter
    {

        #region attributes
        private MimeType _sourceMimetype = MimeType.TIF;
        private string _sourceFileName = "";
        private string _destFileName = "";
        /// <summary>
        /// Only the native format exception handler in Convert assigns this; a nonzero value makes
        /// FileCompleted report the conversion as stopped by error.
        /// </summary>
        private int _comodErrNo;
        private string _comodErrText = "";
        private string _nativeDllPath = "";
        private bool _isStopped;
        private byte[] _documentData = null;
        private int _insertAtPageNr = -1;
        private object _data = null;
        private string _pagesToConvert = "";
        private string _requestedPage = "";
        private FileConverterEventHandler _pageCompleted;
        private FileConverterEventHandler _fileCompleted;
        private FileConverterEventHandler _onConvertError;
        private bool _useInputFileSettings = true;
        private string _redactionData = null;
        #endregion


        /// <summary>
        /// The add and remove accessors are marked Synchronized, so they lock on this instance and
        /// handlers attached or detached from several threads do not lose updates to the delegate
        /// field.
        /// </summary>
        public event FileConverterEventHandler PageCompleted{[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        	add{_pageCompleted += value;}[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        	remove{_pageCompleted -= value;}}
        public event FileConverterEventHandler FileCompleted { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        	add{_fileCompleted += value;}[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        	remove{_fileCompleted -= value;}}
        public event FileConverterEventHandler OnConvertError { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        	add{_onConvertError += value;}[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        	remove{_onConvertError -= value;}}


        #region properties
        public MimeType SourceMimeType
        {
            get
            {
                return _sourceMimetype;
            }
            set
            {
                _sourceMimetype = value;
            }
        }
        
        public string RequestedPages
        {
            get
            {
                return _requestedPage;
            }
            set
            {
                _requestedPage = value;
            }
        }

        /// <summary>
        /// The output format is fixed: the getter always returns TIF and the setter discards the
        /// value it receives.
        /// </summary>
        public MimeType DestMimeType
        {
            get
            {
                return MimeType.TIF;
            }

            set
            {
            }
        }

        public string SourceFileName
        {
            get
            {
                return _sourceFileName;
            }
            set
            {
                _sourceFileName = value;
            }
        }

        public string DestFileName
        {
            get
            {
                return _destFileName;
            }
            set
            {
                _destFileName = value;
            }
        }

        public int ComodErrNr
        {
            get
            {
                return _comodErrNo;
            }
        }

        public string ComodErrText
        {
            get
            {
                return _comodErrText;
            }
        }

        public bool IsStopped
        {
            get
            {
                return _isStopped;
            }
            set
            {
                _isStopped = value;
                // Setting true clears all three handler fields, so no PageCompleted, FileCompleted
                // or OnConvertError handler runs afterwards unless one is attached again; setting
                // false does not restore them.
                if (_isStopped)
                {
                    _pageCompleted = null;
                    _fileCompleted = null;
                    _onConvertError = null;
                }
            }
        }

        public byte[] DocumentData
        {
            get
            {
                return _documentData;
            }
            set
            {
                _documentData = value;
            }
        }

        public string NativeDllPath
        {
            get
            {
                return _nativeDllPath;
            }
            set
            {
                _nativeDllPath = value;
            }
        }
        public int InsertAtPageNr
        {
            get
            {
                return _insertAtPageNr;
            }
            set
            {
                _insertAtPageNr = value;
            }
        }
        public object Data
        {
            get
            {
                return _data;
            }
            set
            {
                _data = value;
            }
        }

        /// <summary>
        /// Gets or sets which pages of the source document shoud be converted
        /// Possible formats:
        /// 1,3,4,6-8
        /// </summary>
        public string PagesToConvert
        {
            get
            {
                return _pagesToConvert;
            }
            set
            {
                _pagesToConvert = value;
            }
        }

        /// <summary>
        /// Sets or gets the useInputFileSettings property. If the vaule is true, the converter reads the settings from the input file. 
        /// </summary>
        public bool UseInputFileSettings
        {
            get
            {
                return _useInputFileSettings;
            }
            set
            {
                _useInputFileSettings = value;
            }
        }

        /// <summary>
        /// Redaction data
        /// </summary>
        public string RedactionData
        {
            get
            {
                return _redactionData;
            }
            set
            {
                _redactionData = value;
            }
        }
        #endregion


        /// <summary>
        /// Returns true only when the job loads and saves without throwing; any exception yields
        /// false. Error detail goes to ComodErrText, and for native format errors also to
        /// ComodErrNr.
        /// </summary>
        public bool Convert()
        {

            AlvavexFormatJob convertJob = null;
            string outputFileName = _destFileName;
            string errorText = null;
            try
            {
                convertJob = new AlvavexFormatJob(_moduleName());

                // In-memory data takes precedence: when DocumentData is non-null, SourceFileName
                // is ignored both here and when the bitmap is opened below.
                if (_documentData != null)
                {
                    convertJob.SetProperty("InputMemoryAddress", Global.GetMemoryInputMemoryAddress(_documentData));
                }
                else
                {
                    convertJob.SetProperty("InputFilename", _sourceFileName);
                }

                if (!string.IsNullOrEmpty(_destFileName))
                {
                    convertJob.SetProperty("OutputFilename", _destFileName);
                }
                else
                {
                    // get unique filename
                    string fn = GetUniqueFilename("image TIF.tif");
                    // save in my documents
                    outputFileName = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\" + fn;
                    // Example: if image TIF0.tif and image TIF1.tif already exist in the Personal
                    // folder, the output becomes image TIF2.tif there; outputFileName is also what
                    // the FileCompleted event reports.
                    convertJob.SetProperty("OutputFilename", outputFileName);
                }
                
                convertJob.SetProperty("CallerApplicationname", "Image Viewer");

                convertJob.SetProperty("InputFormat", "FormatTiff");
                convertJob.SetProperty("OutputFormat", "FormatTiff");

                convertJob.SetProperty("GraphicResolution", "0");
                string tiffColorDepth = "";
                // These are the values passed when the source lacks the matching tag: an empty
                // color depth and a resolution of 1.
                ulong tiffResolution = 1;

                // The bitmap is opened from DocumentData when it is set, otherwise from the source
                // file name.
                Bitmap bitmap = _documentData != null ? new Bitmap(new MemoryStream(_documentData)) : new Bitmap(_sourceFileName);

                // PropertyItems exposes the raw TIFF tags; only tag 282 (XResolution) and tag 258
                // (BitsPerSample) are read, and if a tag appears more than once the last
                // occurrence wins.
                PropertyItem[] propertyItems = bitmap.PropertyItems;
                foreach(PropertyItem pi in propertyItems)
                {
                    switch (pi.Id)
                    {
                        // X Resolution
                        case 282:
                            // XResolution is a TIFF RATIONAL, two unsigned 32-bit values,
                            // numerator then denominator. Integer division truncates, so 300/1
                            // gives 300 and 1201/4 also gives 300.
                            tiffResolution = BitConverter.ToUInt32(pi.Value, 0) / BitConverter.ToUInt32(pi.Value, 4);
                            break;
                        // Bits per sample
                        // 1 =2 colors, 8 = 256 colors, 24 = More than 256 colors
                        case 258:
                            ushort[] bitsPerSample = new ushort[pi.Len];
                            // Len is the value length in bytes, not a sample count, so 2 bytes
                            // means one 16-bit sample (bilevel, palette or grayscale), while a
                            // longer value such as 6 bytes for three RGB samples selects
                            // TrueColor.
                            if (pi.Len == 2)
                            {
                                bitsPerSample[0] = BitConverter.ToUInt16(pi.Value, 0);
                                if (bitsPerSample[0] == 1)
                                {
                                    tiffColorDepth = "2Colors";
                                }
                                else
                                {
                                    // Any single sample wider than 1 bit is treated as the
                                    // 256-entry case, and the palette decides between grayscale
                                    // and color.
                                    if (IsGrayscalePalette(bitmap.Palette))
                                    {
                                        tiffColorDepth = "256Grayscale";
                                    }
                                    else
                                    {
                                        tiffColorDepth = "256Colors";
                                    }
                                }
                            }
                            else
                            {
                                tiffColorDepth = "TrueColor";
                            }
                            break;
                        default:
                            break;
                    }
                }
                convertJob.SetProperty("TiffColorDepth", tiffColorDepth);
                // Convert.ToUInt16 throws OverflowException for a resolution above 65535, which
                // the general catch turns into a false result.
                convertJob.SetProperty("TiffResolution", System.Convert.ToUInt16(tiffResolution));
                convertJob.SetProperty("TiffCompressMethod", "LZW");

                if (!string.IsNullOrEmpty(_redactionData))
                {
                    convertJob.SetProperty("Overlay", _redactionData);
                }

                // The bitmap is released before Load, since a GDI+ bitmap opened from a file keeps
                // that file open while it lives.
                bitmap.Dispose();
                bitmap = null;
                
                // Load must come before Save; on success the job is disposed here, while the
                // native-error handler disposes it itself.
                convertJob.Load();
                convertJob.Save();

                convertJob.Dispose();
                convertJob = null;
            }
            catch (AlvavexFormatException e)
            {
                // Native failures keep both the code and the text; the nonzero code is what the
                // finally block reports as the event text.
                _comodErrText = e.ErrorText;
                _comodErrNo = e.ErrorCode;
                if (convertJob != null)
                {
                    convertJob.Dispose();
                    convertJob = null;
                }
                return false;
            }
            catch (Exception ex)
            {
                // Other exceptions leave ComodErrNr unchanged and pass their message to the event
                // through errorText.
                _comodErrText = ex.Message;
                errorText = ex.Message;
                return false;
            }
            finally
            {
                // This runs on every path, including the failures that return false, so
                // FileCompleted fires even on failure. A native error code or any other exception
                // marks the event as stopped by error.
                if (_fileCompleted != null)
                {
                    FileConverterEventArgs e = new FileConverterEventArgs();
                    // When no destination was set, this is the generated name passed to the job.
                    e.Filename = outputFileName;
                    e.OrigFilename = SourceFileName;
                    if (_comodErrNo != 0)
                    {
                        e.IsConvertStoppedByError = true;
                        // The event text is the numeric code turned into a string, so a code of 12
                        // becomes "12".
                        e.Text = _comodErrNo + "";
                    }
                    else if (errorText != null)
                    {
                        e.IsConvertStoppedByError = true;
                        e.Text = errorText;
                    }
                    _fileCompleted(this, e);
                }
            }
            return true;
        }

        /// <summary>
        /// Returns true when every palette entry has zero saturation, meaning equal red, green and
        /// blue. An empty palette has no entries to reject, so it also counts as grayscale.
        /// </summary>
        private bool IsGrayscalePalette(ColorPalette palette)
        {
            foreach (Color entry in palette.Entries)
            {
                if (entry.GetSaturation() != 0f)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Erzeugt einen eindeutigen Dateinamen im Ordner "Eigene Dokumente".
        /// An den Namen ohne Endung wird die erste freie Nummer angehängt.
        /// 
        /// OldName = test.tif Neuer Name = test0.tif   
        /// </summary>
        private string GetUniqueFilename(string oldName)
        {
            // Strips everything from the last dot onward, so image TIF.tif becomes image TIF; a
            // name without a dot makes LastIndexOf return -1 and Remove throw.
            string nameOfFile = oldName.Remove(oldName.LastIndexOf('.'));
            string folder = Environment.GetFolderPath(Environment.SpecialFolder.Personal);

            int num = 0;
            // Counts up from 0 until no file with that number exists, so the first free number is
            // used, not one above the highest; the extension is always .tif whatever oldName had.
            while (new FileInfo(Path.Combine(folder, nameOfFile + string.Format("{0}.tif", num))).Exists)
            {
                num++;
            }
            return nameOfFile + string.Format("{0}.tif", num);
        }

        private string _moduleName()
        {
            if (_nativeDllPath != null && _nativeDllPath != "")
            {
                // IntPtr.Size is 4 in a 32-bit process and 8 in a 64-bit one; any other size falls
                // back to the 32-bit module.
                switch (IntPtr.Size)
                {
                    case 4:
                        return Path.Combine(_nativeDllPath, "cibprt32.dll");
                    case 8:
                        return Path.Combine(_nativeDllPath, "cibprt64.dll");
                    default:
                        return Path.Combine(_nativeDllPath, "cibprt32.dll");
                }
            }
            else
            {
                // With no NativeDllPath set, an empty module name is what the job constructor
                // receives.
                return "";
            }
        }




    }
}
