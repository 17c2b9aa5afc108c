using System;
using System.Text;
using de.alvavex.comod.common;
using de.alvavex.comod.native;
using System.Runtime.InteropServices;

namespace de.alvavex.comod
{
    public class AlvavexEpdf : common.ComodJobBase
    {
        private native.AlvavexEpdfInterface _moduleInterface;

        #region c'tor/d'tor
        public AlvavexEpdf()
        {
            _jobInterfaceAvailable = false;
            _customModulePathAndName = string.Empty;
            commonConstructing();
        }

        public AlvavexEpdf(string CustomModulePathAndName)
        {
            _jobInterfaceAvailable = false;
            _customModulePathAndName = CustomModulePathAndName;
            commonConstructing();
        }

        ~AlvavexEpdf()
        {
        }

        private void commonConstructing()
        {

            _nativeInterface = native.AlvavexEpdfInterface.Interface;
            _nativeInterface.Initialize(_customModulePathAndName, out _jobInterfaceAvailable);
            _moduleInterface = (native.AlvavexEpdfInterface)_nativeInterface;
        }

        #endregion
        #region internal override

        /// <summary>
        /// Throws a AlvavexEpdf comod expception object with given error text and error code.
        /// </summary>
        /// <param name="errorCode">comod Error code which indicates the reason for the exception.</param>
        /// <param name="errorText">Text which describes the reason for the exception.</param>
        protected internal override void ThrowExceptionIntern(int errorCode, string errorText)
        {
            throw new AlvavexEpdfException(errorCode, errorText);
        }

        /// <summary>
        /// Throws a AlvavexEpdf comod expception object with given error text and "-1" as error code.
        /// </summary>
        /// <param name="errorText">Text which describes the reason for the exception.</param>
        protected internal override void ThrowExceptionIntern(string errorText)
        {
            throw new AlvavexEpdfException(errorText);
        }

        protected internal override IntPtr SetPropertyIntern(string propertyName, IntPtr propertyValue)
        {
            return _moduleInterface.SetPropertyMethod(propertyName, propertyValue); 
        }

        protected internal override IntPtr GetPropertyIntern(string propertyName, IntPtr propertyValue, IntPtr propertyValueBufferLength)
        {
            return _moduleInterface.GetPropertyMethod(propertyName, propertyValue, propertyValueBufferLength);
        }

        protected internal override IntPtr GetLastErrorIntern(ref IntPtr error)
        {
            return _moduleInterface.GetLastErrorMethod(ref error);
        }
        protected internal override IntPtr GetLastErrorTextIntern(StringBuilder textBuffer, IntPtr bufferLength)
        {
            return _moduleInterface.GetLastErrorTextMethod(textBuffer, bufferLength);
        }

        protected internal override IntPtr GetErrorTextIntern(IntPtr error, StringBuilder textBuffer, IntPtr bufferLength)
        {
            return _moduleInterface.GetErrorTextMethod(error, textBuffer, bufferLength);
        }

        protected internal override IntPtr GetVersionIntern(ref System.UIntPtr version)
        {
            return _moduleInterface.GetVersionMethod(ref version);
        }
        
        protected internal override IntPtr GetVersionTextIntern(StringBuilder text, IntPtr maxLength)
        {
            return _moduleInterface.GetVersionTextMethod(text, maxLength);
        }

        protected internal override IntPtr JobCreateIntern(ref IntPtr job, IntPtr reserved)
        {
            return _moduleInterface.JobCreateMethod(ref job, reserved);
        }
#pragma warning disable CS0672 // Member overrides obsolete member
        [Obsolete]
#pragma warning restore CS0672 // Member overrides obsolete member
        protected internal override IntPtr JobCreatePtrIntern(ref IntPtr job, IntPtr reserved)
        {
          return _moduleInterface.JobCreateMethod(ref job, reserved);
        }
        protected internal override IntPtr JobFreeIntern(ref IntPtr job)
        {
            return _moduleInterface.JobFreeMethod(ref job);
        }
#if NETSTANDARD || NETCOREAPP
        protected internal override IntPtr JobGetPropertyIntern(IntPtr job, string name, IntPtr value, IntPtr maxLength)
        {
          return _moduleInterface.JobGetPropertyMethod(job, name, value, maxLength);
        }
        protected internal override IntPtr JobSetPropertyIntern(IntPtr job, string name, IntPtr value, IntPtr length)
        {
          return _moduleInterface.JobSetPropertyMethod(job, name, value, length);
        }
#else
        protected internal override IntPtr JobGetPropertyIntern(IntPtr job, string name, IntPtr value, IntPtr maxLength)
        {
            return _moduleInterface.JobGetPropertyMethod(job, name, value, maxLength);
        }
        protected internal override IntPtr JobSetPropertyIntern(IntPtr job, string name, IntPtr value, IntPtr length)
        {
            return _moduleInterface.JobSetPropertyMethod(job, name, value, length);
        }
#endif
        protected internal override IntPtr JobGetErrorIntern(IntPtr job, ref IntPtr errorCode)
        {
            return _moduleInterface.JobGetErrorMethod(job, ref errorCode);
        }

        protected internal override IntPtr JobGetErrorTextIntern(IntPtr job, StringBuilder text, IntPtr maxLength)
        {
            return _moduleInterface.JobGetErrorTextMethod(job, text, maxLength);
        }
        #endregion
        #region internal newLine
        protected internal override IntPtr SetPropertyIntern(string name, IntPtr value, IntPtr length)
        {
            throw new NotSupportedException();
        }
        #endregion
        #region public members

        protected const string ATTACHMENT_NAME = "Name: ";
        protected const string ATTACHMENT_CREATION_DATE = "Creation Date: ";
        protected const string ATTACHMENT_SIZE = "Size: ";
        protected const string ATTACHMENT_LENGTH = "Length: ";
        protected const string ATTACHMENT_MODIFICATION_DATE = "Modification Date: ";

        [StructLayout(LayoutKind.Sequential)]
        public class AttachmentInfo
        {
            [MarshalAs(UnmanagedType.LPStr)]
            public string FileName;
            [MarshalAs(UnmanagedType.LPStr)]
            public string CreationDate;
            [MarshalAs(UnmanagedType.LPStr)]
            public string ModificationDate;
            [MarshalAs(UnmanagedType.SysInt)]
            public int FileSize;
            [MarshalAs(UnmanagedType.SysInt)]
            public int Length;
        }

        /// <summary>
        /// Checks if the embedded pdf document is a E-Pdf
        /// </summary>
        /// <returns>true if E-Pdf</returns>
        public bool IsEpdf()
        {
            IntPtr tmpRet = IntPtr.Zero; //system pointer for return value
            tmpRet = _moduleInterface.IsEpdfMethod();
            CheckReturnCode(tmpRet);
            if (tmpRet != IntPtr.Zero)      //if IsEpdf invoking goes fine return value is not zero
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Generates a text representation of the pdf file descriptor
        /// </summary>
        /// <returns>returns if successfull</returns>
        public bool GetEpdfInfo()
        {
            IntPtr tmpRet = IntPtr.Zero;
            tmpRet = _moduleInterface.GetEpdfInfoMethod();
            CheckReturnCode(tmpRet);
            return true;
        }

        /// <summary>
        /// Generates settings for the embedded pdf document.
        /// The settings are delivered as xml document and can be accessed with the GetProperty function.
        /// The specific property is called "EnhancedPdfSettings".
        /// Default DPI is 300 but can be changed by using the comodProperties Function SetDpi.
        /// </summary>
        /// <returns>returns if successfull</returns>
        public bool GetEpdfSettings()
        {
            IntPtr tmpRet = IntPtr.Zero;
            tmpRet = _moduleInterface.GetEpdfSettingsMethod();
            CheckReturnCode(tmpRet);
            return true;
        }

        /// <summary>
        /// Generates a pdf file with the embedded pdf document.
        /// </summary>
        /// <returns>returns if successfull</returns>
        public bool GetEpdf()
        {
            IntPtr tmpRet = IntPtr.Zero;
            tmpRet = _moduleInterface.GetEpdfMethod();
            CheckReturnCode(tmpRet);
            return true;
        }

        /// <summary>
        /// Generates and extracts a specific attachment file of the embedded pdf document.
        /// The index for the attachment can be found in the GetEpdfinfo output text.
        /// </summary>
        /// <param name="index">number of the attachment file. count starts with 0</param>
        /// <returns>returns if successfull</returns>
        public bool GetEmbeddedFile(int index)
        {
            IntPtr tmpRet = IntPtr.Zero;
            tmpRet = _moduleInterface.GetEmbeddedFileMethod(new IntPtr(index));
            CheckReturnCode(tmpRet);
            return true;
        }
        //jetzt kommen die Bindings für Pdf Documente..
        //wrapper for IsPdfEncrypted 
        /// <summary>
        /// This function determines if the pdf is encrypted
        /// </summary>
        /// <returns>
        /// returns true if the pdf document is encrypted, otherwise false
        /// </returns>
        public bool IsEncryptedPdf()
        {
            IntPtr tmpRet = IntPtr.Zero; //system pointer for return value
            tmpRet = _moduleInterface.IsEncryptedPdfMethod();
            CheckReturnCode(tmpRet);
            if (tmpRet != IntPtr.Zero)      //if IsPdfEncrypted invoking goes fine return value is not zero
            {
                return true;
            }
            return false;
        }

        //wrapper for IsPasswordValid
        /// <summary>
        /// This function determines if the password is valid
        /// </summary>
        /// <returns>
        /// returns true if the password is valid otherwise false
        /// </returns>
        public bool IsPasswordValid()
        {
            IntPtr tmpRet = IntPtr.Zero; //system pointer for return value
            tmpRet = _moduleInterface.IsPasswordValidMethod();
            CheckReturnCode(tmpRet);
            if (tmpRet != IntPtr.Zero)      //if IsPasswordValid invoking goes fine return value is not zero
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// returns informations about all embedded attachments.
        /// </summary>
        /// <returns>
        /// returns informations about all embedded attachments.
        /// </returns>
        public AlvavexEpdf.AttachmentInfo[] GetAttachmentInfoProperty()
        {
            GetEpdfInfo();
            string result = GetStringProperty("EnhancedPdfInfo");
            string[] resultLines = result.Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
            if (resultLines.Length > 0)
            {
                int numberOfAttachments = Convert.ToInt32(resultLines[0].Substring(0, resultLines[0].IndexOf(' ')));
                AlvavexEpdf.AttachmentInfo[] attachmentInfos = new AlvavexEpdf.AttachmentInfo[numberOfAttachments];
                if (numberOfAttachments == 0)
                {
                    return attachmentInfos;
                }
                int numberOfContinuousLinesForOneAttachment = 5;
                int internalCounter = 0;
                int currentAttachment = 0;
                foreach (string systemInfo in resultLines)
                {
                    if (attachmentInfos[currentAttachment] == null)
                    {
                        internalCounter = 0;
                        attachmentInfos[currentAttachment] = new AlvavexEpdf.AttachmentInfo();
                    }
                    if (systemInfo.StartsWith(ATTACHMENT_NAME))
                    {
                        attachmentInfos[currentAttachment].FileName = systemInfo.Substring(ATTACHMENT_NAME.Length);
                        internalCounter++;
                    }
                    else if (systemInfo.StartsWith(ATTACHMENT_CREATION_DATE))
                    {
                        attachmentInfos[currentAttachment].CreationDate = systemInfo.Substring(ATTACHMENT_CREATION_DATE.Length);
                        internalCounter++;
                    }
                    else if (systemInfo.StartsWith(ATTACHMENT_LENGTH))
                    {
                        attachmentInfos[currentAttachment].Length = Convert.ToInt32(systemInfo.Substring(ATTACHMENT_LENGTH.Length));
                        internalCounter++;
                    }
                    else if (systemInfo.StartsWith(ATTACHMENT_MODIFICATION_DATE))
                    {
                        attachmentInfos[currentAttachment].ModificationDate = systemInfo.Substring(ATTACHMENT_MODIFICATION_DATE.Length);
                        internalCounter++;
                    }
                    else if (systemInfo.StartsWith(ATTACHMENT_SIZE))
                    {
                        attachmentInfos[currentAttachment].FileSize = Convert.ToInt32(systemInfo.Substring(ATTACHMENT_SIZE.Length, systemInfo.IndexOf(" Bytes") - ATTACHMENT_SIZE.Length));
                        internalCounter++;
                    }
                    if (internalCounter == numberOfContinuousLinesForOneAttachment)
                    {
                        currentAttachment++;
                    }
                }
                return attachmentInfos;
            }
            else
            {
                return null;
            }
        }
        #endregion
        #region bindings for jobinterface usage

        public bool JobGetEmbeddedFile(int jobID, int index)
        {
            IntPtr jobHandle = new IntPtr(jobID);
            IntPtr returnValue = _moduleInterface.JobGetEmbeddedFileMethod (jobHandle, new IntPtr(index));
            CheckJobReturnCode(returnValue, jobHandle);
            return true;
        }

        /// <summary>
        /// Generates a pdf file with the embedded pdf document.
        /// </summary>
        /// <returns>returns if successfull</returns>
        public bool JobGetEpdf(int jobID)
        {
            IntPtr jobHandle = new IntPtr(jobID);
            IntPtr returnValue = _moduleInterface.JobGetEpdfMethod(jobHandle);
            CheckJobReturnCode(returnValue, jobHandle);
            return true;
        }

        /// <summary>
        /// Generates a text representation of the pdf file descriptor
        /// </summary>
        /// <returns>returns if successfull</returns>
        public bool JobGetEpdfInfo(int jobID)
        {
            IntPtr jobHandle = new IntPtr(jobID);
            IntPtr returnValue = _moduleInterface.JobGetEpdfInfoMethod(jobHandle);
            CheckJobReturnCode(returnValue, jobHandle);
            return true;
        }

        /// <summary>
        /// Generates settings for the embedded pdf document.
        /// The settings are delivered as xml document and can be accessed with the GetProperty function.
        /// The specific property is called "EnhancedPdfSettings".
        /// Default DPI is 300 but can be changed by using the comodProperties Function SetDpi.
        /// </summary>
        /// <returns>returns if successfull</returns>
        public bool JobGetEpdfSettings(int jobID)
        {
            IntPtr jobHandle = new IntPtr(jobID);
            IntPtr returnValue = _moduleInterface.JobGetEpdfSettingsMethod(jobHandle);
            CheckJobReturnCode(returnValue, jobHandle);
            return true;
        }

        /// <summary>
        /// Determines if the pdf document is encrypted
        /// </summary>
        /// <returns>returns true if pdf is encrypted otherwise false</returns>
        public bool JobIsEncryptedPdf(int jobID)
        {
            IntPtr jobHandle = new IntPtr(jobID);
            IntPtr returnValue = _moduleInterface.JobIsEncryptedPdfMethod(jobHandle);
            CheckJobReturnCode(returnValue, jobHandle);
            if (returnValue != IntPtr.Zero)      //if IsPdfEncrypted invoking goes fine return value is not zero
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Checks if the embedded pdf document is a E-Pdf
        /// </summary>
        /// <returns>true if E-Pdf</returns>
        public bool JobIsEpdf(int jobID)
        {
            IntPtr jobHandle = new IntPtr(jobID);
            IntPtr returnValue = _moduleInterface.JobIsEpdfMethod(jobHandle);
            CheckJobReturnCode(returnValue, jobHandle);
            if (returnValue != IntPtr.Zero)      //if IsEpdf invoking goes fine return value is not zero
            {
                return true;
            }
            return false;
        }
        #endregion
    }
}
