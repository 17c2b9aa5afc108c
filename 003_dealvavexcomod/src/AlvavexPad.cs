/*
 * Wraps the native signature pad module behind ComodBase. Construction fetches the shared
 * AlvavexPadInterface and initializes it with the optional module path. Unlike the job wrapper, no
 * job is created here, and _jobInterfaceAvailable is set but not consulted afterwards. Most public
 * methods widen Int32 arguments to IntPtr, call one native function, pass the result to
 * CheckReturnCode and return true. The biometric and signature-info methods also allocate
 * pointer-sized cells or buffers with Marshal.AllocHGlobal, write or read them according to
 * IntPtr.Size, and free them before returning. The base-class hooks forward straight to the
 * module-wide native functions.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
using de.alvavex.comod.common;
using de.alvavex.comod.native;

namespace de.alvavex.comod
{
    public class AlvavexPad : ComodBase
    {
        #region Constructors
        public AlvavexPad()
        {
            _jobInterfaceAvailable = false;
            _customModulePathAndName = string.Empty;
            // _customModulePathAndName is set first because Initialize reads it inside
            // commonConstructing.
            commonConstructing();
        }

        public AlvavexPad(string CustomModulePathAndName)
        {
            _jobInterfaceAvailable = false;
            _customModulePathAndName = CustomModulePathAndName;
            commonConstructing();
        }

        ~AlvavexPad() { }
        #endregion // Constructors

        #region Private helper methods

        private void commonConstructing()
        {
            // Stores the interface, lets Initialize set _jobInterfaceAvailable, then keeps a typed
            // view for the pad-specific calls.
            _nativeInterface = AlvavexPadInterface.Interface;
            _nativeInterface.Initialize(_customModulePathAndName, out _jobInterfaceAvailable);
            _moduleInterface = (_nativeInterface as AlvavexPadInterface);
        }
        #endregion

        #region Public methods

        //********************************************************************************
        /// <summary>
        /// Initialises the AlvavexPad.dll.  This function must be called first after loading 
        /// the DLL.
        /// </summary>
        /// <param name="pad">A string which specifies a pad name.</param>
        /// <returns>Returns bool</returns>
        //********************************************************************************
        public bool Init(string pad)
        {
            IntPtr res = IntPtr.Zero;
            // The initial zero is overwritten at once; true is returned only after CheckReturnCode
            // has been given the native result.
            res = _moduleInterface.InitMethod(pad);
            CheckReturnCode(res);
            return true;
        }

        //********************************************************************************
        /// <summary>
        /// Cleanup function.  Calling this function will close data connections 
        /// associated with this AlvavexPad.dll.
        /// </summary>
        //********************************************************************************
        public bool DeInit()
        {
            IntPtr res = IntPtr.Zero;
            // Like every status-only method in this class, the result goes to CheckReturnCode and
            // true is returned afterwards; these methods never return false.
            res = _moduleInterface.DeInitMethod();
            CheckReturnCode(res);
            return true;
        }

        public bool IsPadAvailable()
        {
            IntPtr res = IntPtr.Zero;
            // The native result doubles as the answer. After CheckReturnCode has seen it, zero
            // means no pad and any other value means a pad, so a result of 1 gives true.
            res = _moduleInterface.IsPadAvailableMethod();
            //check if an error occured
            CheckReturnCode(res);
            if (res == IntPtr.Zero)
                return false;
            else
                return true;
        }

        //********************************************************************************
        /// <summary>
        /// Tells Comod that the application is now ready for a call to AlvavexPad_StartSignature.
        /// </summary>
        //********************************************************************************
        public bool RegisterWindow(IntPtr hwnd, Int32 x, Int32 y, Int32 width, Int32 height)
        {
            IntPtr res = IntPtr.Zero;
            // Position and size are widened to pointer-sized integers because the native function
            // takes IntPtr arguments, so one code path serves 32- and 64-bit processes.
            res = _moduleInterface.RegisterWindowMethod(hwnd, new System.IntPtr(x), new System.IntPtr(y), new System.IntPtr(width), new System.IntPtr(height));
            CheckReturnCode(res);
            return true;
        }

        //********************************************************************************
        /// <summary>
        /// Tells Comod that the application does not need the captured screen client 
        /// area any more.  An application would tipically call this function in response 
        /// to a windows WM_DESTROY message.
        /// </summary>
        //********************************************************************************
        public bool UnregisterWindow(IntPtr hwnd)
        {
            IntPtr res = IntPtr.Zero;
            res = _moduleInterface.UnRegisterWindowMethod(hwnd);
            CheckReturnCode(res);
            return true;
        }

        //********************************************************************************
        /// <summary>
        /// Starts the signature capture process.  This function automatically opens a 
        /// data connection to the tablet on the first call.
        /// </summary>
        //********************************************************************************
        public bool StartSignature(IntPtr hwnd, Int32 x, Int32 y, Int32 width, Int32 height)
        {
            IntPtr res = IntPtr.Zero;
            // Same widening as RegisterWindow: each Int32 becomes an IntPtr of the process's
            // pointer width.
            res = _moduleInterface.StartSignatureMethod(hwnd, new System.IntPtr(x), new System.IntPtr(y), new System.IntPtr(width), new System.IntPtr(height));
            CheckReturnCode(res);
            return true;
        }

        //********************************************************************************
        /// <summary>
        /// Stops the signature capture process.
        /// </summary>
        //********************************************************************************
        public bool StopSignature(IntPtr hwnd)
        {
            IntPtr res = IntPtr.Zero;
            res = _moduleInterface.StopSignatureMethod(hwnd);
            CheckReturnCode(res);
            return true;
        }

        //********************************************************************************
        /// <summary>
        /// Saves a captured signature as Tiff to a file
        /// </summary>
        //********************************************************************************
        public bool SaveTiffToFile(string tiffFilename)
        {
            IntPtr res = IntPtr.Zero;
            // The file name is passed as a managed string; its conversion to native text is left
            // to the interface's declaration.
            res = _moduleInterface.SaveTiffToFileMethod(tiffFilename);
            CheckReturnCode(res);
            return true;
        }

        //********************************************************************************
        /// <summary>
        /// Saves a captured signature as Dib to a file
        /// </summary>
        //********************************************************************************
        public bool SaveDibToFile(string dibFilename)
        {
            IntPtr res = IntPtr.Zero;
            res = _moduleInterface.SaveDibToFileMethod(dibFilename);
            CheckReturnCode(res);
            return true;
        }

        //********************************************************************************
        /// <summary>
        /// Gets the required buffer size for GetBioData method
        /// </summary>
        //********************************************************************************
        public int GetBioDataLen()
        {
            // Queries the size only. A zero data pointer is passed, and the native function writes
            // the required length into this pointer-sized cell.
            IntPtr len = Marshal.AllocHGlobal(IntPtr.Size);
            IntPtr res = _moduleInterface.GetBioDataMethod(IntPtr.Zero, len);

            int retval = 0;
            
            // The cell is read only when the native result is non-zero. Otherwise 0 is returned
            // without an error, since this method does not call CheckReturnCode.
            if (res != IntPtr.Zero)
            {
                // The cell width follows the process bitness: 4 bytes in a 32-bit process, 8 in a
                // 64-bit one, where the value is cast down to int. For example, an 8-byte cell
                // holding 1024 yields 1024. Any other size falls back to a 4-byte read.
                switch (IntPtr.Size)
                {
                    case 4:
                        retval = Marshal.ReadInt32(len);
                        break;
                    case 8:
                        retval = (int)Marshal.ReadInt64(len);
                        break;
                    default:
                        retval = Marshal.ReadInt32(len);
                        break;
                
                }
            }
            Marshal.FreeHGlobal(len);
            return retval;
        }

        //********************************************************************************
        /// <summary>
        /// Gets the captured biometric data packet from the Captured signature file
        /// </summary>
        //********************************************************************************
        public bool GetBioData(ref string buffer, Int32 len)
        {
            // len both sizes the unmanaged data buffer and is sent to the native side as its
            // capacity, so it should come from GetBioDataLen.
            IntPtr _buffer = Marshal.AllocHGlobal(len);
            IntPtr _len = Marshal.AllocHGlobal(IntPtr.Size);
            // Same bitness rule as GetBioDataLen: the capacity is written as 4 or 8 bytes so it
            // fills the whole pointer-sized cell.
            switch (IntPtr.Size)
            {
                case 4:
                    Marshal.WriteInt32(_len, len);
                    break;
                case 8:
                    Marshal.WriteInt64(_len, len);
                    break;
                default:
                    Marshal.WriteInt32(_len, len);
                    break;
            }

            IntPtr res = _moduleInterface.GetBioDataMethod(_buffer, _len);
            CheckReturnCode(res);
            //convert returned ANSI string to unicode
            buffer = Marshal.PtrToStringAnsi(_buffer);
            Marshal.FreeHGlobal(_buffer);
            Marshal.FreeHGlobal(_len);
            return true;
        }

        public bool GetSignData(string fileName, ref AlvavexPadSignatureInfoStruct info, Int32 signNum, Int32 signCount)
        {
            IntPtr res;
            // signNum and signCount are handed to the native side by address, each in its own
            // pointer-sized cell.
            IntPtr _signNum = Marshal.AllocHGlobal(IntPtr.Size);
            IntPtr _signCnt = Marshal.AllocHGlobal(IntPtr.Size);
            
            // Each count is written with the width that matches IntPtr.Size, 4 or 8 bytes, with 4
            // as the fallback.
            switch (IntPtr.Size)
            {
                case 4:
                    Marshal.WriteInt32(_signNum, signNum);
                    Marshal.WriteInt32(_signCnt, signCount);
                    break;
                case 8:
                    Marshal.WriteInt64(_signNum, signNum);
                    Marshal.WriteInt64(_signCnt, signCount);
                    break;
                default:
                    Marshal.WriteInt32(_signNum, signNum);
                    Marshal.WriteInt32(_signCnt, signCount);
                    break;
            }
           
            //allocate unmanaged memory for the struct
            Int32 size = Marshal.SizeOf(info);
            // The struct buffer is sized from the managed layout of
            // AlvavexPadSignatureInfoStruct, which must match the native layout exactly.
            IntPtr infoPtr = Marshal.AllocHGlobal(size);
            //structure marshalling is done in driver
            res = _moduleInterface.GetSignDataMethod(fileName, infoPtr, _signNum, _signCnt);
            // info is filled from the native buffer only after CheckReturnCode has been given the
            // result.
            CheckReturnCode(res);
            //convert unmanaged memory to managed and send to user
            Marshal.PtrToStructure(infoPtr, info);

            //free memory used
            Marshal.FreeHGlobal(_signNum);
            // All three unmanaged blocks are released here, after the struct has been copied out
            // of infoPtr.
            Marshal.FreeHGlobal(_signCnt);
            Marshal.FreeHGlobal(infoPtr);
            return true;
        }

        /// <summary>
        /// Reads how many signatures fileName holds. The native function writes the count into a
        /// pointer-sized cell, which is read after CheckReturnCode using the IntPtr.Size rule and
        /// then freed.
        /// </summary>
        public bool GetSignDataCount(string fileName, out Int32 num)
        {
            IntPtr numPtr = Marshal.AllocHGlobal(IntPtr.Size);
            IntPtr res = _moduleInterface.GetNumberOfSignaturesMethod(fileName, numPtr);
            // num must be assigned before the method returns; 0 is its value until the cell has
            // been read.
            num = 0;
            CheckReturnCode(res);
            switch (IntPtr.Size)
            {
                case 4:
                    num = Marshal.ReadInt32(numPtr);
                    break;
                case 8:
                    num = (Int32)Marshal.ReadInt64(numPtr);
                    break;
                default:
                    num = Marshal.ReadInt32(numPtr);
                    break;
            }
            Marshal.FreeHGlobal(numPtr);
            return true;
        }

        //********************************************************************************
        /// <summary>
        /// Adds the captured signature to a tiff file
        /// </summary>
        //********************************************************************************
        public bool AddSignature(AlvavexPadSignatureInfoStruct info)
        {
            IntPtr res = IntPtr.Zero;
            // The struct is passed as a value; how it is laid out for the native call is set by
            // the interface's declaration.
            res = _moduleInterface.AddSignatureMethod(info);
            CheckReturnCode(res);
            return true;
        }

        public bool DrawSignature(IntPtr hwnd, string filename, Int32 signum, bool inRealTime, Int32 x, Int32 y, Int32 w, Int32 h)
        {
            IntPtr res = IntPtr.Zero;
            // The integers are widened to IntPtr, while inRealTime is passed as a bool and left to
            // the interface's marshalling.
            res = _moduleInterface.DrawSignatureMethod(hwnd, filename, new System.IntPtr(signum),inRealTime, new System.IntPtr(x), new System.IntPtr(y), new System.IntPtr(w), new System.IntPtr(h));
            CheckReturnCode(res);
            return true;
        }
        #endregion

        #region Public internal method calls (native calls done by using ComodBase members)
        //********************************************************************************
        /// <summary>
        /// Calls the native unmanaged driver function
        /// </summary>
        //********************************************************************************
        protected internal override IntPtr SetPropertyIntern(string propertyName, IntPtr propertyValue)
        {
            // Forwarded without branching: this wrapper always uses the module-wide property
            // functions, whatever Initialize reported.
            IntPtr res = _moduleInterface.SetPropertyMethod(propertyName, propertyValue);
            return res;
        }

        //********************************************************************************
        /// <summary>
        /// Calls the native unmanaged driver function
        /// </summary>
        //********************************************************************************
        protected internal override IntPtr GetPropertyIntern(string propertyName, IntPtr propertyValue, IntPtr propertyValueBufferLength)
        {
            // Reads into the caller's unmanaged buffer; propertyValueBufferLength is passed on
            // exactly as given.
            IntPtr res = _moduleInterface.GetPropertyMethod(propertyName, propertyValue, propertyValueBufferLength);
            return res;
        }

        //********************************************************************************
        /// <summary>
        /// Calls the native unmanaged driver function
        /// </summary>
        //********************************************************************************
        protected internal override IntPtr GetErrorTextIntern(IntPtr error, StringBuilder textBuffer, IntPtr bufferLength)
        {
            // Turns the given error code into text in textBuffer, independent of any job.
            IntPtr res = _moduleInterface.GetErrorTextMethod(error, textBuffer, bufferLength);
            return res;
        }

        //********************************************************************************
        /// <summary>
        /// Calls the native unmanaged driver function
        /// </summary>
        //********************************************************************************
        protected internal override IntPtr GetLastErrorIntern(ref IntPtr error)
        {
            // Reads the module's last-error state; no job handle is involved in this wrapper.
            return _moduleInterface.GetLastErrorMethod(ref error);
        }

        //********************************************************************************
        /// <summary>
        /// Calls the native unmanaged driver function
        /// </summary>
        //********************************************************************************
        protected internal override IntPtr GetLastErrorTextIntern(StringBuilder textBuffer, IntPtr bufferLength)
        {
            return _moduleInterface.GetLastErrorTextMethod(textBuffer, bufferLength);
        }

        //********************************************************************************
        /// <summary>
        /// Calls the native unmanaged driver function
        /// </summary>
        //********************************************************************************
        protected internal override IntPtr GetVersionIntern(ref UIntPtr version)
        {
            return _moduleInterface.GetVersionMethod(ref version);
        }

        //********************************************************************************
        /// <summary>
        /// Calls the native unmanaged driver function
        /// </summary>
        //********************************************************************************
        protected internal override IntPtr GetVersionTextIntern(StringBuilder text, IntPtr maxLength)
        {
            // No text version call is made. The numeric version from GetVersionMethod is appended
            // in decimal, so a value of 300 adds "300", and that call's native result is returned.
            UIntPtr version = UIntPtr.Zero;
            IntPtr res = _moduleInterface.GetVersionMethod(ref version);
            string vers = version.ToString();
            text.Append(vers);
            maxLength = new System.IntPtr(vers.Length);
            return res;
        }
        #endregion // Public internal method calls

        #region ThrowException implementation
        /// <summary>
        /// Makes errors raised through the base-class hooks appear as AlvavexPadException, with or
        /// without a native code.
        /// </summary>
        protected internal override void ThrowExceptionIntern(Int32 errorCode, String errorText)
        {
            throw new AlvavexPadException(errorCode, errorText);
        }
        
        protected internal override void ThrowExceptionIntern(string errorText)
        {
            throw new AlvavexPadException(errorText);
        }
        #endregion // ThrowException implementation

        #region Unsupported interface method calls
        protected internal override IntPtr SetPropertyIntern(string name, IntPtr value, IntPtr length)
        {
            // Setting a property with an explicit length is not available for the pad, so this
            // overload always throws NotSupportedException.
            throw new NotSupportedException();
        }
        #endregion // unsupported interface method calls

        #region Members
        /// <summary>
        /// Typed view of _nativeInterface; it is null if the shared interface is not a
        /// AlvavexPadInterface.
        /// </summary>
        private AlvavexPadInterface _moduleInterface = null;
        #endregion // Members
    }
}
