using de.alvavex.comod.native;
using System;
using System.Collections.Generic;
using System.Text;

namespace de.alvavex.comod
{
    /// <summary>
    /// Class to use the functionality of the CIBmerge module
    /// </summary>
    public class AlvavexMerge : de.alvavex.comod.common.ComodBase
    {
        private AlvavexMergeInterface _moduleInterface;
        private int returnValue;
        private List<string> parameterList = new List<string>();
        private Dictionary<string, string> parameterDict = new Dictionary<string, string>();

        /// <summary>
        /// Standard constructor
        /// </summary>
        public AlvavexMerge()
        {
            _jobInterfaceAvailable = false;
            _customModulePathAndName = string.Empty;
            // Both constructors run the same sequence: set the custom path first, then load the
            // native interface, so the module name is known before Initialize runs.
            commonConstructing();
        }

        /// <summary>
        /// Constructor with parameter to support custom module paths and names
        /// </summary>
        /// <param name="CustomModulePathAndName">Module path and name</param>
        public AlvavexMerge(string CustomModulePathAndName)
        {
            _jobInterfaceAvailable = false;
            _customModulePathAndName = CustomModulePathAndName;
            commonConstructing();
        }

        /// <summary>
        /// Destructor
        /// </summary>
        ~AlvavexMerge()
        {
        }

        /// <summary>
        /// Common constructor code
        /// </summary>
        private void commonConstructing()
        {
            // load interface
            this._nativeInterface = AlvavexMergeInterface.Interface;
            // Initialize loads the module and reports through the out parameter whether job
            // functions exist; the job branch below depends on that flag.
            this._nativeInterface.Initialize(this._customModulePathAndName, out this._jobInterfaceAvailable);

            // create job if available
            if (_jobInterfaceAvailable)
            {
                // The job id is created only when the module offers a job interface; otherwise
                // every call goes through the global functions.
                this._nativeInterface.JobCreateMethod(ref _jobId, IntPtr.Zero);
            }

            // The downcast is needed because the base field only exposes the common functions,
            // while MergeMethod lives on the merge interface.
            this._moduleInterface = (AlvavexMergeInterface)this._nativeInterface;
        }

        /// <summary>
        /// Method to start the merging.
        /// </summary>
        /// <returns><b>True</b> 
        /// when the merging result could be created,
        /// <b>False</b> when respond code of the CIBmerge dll methode is not as expected.</returns>
        public bool Merge()
        {
            // One extra slot is reserved for the trailing "-@" argument, so three queued
            // properties produce an array of four strings.
            string[] merge_params = new string[this.parameterList.Count +1];
            int i = 0;
            foreach (string param in this.parameterList)
            {
                if (param.StartsWith("-"))
                {
                    merge_params[i] = param;
                }
                else
                {
                    // Every argument must start with a dash; a property stored as "Blkrotation270"
                    // is passed as "-Blkrotation270", while one that already starts with a dash is
                    // left unchanged.
                    merge_params[i] = "-" + param;
                }
                i++;
            }
            // "-@" is always the last argument, after all caller parameters.
            merge_params[this.parameterList.Count] = "-@";
            // The count passed is the full array length including "-@", so it always equals the
            // parameter count plus one.
            IntPtr result = this._moduleInterface.MergeMethod(new IntPtr(merge_params.Length), merge_params);
            // The raw result is kept so GetLastError and GetLastErrorText can report it when the
            // module does not export its own error functions.
            this.returnValue = result.ToInt32();
            // Both collections are cleared before the result is checked, so the parameters are
            // used for one call only, even when the merge fails, and the next merge starts empty.
            this.parameterList.Clear();
            this.parameterDict.Clear();
            // Zero means success; any other value throws with the module's error text, so this
            // method never returns false.
            if (result != IntPtr.Zero)
            {
                throw new AlvavexMergeException(this.returnValue, this.GetLastErrorText());
            }
            return true;
        }

        /// <summary>
        /// Set CIBmerge member function property
        /// </summary>
        ///
        /// <param name="name">Predefined name of the property</param>
        /// <param name="value">Value of the property to set.</param>
        ///
        /// <example>
        /// This sample shows how to call the SetProperty method.
        /// <code>
        /// alvavexMergeObject.SetProperty( "Blkrotation", "270" );
        /// </code>
        /// </example>
        ///
        /// <seealso cref="GetStringProperty(string)"/>
        public override void SetProperty(string name, string value)
        {
            // The list keeps the order of the calls and joins name and value with no separator, so
            // "Blkrotation" plus "270" becomes "Blkrotation270".
            this.parameterList.Add(name + value);
            // Dictionary.Add throws on a duplicate name, so each property can be set only once
            // between two Merge calls; the list entry above has already been added when that
            // happens.
            this.parameterDict.Add(name, value);
        }

        /// <summary>
        /// Set CIBmerge member function property
        /// </summary>
        ///
        /// <param name="name">Predefined name of the property</param>
        /// <param name="value">Value of the property to set.</param>
        ///
        /// <example>
        /// This sample shows how to call the SetProperty method.
        /// <code>
        /// alvavexMergeObject.SetProperty( "login", "alvavex" );
        /// </code>
        /// </example>
        ///
        /// <remarks>
        /// This method converts the bool value to a string.
        /// </remarks>
        ///
        /// <seealso cref="GetBoolProperty(string)"/>
        public override void SetProperty(string name, bool value)
        {
            // Booleans are stored as "1" or "0"; GetBoolProperty also reads "J" and "true" as
            // true.
            SetProperty(name, value ? "1" : "0");
        }

        /// <summary>
        /// Set CIBmerge member function property
        /// </summary>
        ///
        /// <param name="name">Predefined name of the property</param>
        /// <param name="value">Value of the property to set.</param>
        ///
        /// <example>
        /// This sample shows how to call the SetProperty method.
        /// <code>
        /// alvavexMergeObject.SetProperty( "MergeBlockRotation", 270 );
        /// </code>
        /// </example>
        ///
        /// <remarks>
        /// This method converts the integer value to a string.
        /// </remarks>
        ///
        /// <seealso cref="GetIntProperty(string)"/>
        public override void SetProperty(string name, int value)
        {
            // ToString uses the current culture; the value is later passed as text on the
            // command-style argument list.
            SetProperty(name, value.ToString());
        }

        /// <summary>
        /// Set CIBmerge member function property.
        /// Setting a property as buffer is not possible and throws an exception.
        /// </summary>
        ///
        /// <param name="name">Predefined name of the property</param>
        /// <param name="buffer">Value of the property to set.</param>
        public override void SetProperty(string name, byte[] buffer)
        {
            throw new AlvavexMergeException("This property is not possible to set as buffer");
        }

        /// <summary>
        /// Get CIBmerge member function property
        /// </summary>
        ///
        /// <param name="name">Predefined name of the property</param>
        ///
        /// <example>
        /// This sample shows how to call the GetProperty method.
        /// <code>
        /// bool result;
        /// result = alvavexMergeObject.GetBoolProperty( "MergeWithWindow" );
        /// </code>
        /// </example>
        ///
        /// <seealso cref="SetProperty(string, bool)"/>
        ///
        /// <returns>The value of the function property.</returns>
        public override bool GetBoolProperty(string name)
        {
            string value = (GetStringProperty(name));
            // The comparison is exact and case-sensitive: only "1", "J" and "true" give true, so
            // "True", "yes" and an unset property all give false.
            if (value.Equals("1") || value.Equals("J") || (value.Equals("true")))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Get CIBmerge member function property
        /// </summary>
        ///
        /// <param name="name">Predefined name of the property</param>
        ///
        /// <example>
        /// This sample shows how to call the GetProperty method.
        /// <code>
        /// int rotation;
        /// rotation = alvavexMergeObject.GetIntProperty( "MergeBlockRotation" );
        /// </code>
        /// </example>
        ///
        /// <seealso cref="SetProperty(string, int)"/>
        ///
        /// <returns>The value of the function property.</returns>
        public override int GetIntProperty(string name)
        {
            // An unset property yields an empty string, and Convert.ToInt32 throws a
            // FormatException on an empty string rather than returning zero.
            return Convert.ToInt32(GetStringProperty(name));
        }

        /// <summary>
        /// Get CIBmerge member function property
        /// </summary>
        ///
        /// <param name="name">Predefined name of the property</param>
        ///
        /// <example>
        /// This sample shows how to call the GetProperty method.
        /// <code>
        /// string reportname;
        /// reportname = alvavexMergeObject.GetStringProperty( "ReportName" );
        /// </code>
        /// </example>
        ///
        /// <seealso cref="SetProperty(string, string)"/>
        ///
        /// <returns>The value of the function property.</returns>
        public override string GetStringProperty(string name)
        {
            string value = "";
            // Values are read only from the local dictionary, never from the module; an unknown
            // name returns an empty string instead of throwing.
            if (this.parameterDict.ContainsKey(name))
            {
                value = this.parameterDict[name];
            }
            return value;
        }

        /// <summary>
        /// Get last error number of the CIBmerge module
        /// </summary>
        ///
        /// <returns>The Last error code of the module as integer value.</returns>
        public override int GetLastError()
        {
            // The native error functions are optional; without them the last merge return value
            // stands in as the error code.
            if (this._moduleInterface.GetLastErrorMethod != null)
            {
                IntPtr result = IntPtr.Zero;
                IntPtr error = IntPtr.Zero;
                result = GetLastErrorIntern(ref error);
                // A zero result from the native call counts as failure and throws before the error
                // value is used.
                if (result == IntPtr.Zero)
                {
                    // an error occured
                    this.ThrowExceptionIntern("Error occurred while executing \"Alvavex.GetLastError\"");
                }
                return error.ToInt32();
            }
            return this.returnValue;
        }

        /// <summary>
        /// Get description for the last error number of the CIBmerge module.
        /// </summary>
        /// <returns>
        /// The Last error code description of the module as string value.
        /// </returns>
        public override string GetLastErrorText()
        {
            if (this._moduleInterface.GetLastErrorTextMethod != null)
            {
                IntPtr result = IntPtr.Zero;
                // The buffer holds 256 characters, and that capacity is passed as the size, so
                // longer texts are limited by the native side.
                StringBuilder errorText = new StringBuilder(256);
                IntPtr size = new IntPtr(errorText.Capacity);
                result = GetLastErrorTextIntern(errorText, size);
                if (result == IntPtr.Zero)
                {
                    // an error occured
                    this.ThrowExceptionIntern("Error occurred while executing \"Alvavex.GetLastErrorText\"");
                }
                return errorText.ToString();
            }
            // When there is no native text function, the text only repeats the stored number, and
            // it is empty of detail before the first Merge.
            return "Last error number of AlvavexMerge was " + returnValue.ToString() + ".";
        }

        /// <summary>
        /// Get description for an number of an error of the CIBmerge module.
        /// </summary>
        /// 
        /// <param name="errorCode">Error number</param>
        /// <returns>The code description of the module for the error number as string value.</returns>
        /// 
        public override string GetErrorText(int errorCode)
        {
            // The module offers no lookup by error code, so the text only embeds the number.
            return "Error number of AlvavexMerge is " + errorCode.ToString() + ".";
        }

        /// <summary>
        /// Get the version number of the CIBmerge module.
        /// </summary>
        /// <returns>
        /// The version number of the module as string value.
        /// </returns>
        ///
        /// <example>
        /// This sample shows how to call the GetVersionText method.
        /// <code>
        /// string version;
        /// version = alvavexMergeObject.GetVersionText();
        /// </code>
        /// </example>
        ///
        /// <seealso cref="GetVersion"/>
        /// 
        public override string GetVersionText()
        {
            return "ALVAVEX merge version " + this.GetTextFromVersion(GetVersion());
        }

        /// <summary>
        /// Throw a new exception with the "errorCode" and the "errorText".
        /// </summary>
        protected internal override void ThrowExceptionIntern(int errorCode, string errorText)
        {
            throw new AlvavexMergeException(errorCode, errorText);
        }

        /// <summary>
        /// Throw a new exception with the "errorText".
        /// </summary>
        protected internal override void ThrowExceptionIntern(string errorText)
        {
            throw new AlvavexMergeException(errorText);
        }

        /// <summary>
        /// Set CIBmerge member function property.
        /// Not supported by the CIBmerge module.
        /// </summary>
        ///
        /// <param name="name">Predefined name of the property</param>
        /// <param name="value">Value of the property to set.</param>
        ///
        /// <seealso cref="GetPropertyIntern(string, IntPtr, IntPtr)"/>
        protected internal override IntPtr SetPropertyIntern(string name, IntPtr value)
        {
            // Both branches throw: the merge module has no generic property function, and
            // properties are kept locally instead.
            if (this._jobInterfaceAvailable)
            {
                throw new NotSupportedException();
            }
            throw new NotSupportedException();
        }

        /// <summary>
        /// Get CIBmerge member function property.
        /// Not supported by the CIBmerge module.
        /// </summary>
        ///
        /// <param name="name">Predefined name of the property</param>
        /// <param name="value">Pointer to a buffer that receives the property value</param>
        /// <param name="valueBufferLength">Pointer to a variable</param>
        ///
        /// <seealso cref="SetPropertyIntern(string, IntPtr)"/>
        protected internal override IntPtr GetPropertyIntern(string name, IntPtr value, IntPtr valueBufferLength)
        {
            if (this._jobInterfaceAvailable)
            {
                throw new NotSupportedException();
            }
            throw new NotSupportedException();
        }

        /// <summary>
        /// Get last error number of the CIBmerge module
        /// </summary>
        ///
        /// <returns>
        /// The Last error code of the module as IntPtr value.
        /// </returns>
        protected internal override IntPtr GetLastErrorIntern(ref IntPtr error)
        {
            // With a job interface there is no error function here, so that case is rejected
            // before the global function is tried.
            if (this._jobInterfaceAvailable)
            {
                throw new NotSupportedException();
            }
            if (this._moduleInterface.GetLastErrorMethod != null)
            {
                return this._moduleInterface.GetLastErrorMethod(ref error);
            }
            throw new NotSupportedException();
        }

        /// <summary>
        /// Get description for the last error number of the CIBmerge module.
        /// </summary>
        ///
        /// <returns>
        /// The Last error code description of the module as IntPtr value.
        /// </returns>
        protected internal override IntPtr GetLastErrorTextIntern(StringBuilder textBuffer, IntPtr bufferLength)
        {
            if (this._jobInterfaceAvailable)
            {
                throw new NotSupportedException();
            }
            if (this._moduleInterface.GetLastErrorTextMethod != null)
            {
                return this._moduleInterface.GetLastErrorTextMethod(textBuffer, bufferLength);
            }
            throw new NotSupportedException();
        }

        /// <summary>
        /// Get description for an number of an error of the CIBmerge module.
        /// Not supported by the CIBmerge module.
        /// </summary>
        protected internal override IntPtr GetErrorTextIntern(IntPtr error, StringBuilder textBuffer, IntPtr bufferLength)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Get the version number of the CIBmerge module.
        /// </summary>
        ///
        /// <example>
        /// This sample shows how to call the GetVersion method.
        /// <code>
        /// UINT64 version;
        /// version = alvavexMergeObject.GetVersion();
        /// </code>
        /// </example>
        ///
        /// <seealso cref="GetVersion"/>
        ///
        /// <returns>A success value, if the version information is set.</returns>
        protected internal override IntPtr GetVersionIntern(ref UIntPtr version)
        {
            IntPtr result = this._nativeInterface.GetVersionMethod(ref version);
            // The native return value, not the out parameter, is taken as the version, which
            // overwrites anything the call wrote into version.
            version = new UIntPtr(Convert.ToUInt64(result.ToInt64()));
            // A zero version is reported as failure (zero) and any other value as success (1).
            if (!version.Equals(IntPtr.Zero))
            {
                //set the result to success (OK)
                return new IntPtr(1);
            }
            return IntPtr.Zero;
        }

        /// <summary>
        /// Get the version text of the CIBmerge module.
        /// Not supported by the CIBmerge module.
        /// </summary>
        ///
        /// <seealso cref="GetVersionText"/>
        protected internal override IntPtr GetVersionTextIntern(StringBuilder text, IntPtr maxLength)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Set CIBmerge member function property as buffer with the given length.
        /// Not supported by the CIBmerge module.
        /// </summary>
        ///
        /// <param name="name">Predefined name of the property</param>
        /// <param name="value">Value of the property to set.</param>
        ///
        /// <seealso cref="SetProperty(string, byte[])"/>
        protected internal override IntPtr SetPropertyIntern(string name, IntPtr value, IntPtr length)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// The UInt32 parameter limits the value to its low 32 bits before it is split into fields.
        /// </summary>
        private string GetTextFromVersion(UInt32 version)
        {
            if (version == 0)
            {
                return "n/a";
            }

            // The low byte is the first version field, and the top and third bytes follow; for
            // 0x0A14002B the result is "43.10.20". The second byte is not used.
            uint high = ((version & 0x000000FF));
            uint rd = ((version & 0xFF000000) >> 24);             //  Release Day
            uint fd = ((version & 0x00FF0000) >> 16);             //  Fixpack Day

            return string.Format("{0:d}.{1:d}.{2:d}", high, rd, fd);
        }
    }
}
