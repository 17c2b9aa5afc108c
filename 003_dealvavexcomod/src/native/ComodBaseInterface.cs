/*
 * Loads a native Windows library at run time and binds its exported functions to delegate fields.
 * It is the shared base for concrete interfaces, which name the library and its exports through
 * abstract properties. initializeCommonMethods loads the module into _moduleHandle, binds the
 * property, error and version functions (each set to null on NotSupportedException), then binds
 * the job functions and reports their availability through an out flag. StaticFunctionCall invokes
 * a delegate by field name, loading and unloading the module around the call when none is loaded.
 * Dispose unloads the module and uses reflection to null every delegate field whose name ends in
 * Method.
 */
using System;
using System.Text;

namespace de.alvavex.comod.native
{
    internal abstract class ComodBaseInterface : IDisposable
    {
        /// <summary>
        /// Handle returned by LoadWin32Library. IntPtr.Zero means nothing is loaded, and
        /// StaticFunctionCall uses that to decide whether to load and unload around a call.
        /// </summary>
        protected IntPtr _moduleHandle;
        /// <summary>
        /// Empty by default. A non-empty value makes the derived ModulePathAndName return it
        /// instead of the built-in file name.
        /// </summary>
        protected string _customModulePathAndName;

        /// <summary>
        /// Delegates for the exports shared by all interfaces. The Method suffix matters:
        /// freeModuleHandle clears fields by that suffix, and StaticFunctionCall finds them by
        /// exact field name.
        /// </summary>
        internal JobCreate JobCreateMethod;
        internal JobFree JobFreeMethod;
        internal JobGetProperty  JobGetPropertyMethod;
        internal JobSetProperty JobSetPropertyMethod;
        internal JobGetError JobGetErrorMethod;
        internal JobGetErrorText JobGetErrorTextMethod;
        internal SetProperty SetPropertyMethod;
        internal GetProperty GetPropertyMethod;
        internal GetLastError GetLastErrorMethod;
        internal GetLastErrorText GetLastErrorTextMethod;
        internal GetVersion GetVersionMethod;
        internal GetVersionText GetVersionTextMethod;

        /// <summary>
        /// the file name and the name of the containing dir of the module, if no custom file name is given
        /// </summary>
        protected abstract string ModulePathAndName
        {
            get;
        }

        protected abstract string FunctionNameJobCreate
        {
            get;
        }

        protected abstract string FunctionNameJobFree
        {
            get;
        }

        protected abstract string FunctionNameJobGetProperty
        {
            get;
        }

        protected abstract string FunctionNameJobSetProperty
        {
            get;
        }

        protected abstract string FunctionNameJobGetError
        {
            get;
        }

        protected abstract string FunctionNameJobGetErrorText
        {
            get;
        }

        protected abstract string FunctionNameSetProperty
        {
            get;
        }

        protected abstract string FunctionNameGetProperty
        {
            get;
        }

        protected abstract string FunctionNameGetLastError
        {
            get;
        }

        protected abstract string FunctionNameGetLastErrorText
        {
            get;
        }

        protected abstract string FunctionNameGetVersion
        {
            get;
        }

        protected abstract string FunctionNameGetVersionText
        {
            get;
        }

        protected abstract void initStaticMethods();

        public abstract void Initialize(string ModulePathAndName, out bool JobInterfaceAvailable);

        /// <summary>
        /// Starts with an empty custom path so ModulePathAndName falls back to the default library
        /// name.
        /// </summary>
        public ComodBaseInterface() {
            _customModulePathAndName = string.Empty;
        }

        /// <summary>
        /// Only drops the path string and does not free the library, so the module stays loaded
        /// until Dispose is called.
        /// </summary>
        ~ComodBaseInterface() {
            _customModulePathAndName = null;
        }

        /// <summary>
        /// Write-only. The value takes effect at the next module load, either in StaticFunctionCall
        /// or when Initialize is given an empty path, and does not reload a module that is already
        /// loaded.
        /// </summary>
        public string CustomModulePathAndName
        {
            set { _customModulePathAndName = value; }
        }

        /// <summary>
        /// Looks the field up by name on the runtime type, so fields declared in derived classes,
        /// such as MergeMethod, are found as well. Returns true only when the field exists and
        /// holds a non-null value; a missing field, a null value or any reflection exception all
        /// give false.
        /// </summary>
        protected bool CheckMethodDelegateInitialized(string Name) {
            Object fVal;
            try {
                System.Reflection.FieldInfo fieldInfo = this.GetType().GetField(Name, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
                if (fieldInfo != null) {
                    fVal = fieldInfo.GetValue(this);
                    if (fVal != null) {
                        return true;
                    }
                }
                return false;
            }
            catch (Exception) {
                return false;
            }
        }

        /// <summary>
        /// Calls the delegate stored in the named field through its Invoke method, passing args as
        /// its parameters, and returns the delegate's result boxed as an object.
        /// </summary>
        protected Object InvokeStaticFunction(string FunctionName, Object[] args) {
            System.Reflection.FieldInfo fieldInfo;
            Type FuncType;
            System.Reflection.MethodInfo FuncMethodInfo;
            Object res;


            // A missing or unset delegate field is reported as NotInitializedException rather than
            // failing later with a NullReferenceException.
            if (CheckMethodDelegateInitialized(FunctionName) == false)
            {
                throw new NotInitializedException("This method is not yet initialized.");
            }            

            fieldInfo = this.GetType().GetField(FunctionName, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
            if (fieldInfo != null) {
                try {
                    FuncType = fieldInfo.GetValue(this).GetType();
                    FuncMethodInfo = FuncType.GetMethod("Invoke");
                    res = FuncMethodInfo.Invoke(fieldInfo.GetValue(this), args);
                }
                catch (Exception e) {
                    
   
                    // Reflection wraps an exception thrown by the invoked delegate in a
                    // TargetInvocationException, so the inner exception is rethrown to give
                    // callers the exception from the call itself.
                    if (e.InnerException != null)
                    {
                        throw e.InnerException;
                    }
                    else
                    {
                        throw e;
                    }
                    
                }
            }
            else {
                return null;
            }
            return res;
        }

        /// <summary>
        /// On a fresh instance _moduleHandle is zero, so the module is loaded from
        /// ModulePathAndName, initStaticMethods gets the chance to bind delegates, the call runs,
        /// and Dispose unloads the module and nulls the delegates again. Once Initialize has loaded
        /// the module, the call uses the delegates already bound and leaves the module loaded.
        /// </summary>
        public Object StaticFunctionCall(string FunctionName, Object[] args) {
            Object res;
            if (IntPtr.Zero.Equals(_moduleHandle)) {
                getModuleHandle(ModulePathAndName);
                initStaticMethods();
                res = InvokeStaticFunction(FunctionName, args);
                Dispose();//this frees the _moduleHandle and all other member variables, which are *Methods
            }
            else {
                res = InvokeStaticFunction(FunctionName, args);
            }
            return res;
        }

        /// <summary>
        /// The parameter shadows the ModulePathAndName property. A null or empty path loads the
        /// default name with the additional DLL directory hooks; a given path loads that file after
        /// setting its own directory as the DLL directory.
        /// </summary>
        protected void initializeCommonMethods(string CustomModulePathAndName, out bool JobInterfaceAvailable)
        {
            if (string.IsNullOrEmpty(CustomModulePathAndName))
            {
                getModuleHandle(ModulePathAndName); 
            }
            else
            {
                getModuleHandle(CustomModulePathAndName, false); 
            }
            // Must follow the load, because both steps resolve exports from _moduleHandle.
            initializeBaseMethods();
            initializeJobInterface(out JobInterfaceAvailable);
        }

        /// <summary>
        /// Each optional export is bound on its own: a NotSupportedException for one leaves only
        /// that delegate null and does not stop the rest. Any other exception propagates to the
        /// caller.
        /// </summary>
        private void initializeBaseMethods() {
            IntPtr ProcAddress;
            try {
                ProcAddress = common.DynamicInvocation.GetProcAddress(_moduleHandle, FunctionNameSetProperty);
                SetPropertyMethod = (SetProperty)System.Runtime.InteropServices.Marshal.GetDelegateForFunctionPointer(ProcAddress, typeof(SetProperty));
            }
            catch (NotSupportedException) {
                SetPropertyMethod = null;
            }

            try {
                ProcAddress = common.DynamicInvocation.GetProcAddress(_moduleHandle, FunctionNameGetProperty);
                GetPropertyMethod = (GetProperty)System.Runtime.InteropServices.Marshal.GetDelegateForFunctionPointer(ProcAddress, typeof(GetProperty));
            }
            catch (NotSupportedException) {
                GetPropertyMethod = null;
            }

            try {
                ProcAddress = common.DynamicInvocation.GetProcAddress(_moduleHandle, FunctionNameGetLastError);
                GetLastErrorMethod = (GetLastError)System.Runtime.InteropServices.Marshal.GetDelegateForFunctionPointer(ProcAddress, typeof(GetLastError));
            }
            catch (NotSupportedException) {
                GetLastErrorMethod = null;
            }

            try {
                ProcAddress = common.DynamicInvocation.GetProcAddress(_moduleHandle, FunctionNameGetLastErrorText);
                GetLastErrorTextMethod = (GetLastErrorText)System.Runtime.InteropServices.Marshal.GetDelegateForFunctionPointer(ProcAddress, typeof(GetLastErrorText));
            }
            catch (NotSupportedException) {
                GetLastErrorTextMethod = null;
            }

            try {
                ProcAddress = common.DynamicInvocation.GetProcAddress(_moduleHandle, FunctionNameGetVersion);
                GetVersionMethod = (GetVersion)System.Runtime.InteropServices.Marshal.GetDelegateForFunctionPointer(ProcAddress, typeof(GetVersion));
            }
            catch (NotSupportedException) {
                GetVersionMethod = null;
            }

            try {
                ProcAddress = common.DynamicInvocation.GetProcAddress(_moduleHandle, FunctionNameGetVersionText);
                GetVersionTextMethod = (GetVersionText)System.Runtime.InteropServices.Marshal.GetDelegateForFunctionPointer(ProcAddress, typeof(GetVersionText));
            }
            catch (NotSupportedException) {
                GetVersionTextMethod = null;
            }
        }

        /// <summary>
        /// JobCreate and JobFree are required, and the flag is true only when both are bound. The
        /// four remaining job functions are optional, and each stays null on NotSupportedException.
        /// </summary>
        private void initializeJobInterface(out bool JobInterfaceAvailable) {
            try {
                IntPtr ProcAddress = common.DynamicInvocation.GetProcAddress(_moduleHandle, FunctionNameJobCreate);
                JobCreateMethod = (JobCreate)System.Runtime.InteropServices.Marshal.GetDelegateForFunctionPointer(ProcAddress, typeof(JobCreate));

                ProcAddress = common.DynamicInvocation.GetProcAddress(_moduleHandle, FunctionNameJobFree);
                JobFreeMethod = (JobFree)System.Runtime.InteropServices.Marshal.GetDelegateForFunctionPointer(ProcAddress, typeof(JobFree));

                if (JobCreateMethod == null || JobFreeMethod == null) {
                    JobInterfaceAvailable = false;
                }
                else {
                    JobInterfaceAvailable = true;
                }

                if (JobInterfaceAvailable) {
                    try {
                        ProcAddress = common.DynamicInvocation.GetProcAddress(_moduleHandle, FunctionNameJobGetProperty);
                        JobGetPropertyMethod = (JobGetProperty)System.Runtime.InteropServices.Marshal.GetDelegateForFunctionPointer(ProcAddress, typeof(JobGetProperty));
                    }
                    catch (NotSupportedException) {
                        //Ignore
                    }

                    try {
                        ProcAddress = common.DynamicInvocation.GetProcAddress(_moduleHandle, FunctionNameJobSetProperty);
                        JobSetPropertyMethod = (JobSetProperty)System.Runtime.InteropServices.Marshal.GetDelegateForFunctionPointer(ProcAddress, typeof(JobSetProperty));
                    }
                    catch (NotSupportedException) {
                        //Ignore
                    }

                    try {
                        ProcAddress = common.DynamicInvocation.GetProcAddress(_moduleHandle, FunctionNameJobGetError);
                        JobGetErrorMethod = (JobGetError)System.Runtime.InteropServices.Marshal.GetDelegateForFunctionPointer(ProcAddress, typeof(JobGetError));
                    }
                    catch (NotSupportedException) {
                        //Ignore
                    }

                    try {
                        ProcAddress = common.DynamicInvocation.GetProcAddress(_moduleHandle, FunctionNameJobGetErrorText);
                        JobGetErrorTextMethod = (JobGetErrorText)System.Runtime.InteropServices.Marshal.GetDelegateForFunctionPointer(ProcAddress, typeof(JobGetErrorText));
                    }
                    catch (NotSupportedException) {
                        //Ignore
                    }

                }
            }
            catch (Exception) {
                // Any other exception, whether from a required or an optional job export, reports
                // the job interface as unavailable instead of propagating. Delegates bound before
                // the failure keep their values.
                JobInterfaceAvailable = false;
            }
        }

        /// <summary>
        /// Hooks for derived classes to change the DLL search path around a load; both do nothing
        /// here.
        /// </summary>
        protected virtual void SetAdditionalDllDirectory() {
        }

        protected virtual void ResetAdditionalDllDirectories() {

        }

        protected void getModuleHandle(string ModulePathAndName) {
            getModuleHandle(ModulePathAndName, true);
        }

        // if default dll directory algorithm is not applicable (e.g. dll not in syspath, dlls will not be searched in application dir)
        // additional loadlibrary search path can be set through SetAdditionalDllDirectory  
        protected void getModuleHandle(string ModulePathAndName, bool setAdditionalDllDirs) {
            // With the flag set, the directory hooks wrap the load. Otherwise the file's own
            // directory is passed to SetDllDirectory first, so libraries stored beside it can be
            // found too. ResetAdditionalDllDirectories runs after the load in both branches.
            if (setAdditionalDllDirs) {
                SetAdditionalDllDirectory();
                _moduleHandle = common.DynamicInvocation.LoadWin32Library(ModulePathAndName);
                ResetAdditionalDllDirectories();
            }
            else {
                // FileInfo throws for an empty path, so this branch expects a non-empty one, which
                // initializeCommonMethods ensures before choosing it.
                System.IO.FileInfo fileInfo = new System.IO.FileInfo(ModulePathAndName);
                if (fileInfo != null) {
                    common.DynamicInvocation.SetDllDirectory(fileInfo.DirectoryName);
                }
                _moduleHandle = common.DynamicInvocation.LoadWin32Library(ModulePathAndName);
                ResetAdditionalDllDirectories();
            }
        }

        /// <summary>
        /// Unloads the module, then clears the delegate fields by reflection so that none keeps
        /// pointing into the unloaded library. Fields are matched only by the Method name suffix,
        /// and a field that cannot be set is skipped.
        /// </summary>
        protected void freeModuleHandle() {
            common.DynamicInvocation.FreeLibrary(_moduleHandle);
            // Resetting to zero makes StaticFunctionCall treat the module as not loaded on its
            // next call.
            _moduleHandle = System.IntPtr.Zero;

            try {
                System.Reflection.FieldInfo[] fieldInfoArr;
                fieldInfoArr = this.GetType().GetFields(System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
                foreach (System.Reflection.FieldInfo fieldInfo in fieldInfoArr) {
                    if (fieldInfo.MemberType.Equals(System.Reflection.MemberTypes.Field) && fieldInfo.Name.EndsWith("Method")) {
                        try {
                            fieldInfo.SetValue(this, null, System.Reflection.BindingFlags.SetField, null, null);
                        }
                        catch (Exception) {
                            //someone protects the field ;-)
                        }
                    }
                }
            }
            catch (Exception) {

            }
        }

        /// <summary>
        /// After Dispose every field ending in Method is null, so Initialize must run again before
        /// the delegates are used.
        /// </summary>
        public void Dispose() {
            freeModuleHandle();
        }
        /// <summary>
        /// Native signatures: text buffers are a StringBuilder plus a length, and single values
        /// such as the error code or version come back through ref parameters.
        /// </summary>
        internal delegate System.IntPtr GetLastError(ref System.IntPtr Error);

        internal delegate System.IntPtr GetLastErrorText(System.Text.StringBuilder TextBuffer, System.IntPtr BufferLength);

        internal delegate System.IntPtr GetProperty(string PropertyName, System.IntPtr PropertyValue, System.IntPtr PropertyValueBufferLength);

        internal delegate System.IntPtr GetVersion(ref System.UIntPtr Version);

        internal delegate System.IntPtr GetVersionText(System.Text.StringBuilder Text, System.IntPtr MaxLength);

        /// <summary>
        /// JobCreate writes the new job handle through its ref argument, and JobFree also takes the
        /// handle by ref.
        /// </summary>
        internal delegate System.IntPtr JobCreate(ref System.IntPtr Job, System.IntPtr Reserved);

        internal delegate System.IntPtr JobFree(ref System.IntPtr Job);

        internal delegate System.IntPtr JobGetError(System.IntPtr Job, ref System.IntPtr ErrorCode);

        internal delegate System.IntPtr JobGetErrorText(System.IntPtr Job, System.Text.StringBuilder Text, System.IntPtr MaxLength);

        internal delegate System.IntPtr JobGetProperty(System.IntPtr Job, string Name, System.IntPtr Value, System.IntPtr MaxLength);

        internal delegate System.IntPtr JobSetProperty(System.IntPtr Job, string Name, System.IntPtr Value, System.IntPtr Length);

        internal delegate System.IntPtr SetProperty(string PropertyName, System.IntPtr PropertyValue);
    }
}
