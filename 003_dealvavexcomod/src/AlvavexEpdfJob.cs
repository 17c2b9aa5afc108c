using de.alvavex.comod.native;
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace de.alvavex.comod
{
    /// <summary>
    /// Class to use the functionality of the CIBepdf module
    /// </summary>
    public class AlvavexEpdfJob : de.alvavex.comod.common.ComodBase
    {
        #region Constants
        /// <summary>
        /// Name attribute of the attachment information
        /// </summary>
        protected const string ATTACHMENT_NAME = "Name: ";

        /// <summary>
        /// Creation attribute of the attachment information
        /// </summary>
        protected const string ATTACHMENT_CREATION_DATE = "Creation Date: ";

        /// <summary>
        /// Size attribute of the attachment information
        /// </summary>
        protected const string ATTACHMENT_SIZE = "Size: ";

        /// <summary>
        /// Length attribute of the attachment information
        /// </summary>
        protected const string ATTACHMENT_LENGTH = "Length: ";

        /// <summary>
        /// Modification attribute of the attachment information
        /// </summary>
        protected const string ATTACHMENT_MODIFICATION_DATE = "Modification Date: ";
        #endregion

        #region Private attributes
        private AlvavexEpdfInterface _moduleInterface;
        #endregion

        #region AlvavexEpdfJob

        /// <summary>
        /// Standard constructor
        /// </summary>
        public AlvavexEpdfJob()
        {
            _jobInterfaceAvailable = false;
            _customModulePathAndName = string.Empty;
            commonConstructing();
        }

        /// <summary>
        /// Constructor with parameter to support custom module paths and names
        /// </summary>
        /// <param name="CustomModulePathAndName">Module path and name</param>
        public AlvavexEpdfJob(string CustomModulePathAndName)
        {
            _jobInterfaceAvailable = false;
            _customModulePathAndName = CustomModulePathAndName;
            commonConstructing();
        }

        /// <summary>
        /// Destructor
        /// </summary>
        ~AlvavexEpdfJob()
        {
        }

        /// <summary>
        /// Common constructor code
        /// </summary>
        private void commonConstructing()
        {
            // load interface
            this._nativeInterface = AlvavexEpdfInterface.Interface;
            // Initialize decides through the out flag whether the job functions are used for every
            // later call.
            this._nativeInterface.Initialize(this._customModulePathAndName, out this._jobInterfaceAvailable);

            // create job if available
            if (_jobInterfaceAvailable)
            {
                // The job id is created only when a job interface exists; all Job* calls below
                // depend on it.
                this._nativeInterface.JobCreateMethod(ref _jobId, IntPtr.Zero);
            }

            // The downcast gives access to the Epdf-specific delegates that the base interface
            // does not have.
            this._moduleInterface = (AlvavexEpdfInterface)this._nativeInterface;
        }

        /// <summary>
        /// Check, if the PDF file is created by this ALVAVEX tools.
        /// </summary>
        ///
        /// <example>
        /// This sample shows how to call the IsEpdf method.
        /// <code>
        /// bool result;
        /// result = alvavexEpdfObject.IsEpdf();
        /// </code>
        /// </example>
        ///
        /// <returns>
        /// <b>True</b> if the pdf is enahaned with ALVAVEX technology, <b>False</b> otherwise.
        /// </returns>
        public bool IsEpdf()
        {
            IntPtr result = IntPtr.Zero;
            // call method
            if (this._jobInterfaceAvailable)
            {
                result = this._moduleInterface.JobIsEpdfMethod(this._jobId);
            }
            else
            {
                result = this._moduleInterface.IsEpdfMethod();
            }

            // check return value
            this.CheckReturnCode(result);

            // A non-zero native result means the PDF is enhanced.
            if (result != IntPtr.Zero)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Get some EnhancedPdfInfo information about the pdf file.
        /// </summary>
        ///
        /// <example>
        /// This sample shows how to call the GetEpdfInfo method.
        /// <code>
        /// bool result;
        /// result = alvavexEpdfObject.GetEpdfInfo();
        /// </code>
        /// </example>
        ///
        /// <seealso cref="GetAttachmentInfoProperty"/>
        ///
        /// <returns>
        /// <b>True</b> if the information could be retrieved from the enhanced PDF,
        /// <b>False</b> otherwise.
        /// </returns>
        public bool GetEpdfInfo()
        {
            IntPtr result = IntPtr.Zero;
            // call method
            if (this._jobInterfaceAvailable)
            {
                result = this._moduleInterface.JobGetEpdfInfoMethod(this._jobId);
            }
            else
            {
                result = this._moduleInterface.GetEpdfInfoMethod();
            }

            // check return value
            this.CheckReturnCode(result);

            // A failure is expected to throw in CheckReturnCode, so this method and the similar
            // ones below return true only.
            return true;
        }

        /// <summary>
        /// Get the EnhancedPdfSettings XML content of the pdf file.
        /// </summary>
        ///
        /// <example>
        /// This sample shows how to call the GetEpdfSettings method.
        /// <code>
        /// bool result;
        /// result = alvavexEpdfObject.GetEpdfSettings();
        /// </code>
        /// </example>
        ///
        /// <returns>
        /// <b>True</b> if the settings could be retrieved from the enhanced PDF,
        /// <b>False</b> otherwise.
        /// </returns>
        public bool GetEpdfSettings()
        {
            IntPtr result = IntPtr.Zero;
            // call method
            if (this._jobInterfaceAvailable)
            {
                result = this._moduleInterface.JobGetEpdfSettingsMethod(this._jobId);
            }
            else
            {
                result = this._moduleInterface.GetEpdfSettingsMethod();
            }

            // check return value
            this.CheckReturnCode(result);

            return true;
        }

        /// <summary>
        /// Get the whole enhanced PDF data regarding embedded files.
        /// </summary>
        /// 
        /// <example>
        /// This sample shows how to call the GetEpdf method.
        /// <code>
        /// bool result;
        /// result = alvavexEpdfObject.GetEpdf();
        /// </code>
        /// </example>
        /// 
        /// <returns>
        /// <b>True</b> if the enhanced PDF could be retrieved,
        /// <b>False</b> otherwise.
        /// </returns>
        public bool GetEpdf()
        {
            IntPtr result = IntPtr.Zero;
            // call method
            if (this._jobInterfaceAvailable)
            {
                result = this._moduleInterface.JobGetEpdfMethod(this._jobId);
            }
            else
            {
                result = this._moduleInterface.GetEpdfMethod();
            }

            // check return value
            this.CheckReturnCode(result);

            return true;
        }

        /// <summary>
        /// Get the specified embedded file.
        /// </summary>
        ///
        /// <param name="index">Index of the embedded file to get.</param>
        ///
        /// <example>
        /// This sample shows how to call the GetEmbeddedFile method.
        /// <code>
        /// bool result;
        /// result = alvavexEpdfObject.GetEmbeddedFile( 2 );
        /// </code>
        /// </example>
        ///
        /// <returns>
        /// <b>True</b> if the file get be got, <b>False</b> otherwise.
        /// </returns>
        public bool GetEmbeddedFile(int index)
        {
            IntPtr result = IntPtr.Zero;
            // call method
            if (this._jobInterfaceAvailable)
            {
                // The index is passed unchanged as a native integer; its range is checked only by
                // the module.
                result = this._moduleInterface.JobGetEmbeddedFileMethod(this._jobId, new IntPtr(index));
            }
            else
            {
                result = this._moduleInterface.GetEmbeddedFileMethod(new IntPtr(index));
            }

            // check return value
            this.CheckReturnCode(result);

            return true;
        }

        /// <summary>
        /// Check is the PDF file is encrypted.
        /// </summary>
        ///
        /// <example>
        /// This sample shows how to call the IsEncryptedPdf method.
        /// <code>
        /// bool result;
        /// result = alvavexEpdfObject.IsEncryptedPdf();
        /// </code>
        /// </example>
        ///
        /// <returns>
        /// <b>True</b> if the pdf is encrypted, <b>False</b> otherwise.
        /// </returns>
        public bool IsEncryptedPdf()
        {
            IntPtr result = IntPtr.Zero;
            // call method
            if (this._jobInterfaceAvailable)
            {
                result = this._moduleInterface.JobIsEncryptedPdfMethod(this._jobId);
            }
            else
            {
                result = this._moduleInterface.IsEncryptedPdfMethod();
            }

            // check return value
            this.CheckReturnCode(result);

            if (result != IntPtr.Zero)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Check is the PDF file is not encrypted or the password is valid.
        /// </summary>
        ///
        /// <example>
        /// This sample shows how to call the IsPasswordValid method.
        /// <code>
        /// bool result;
        /// result = alvavexEpdfObject.IsPasswordValid();
        /// </code>
        /// </example>
        ///
        /// <returns>
        /// <b>True</b> if the pdf is not encrypted or the password is valid, <b>False</b> otherwise.
        /// </returns>
        public bool IsPasswordValid()
        {
            // Unlike the other checks, this one always uses the global function, even when a job
            // interface exists.
            IntPtr result = IntPtr.Zero;
            // call method
            result = this._moduleInterface.IsPasswordValidMethod();

            // check return value
            this.CheckReturnCode(result);

            if (result != IntPtr.Zero)
            {
                return true;
            }

            return false;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Get the "AttachmentInfo" property.
        /// </summary>
        /// <returns>
        /// The attachment information
        /// </returns>
        ///
        /// <example>
        /// This sample shows how to call the GetAttachmentInfo method.
        /// <code>
        /// AttachmentInfo[] result;
        /// result = alvavexEpdfObject.GetAttachmentInfoProperty();
        /// </code>
        /// </example>
        ///
        /// <seealso cref="GetEpdfInfo"/>
        public AttachmentInfo[] GetAttachmentInfoProperty()
        {
            // The info has to be refreshed first so the module holds current data before the
            // "EnhancedPdfInfo" property is read.
            GetEpdfInfo();
            String epdfInfo = GetStringProperty("EnhancedPdfInfo");
            // Lines are split on CRLF only, and empty lines are dropped, so blank separators
            // between files do not count.
            String[] lines = epdfInfo.Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);

            // Empty info gives null instead of an empty array.
            if (lines.Length == 0)
            {
                return null;
            }

            // The first line must start with the file count followed by a space; for "2 embedded
            // files" the array gets 2 slots. A line with no space makes IndexOf return -1, and
            // Substring then throws.
            int numberOfEmbeddedFile = Convert.ToInt32(lines[0].Substring(0, lines[0].IndexOf(' ')));
            AttachmentInfo[] result = new AttachmentInfo[numberOfEmbeddedFile];
            // Five of the prefixed fields complete one file: Name, Creation Date, Length,
            // Modification Date and Size.
            int number = 5; //5 attachments information per file
            int count = 0;
            int currentFile = 0;

            foreach (string line in lines)
            {
                if (currentFile >= result.Length)
                {
                    break;
                }

                // A new entry is created only when the slot is empty, which also resets the field
                // counter for that file.
                if (result[currentFile] == null)
                {
                    count = 0;
                    result[currentFile] = new AttachmentInfo();
                }

                if (line.StartsWith(ATTACHMENT_NAME))
                {
                    result[currentFile].FileName = line.Substring(ATTACHMENT_NAME.Length);
                    count++;
                }
                else if (line.StartsWith(ATTACHMENT_CREATION_DATE))
                {
                    result[currentFile].CreationDate = line.Substring(ATTACHMENT_CREATION_DATE.Length);
                    count++;
                }
                else if (line.StartsWith(ATTACHMENT_LENGTH))
                {
                    result[currentFile].Length = Convert.ToInt32(line.Substring(ATTACHMENT_LENGTH.Length));
                    count++;
                }
                else if (line.StartsWith(ATTACHMENT_MODIFICATION_DATE))
                {
                    result[currentFile].ModificationDate = line.Substring(ATTACHMENT_MODIFICATION_DATE.Length);
                    count++;
                }
                else if (line.StartsWith(ATTACHMENT_SIZE))
                {
                    // The size keeps only the digits before " Bytes"; "Size: 1024 Bytes" gives
                    // 1024. A line without " Bytes" gives a negative length, and Substring then
                    // throws.
                    result[currentFile].FileSize = Convert.ToInt32(line.Substring(ATTACHMENT_SIZE.Length, line.IndexOf(" Bytes") - ATTACHMENT_SIZE.Length));
                    count++;
                }

                // Once five fields are read, the next line goes to the next slot. Lines after the
                // last slot is filled are not read.
                if (count == number)
                {
                    currentFile++;
                }
            }

            return result;
        }
        #endregion

        #region Internal functions

        /// <summary>
        /// Throw a new exception with the "errorCode" and the "errorText".
        /// </summary>
        protected internal override void ThrowExceptionIntern(int errorCode, string errorText)
        {
            throw new AlvavexEpdfJobException(errorCode, errorText);
        }

        /// <summary>
        /// Throw a new exception with the "errorText".
        /// </summary>
        protected internal override void ThrowExceptionIntern(string errorText)
        {
            throw new AlvavexEpdfJobException(errorText);
        }

        /// <summary>
        /// Set CIBepdf member function property.
        /// This method can be used, if no job interface is available.
        /// </summary>
        ///
        /// <param name="propertyName">Predefined name of the property</param>
        /// <param name="propertyValue">Value of the property to set.</param>
        ///
        /// <example>
        /// This sample shows how to call the SetProperty method.
        /// <code>
        /// int result;
        /// result = alvavexEpdfObject.SetProperty( "PageNumber", 5 );
        /// </code>
        /// </example>
        ///
        /// <seealso cref="GetPropertyIntern(string, IntPtr, IntPtr)"/>
        ///
        /// <returns>The return value of the called CIBepdf function.</returns>
        protected internal override IntPtr SetPropertyIntern(string propertyName, IntPtr propertyValue)
        {
            if (this._jobInterfaceAvailable)
            {
                throw new NotSupportedException();
            }
            return this._moduleInterface.SetPropertyMethod(propertyName, propertyValue);
        }

        /// <summary>
        /// Get CIBepdf member function property.
        /// </summary>
        ///
        /// <param name="propertyName">Predefined name of the property</param>
        /// <param name="propertyValue">Pointer to a buffer that receives the property value.</param>
        /// <param name="propertyValueBufferLength">Pointer to a variable that specifies the size of the
        /// buffer pointed to by the propertyValue parameter (in characters), including the null-terminating
        /// character.</param>
        ///
        /// <example>
        /// This sample shows how to call the GetPropertyIntern method.
        /// <code>
        /// StringBuilder fileName;
        /// IntPtr bufferLength;
        /// int result;
        /// result = alvavexEpdfObject.GetPropertyIntern( "FileName" , fileName, bufferLength );
        /// </code>
        /// </example>
        ///
        /// <seealso cref="SetPropertyIntern(string, IntPtr)"/>
        ///
        /// <returns>The return value of the called CIBepdf function.</returns>
        protected internal override IntPtr GetPropertyIntern(string propertyName, IntPtr propertyValue, IntPtr propertyValueBufferLength)
        {
            if (this._jobInterfaceAvailable)
            {
                // With a job interface, every property read is tied to the job id; otherwise the
                // global function is used.
                return this._moduleInterface.JobGetPropertyMethod(this._jobId, propertyName, propertyValue,
                    propertyValueBufferLength);
            }
            return this._moduleInterface.GetPropertyMethod(propertyName, propertyValue,
                propertyValueBufferLength);
        }

        /// <summary>
        /// Get last error number of the CIBepdf module.
        /// </summary>
        ///
        /// <returns>
        /// The Last error number of the CIBepdf module as IntPtr value.
        /// </returns>
        protected internal override IntPtr GetLastErrorIntern(ref IntPtr error)
        {
            if (this._jobInterfaceAvailable)
            {
                // Job mode uses the job error function with the job id, so errors stay per job.
                return this._moduleInterface.JobGetErrorMethod(this._jobId, ref error);
            }
            return this._moduleInterface.GetLastErrorMethod(ref error);
        }

        /// <summary>
        /// Get description of the last error number of the CIBepdf module.
        /// </summary>
        ///
        /// <returns>
        /// The description for the last error number of the CIBepdf module as IntPtr value.
        /// </returns>
        protected internal override IntPtr GetLastErrorTextIntern(StringBuilder textBuffer, IntPtr bufferLength)
        {
            if (this._jobInterfaceAvailable)
            {
                return this._moduleInterface.JobGetErrorTextMethod(this._jobId, textBuffer, bufferLength);
            }
            return this._moduleInterface.GetLastErrorTextMethod(textBuffer, bufferLength);
        }

        /// <summary>
        /// Get description for an number of an error of the CIBepdf module.
        /// </summary>
        ///
        /// <returns>
        /// The code description of the module for the error number as IntPtr value.
        /// </returns>
        protected internal override IntPtr GetErrorTextIntern(IntPtr error, StringBuilder textBuffer, IntPtr bufferLength)
        {
            return this._moduleInterface.GetErrorTextMethod(error, textBuffer, bufferLength);
        }

        /// <summary>
        /// Get the version number of the CIBepdf module.
        /// </summary>
        ///
        /// <example>
        /// This sample shows how to call the GetVersion method.
        /// <code>
        /// UINT64 version;
        /// version = alvavexEpdfObject.GetVersion();
        /// </code>
        /// </example>
        ///
        /// <returns>
        /// The version number of the module as UINT64 value.
        /// </returns>
        protected internal override IntPtr GetVersionIntern(ref UIntPtr version)
        {
            return this._moduleInterface.GetVersionMethod(ref version);
        }

        /// <summary>
        /// Get the version number of the CIBepdf module.
        /// </summary>
        ///
        /// <example>
        /// This sample shows how to call the GetVersionText method.
        /// <code>
        /// char* version;
        /// version = alvavexEpdfObject.GetVersionText();
        /// </code>
        /// </example>
        ///
        /// <returns>
        /// The version number of the module as StringBuilder value.
        /// </returns>
        /// 
        protected internal override IntPtr GetVersionTextIntern(StringBuilder text, IntPtr maxLength)
        {
            return this._moduleInterface.GetVersionTextMethod(text, maxLength);
        }

        /// <summary>
        /// Set CIBepdf member function property as buffer.
        /// This method can be used, if a job interface is available.
        /// </summary>
        ///
        /// <param name="name">Predefined name of the property</param>
        /// <param name="value">Pointer to a buffer that contains the property value</param>
        ///
        /// <seealso cref="SetProperty(string, byte[])"/>
        ///
        /// <returns>The return value of the called CIBepdf function.</returns>
        protected internal override IntPtr SetPropertyIntern(string name, IntPtr value, IntPtr length)
        {
            // A buffer property can be set only through the job function; without a job interface
            // this throws.
            if (this._jobInterfaceAvailable)
            {
                return this._nativeInterface.JobSetPropertyMethod(this._jobId, name, value, length);
            }
            throw new NotSupportedException();
        }

        /// <summary>
        /// Class representing embedded files
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public class AttachmentInfo
        {
            /// <summary>
            /// The filename
            /// </summary>
            [MarshalAs(UnmanagedType.LPStr)]
            public string FileName;
            /// <summary>
            /// The attachment's creation date string
            /// </summary>
            [MarshalAs(UnmanagedType.LPStr)]
            public string CreationDate;
            /// <summary>
            /// The attachment's modification date string
            /// </summary>
            [MarshalAs(UnmanagedType.LPStr)]
            public string ModificationDate;
            /// <summary>
            /// The file size
            /// </summary>
            [MarshalAs(UnmanagedType.SysInt)]
            public int FileSize;
            /// <summary>
            /// The length which is the same as file size
            /// </summary>
            [MarshalAs(UnmanagedType.SysInt)]
            public int Length;
        }

        #endregion
    }
}
