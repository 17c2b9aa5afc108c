using System;
using System.Text;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using de.alvavex.comod.native;

namespace de.alvavex.comod.common
{
    /// <summary>
    /// IComodBase ist die Basisklasse für die Alvavex.Comod-Komponenten und stellt alle von ALLEN Komponenten anzubietenden Methoden zur Verfügung.<br></br>
    /// </summary>
    /// <example>
    /// <code lang="C#">
    /// using System;
    /// using de.alvavex.comod.common;
    ///<br></br>
    /// public class SimpleSampleProgram
    /// {
    ///   static void Main()
    ///   {
    ///     ComodBase Comod = new ComodCore();
    ///
    ///     // create the document memory
    ///     // ...
    ///     // initialize the print arguments
    ///     // ...
    ///
    ///     Comod.Print();
    ///   }
    /// }
    /// </code>
    /// </example>
    public abstract class ComodBase : IComodBase, IDisposable
    {
        #region Private Definitions

        /// <summary>
        /// Indicates whether the native module provides a job interface
        /// </summary>
        protected bool _jobInterfaceAvailable;
        /// <summary>
        /// This handle represents the Job identifier
        /// </summary>
        protected nint _jobId = 0;

        /// <summary>
        /// Path and name of a custom native module
        /// </summary>
        protected string _customModulePathAndName;

        /// <summary>
        /// Initializes the base object without a job interface.
        /// </summary>
        public ComodBase()
        {
            // Until a subclass enables the job interface and sets a job id, all set calls use the
            // two-argument SetPropertyIntern.
            _jobInterfaceAvailable = false;
            _jobId = IntPtr.Zero;
        }


        /// <summary>
        /// Alle Eigenschaften des Alvavex.Comod-Objektes werden auf die übergebenen Werte zurückgesetzt
        /// </summary>
        /// <exception cref="System.Exception">Wenn während der Ausführung der Methode ein Fehler im .NET System auftritt, wird eine .NET - Ausnahmebehandlung getriggert.</exception>
        public void ClearProperties()
        {
            // An empty name is not in the type table, so this goes through SetStringProperty with
            // the text "0".
            SetProperty("", 0);
        }

        /// <summary>
        /// Setzt einen KomponentenSpezifischen Operationsparameter auf den angegebenen Wert
        /// </summary>
        /// <param name="name">Name des Operationsparameters</param>
        /// <param name="value">Der Wert des Operationsparameters, der verwendet werden soll</param>
        /// <param name="encoding">Kodierung, mit der der Wert übergeben wird</param>
        /// <exception cref="System.Exception">Wenn während der Ausführung der Methode ein Fehler im .NET System auftritt, wird eine .NET - Ausnahmebehandlung getriggert.</exception>
        public virtual void SetProperty(string name, string value, Encoding encoding)
        {
            // Encodings are compared by reference, so only the static Encoding.ASCII,
            // Encoding.Default and Encoding.UTF8 instances match. An equivalent instance created
            // with new ends in NotSupportedException.
            if (encoding == Encoding.ASCII || encoding == Encoding.Default)
            {
                this.SetProperty(name, value);
                return;
            }

            if (encoding == Encoding.UTF8)
            {
                // The value is sent as UTF-8 bytes preceded by the 3-byte byte order mark.
                // GetPropertyValueOfPointer looks for that mark to decode the value as UTF-8
                // instead of ANSI. For example, "Größe" becomes 7 bytes plus 3, giving a 10-byte
                // buffer.
                UTF8Encoding enc = new UTF8Encoding(true);
                byte[] pre = enc.GetPreamble();

                byte[] val = enc.GetBytes(value);

                byte[] set = new byte[pre.Length + val.Length];

                pre.CopyTo(set, 0);
                val.CopyTo(set, pre.Length);

                this.SetProperty(name, set);

                return;
            }

            throw new NotSupportedException("Given encoding is currently not supported.");
        }

        /// <summary>
        /// Setzt einen KomponentenSpezifischen Operationsparameter auf den angegebenen Wert
        /// </summary>
        /// <param name="name">Name des Operationsparameters</param>
        /// <param name="value">Der Wert des Operationsparameters, der verwendet werden soll</param>
        /// <exception cref="System.Exception">Wenn während der Ausführung der Methode ein Fehler im .NET System auftritt, wird eine .NET - Ausnahmebehandlung getriggert.</exception>
        public virtual void SetProperty(string name, String value)
        {
            PropertyTypes Type = GetPropertyType(name);
            switch (Type)
            {
                case PropertyTypes.PropertyIsBool:
                    // Only "1", "j" and "true" count as true, without regard to case. Any other
                    // text, including "0" or "", sets false.
                    SetBoolProperty(name, GetBoolFormatedValue(value));
                    break;

                case PropertyTypes.PropertyIsInt32:
                    // Non-numeric text throws FormatException from Convert.ToInt32 without being
                    // caught here. A null value converts to 0.
                    SetLongProperty(name, Convert.ToInt32(value));
                    break;

                case PropertyTypes.PropertyIsString:
                    // MemoryOutputUserdata is not in the type table, so it arrives here as a
                    // string-type name.
                    if (name.Equals("MemoryOutputUserdata")) SetCallbackPointerProperty(name, value);
                    else SetStringProperty(name, value);
                    break;

                case PropertyTypes.PropertyIsPointer:
                    // The text is parsed at pointer width: Int32 on 32-bit and Int64 on 64-bit. A
                    // value beyond that range raises OverflowException and gets the second
                    // message.
                    try
                    {
                        switch(System.IntPtr.Size)
                        {
                            case 4:
                                int intVal = Convert.ToInt32(value);
                                this.SetPropertyIntern(name, new System.IntPtr(intVal));
                                break;

                            case 8:
                                long longVal = Convert.ToInt64(value);
                                this.SetPropertyIntern(name, new System.IntPtr(longVal));
                                break;

                            default:
                                int defaultVal = Convert.ToInt32(value);
                                this.SetPropertyIntern(name, new System.IntPtr(defaultVal));
                                break;
                        }
                    }
                    catch(FormatException)
                    {
                        this.ThrowExceptionIntern("The given string could not be converted to a pointer address!");
                    }
                    catch (Exception)
                    {
                        this.ThrowExceptionIntern("Use a pointer value for this property, not a string!");
                    }

                    break;

                case PropertyTypes.PropertyIsInternal:
                    // Among internal names, UserCallback is passed on as a string and
                    // UserCallbackPointer as retained memory. Other internal names go to
                    // ThrowSpecificException, which raises an error only for the names it lists.
                    if (name.Equals("UserCallback"))
                        SetStringProperty(name, value);
                    else if (name.Equals("UserCallbackPointer"))
                        SetCallbackPointerProperty(name, value);
                    else ThrowSpecificException(name, true);
                    break;

                default:
                    this.ThrowExceptionIntern("Use specific type for this property!");
                    break;
            }
        }

        /// <summary>
        /// Setzt einen KomponentenSpezifischen Operationsparameter auf den angegebenen Wert
        /// </summary>
        /// <param name="name">Name des Operationsparameters</param>
        /// <param name="value">Der Wert des Operationsparameters, der verwendet werden soll</param>
        /// <exception cref="System.Exception">Wenn während der Ausführung der Methode ein Fehler im .NET System auftritt, wird eine .NET - Ausnahmebehandlung getriggert.</exception>
        public virtual void SetProperty(string name, int value)
        {
            PropertyTypes Type = GetPropertyType(name);
            switch (Type)
            {
                case PropertyTypes.PropertyIsBool:
                    // Any nonzero value sets true.
                    SetBoolProperty(name, Convert.ToBoolean(value));
                    break;

                case PropertyTypes.PropertyIsInt32:
                    SetLongProperty(name, value);
                    break;

                case PropertyTypes.PropertyIsString:
                    SetStringProperty(name, value.ToString());
                    break;

                case PropertyTypes.PropertyIsPointer:
                    try
                    {
                        switch (System.IntPtr.Size)
                        {
                            case 4:
                                // new IntPtr(int) sign-extends on 64-bit, so a negative value
                                // becomes a high address.
                                this.SetPropertyIntern(name, new System.IntPtr(value));
                                break;

                            case 8:
                                this.SetPropertyIntern(name, new System.IntPtr(value));
                                break;

                            default:
                                this.SetPropertyIntern(name, new System.IntPtr(value));
                                break;
                        }
                    }
                    catch (FormatException)
                    {
                        this.ThrowExceptionIntern("The given string could not be converted to a pointer address!");
                    }
                    catch (Exception)
                    {
                        this.ThrowExceptionIntern("Use a pointer value for this property, not a string!");
                    }

                    break;

                case PropertyTypes.PropertyIsInternal:
                    this.ThrowSpecificException(name, false);
                    break;

                default:
                    this.ThrowExceptionIntern("Use specific type for this property!");
                    break;
            }
        }

        /// <summary>
        /// Setzt einen KomponentSpezifischen Operationsparameter auf den angegebenen Wert
        /// </summary>
        /// <param name="name">Name des Operationsparameters</param>
        /// <param name="value">Der Wert des Operationsparameters, der verwendet werden soll</param>
        /// <exception cref="System.Exception">Wenn während der Ausführung der Methode ein Fehler im .NET System auftritt, wird eine .NET - Ausnahmebehandlung getriggert.</exception>
        public virtual void SetProperty(string name, bool value)
        {
            PropertyTypes Type = this.GetPropertyType(name);

            switch (Type)
            {
                case PropertyTypes.PropertyIsBool:
                    this.SetBoolProperty(name, value);
                    break;

                case PropertyTypes.PropertyIsInt32:
                    this.SetLongProperty(name, (value ? 1 : 0));
                    break;

                case PropertyTypes.PropertyIsString:
                    this.SetStringProperty(name, (value ? "1" : "0"));
                    break;

                case PropertyTypes.PropertyIsPointer:
                    // The pointer slot receives 1 or 0, written at pointer width by
                    // SetLongProperty.
                    this.SetLongProperty(name, (value ? 1 : 0));
                    break;

                case PropertyTypes.PropertyIsInternal:
                    this.ThrowSpecificException(name, false);
                    break;

                default:
                    this.ThrowExceptionIntern("Use specific type for this property!");
                    break;
            }

        }

        /// <summary>
        /// Setzt einen KomponentenSpezifischen Operationsparameter auf den angegebenen Wert
        /// </summary>
        /// <param name="PropertyName">Name des Operationsparameters</param>
        /// <param name="Method">Der Wert des Operationsparameters, der verwendet werden soll</param>
        /// <exception cref="System.Exception">Wenn während der Ausführung der Methode ein Fehler im .NET System auftritt, wird eine .NET - Ausnahmebehandlung getriggert.</exception>
        public virtual void SetProperty(string PropertyName, System.Delegate Method)
        {
            // The returned function pointer is valid only while the delegate stays reachable, so
            // the caller must keep a reference to it for as long as the module may call it.
            System.IntPtr MethodPointer = Marshal.GetFunctionPointerForDelegate(Method);

            PropertyTypes Type = GetPropertyType(PropertyName);
            switch (Type)
            {
                case PropertyTypes.PropertyIsInt32:
                    // On 64-bit, ToInt32 throws OverflowException for addresses beyond the int
                    // range. That exception is not caught here.
                    int intValue = MethodPointer.ToInt32();
                    SetLongProperty(PropertyName, intValue);
                    break;

                case PropertyTypes.PropertyIsString:
                    // The pointer is sent as its decimal text.
                    string str = MethodPointer.ToString();
                    SetStringProperty(PropertyName, str);
                    break;

                case PropertyTypes.PropertyIsPointer:
                    try
                    {
                        //If underlying module uses a job interface for setting SDK properties we have an additional parameter delivering the size of the property value.
                        if( (_jobInterfaceAvailable == true) && (0 != _jobId) )
                        {
                            SetPropertyIntern(PropertyName, MethodPointer, new IntPtr(System.IntPtr.Size));
                        }
                        else
                        {
                            SetPropertyIntern(PropertyName, MethodPointer);
                        }
                    }
                    catch (FormatException)
                    {
                        this.ThrowExceptionIntern("The given string could not be converted to a pointer address!");
                    }
                    catch (Exception)
                    {
                        this.ThrowExceptionIntern("Use a pointer value for this property, not a string!");
                    }
                    break;

                case PropertyTypes.PropertyIsInternal:
                    if (PropertyName.Equals("UserCallback"))
                    {
                        string ptr = MethodPointer.ToString();
                        SetStringProperty(PropertyName, ptr);
                    }
                    else this.ThrowSpecificException(PropertyName, false);
                    break;

                default:
                    this.ThrowExceptionIntern("Use specific type for this property!");
                    break;
            }
        }

        /// <summary>
        /// Gibt den Wert einer KomponentenSpezifischen Eigenschaft als String zurück
        /// </summary>
        /// <param name="name">Name der zu erfragenden Property</param>
        /// <returns>Der String-Wert der Property wird als Rückgabewert zurückgegeben</returns>
        public virtual string GetStringProperty(String name)
        {
            return this.GetProperty(name);
        }

        /// <summary>
        /// Gibt den Wert einer KomponentenSpezifischen Eigenschaft als Pointer zurück
        /// </summary>
        /// <param name="name">Name der zu erfragenden Property</param>
        /// <returns>Der Pointer-Wert der Property wird als Rückgabewert zurückgegeben</returns>
        public virtual System.IntPtr GetPointerProperty(string name)
        {
            System.IntPtr Address = System.IntPtr.Zero;
            String StrValue;

            try
            {
                // The decimal text from GetProperty is parsed at pointer width. If
                // ThrowExceptionIntern returns instead of throwing, IntPtr.Zero is returned.
                switch (System.IntPtr.Size)
                {
                    case 4:
                        StrValue = this.GetProperty(name);
                        int intVal = Convert.ToInt32(StrValue);
                        Address = new System.IntPtr(intVal);
                        break;

                    case 8:
                        StrValue = this.GetProperty(name);
                        long longVal = Convert.ToInt64(StrValue);
                        Address = new System.IntPtr(longVal);
                        break;

                    default:
                        StrValue = this.GetProperty(name);
                        int defaultVal = Convert.ToInt32(StrValue);
                        Address = new System.IntPtr(defaultVal);
                        break;
                }
            }
            catch (FormatException)
            {
                this.ThrowExceptionIntern("PropertyValue could not be converted to a valid number!");
            }
            catch (Exception)
            {
                this.ThrowExceptionIntern("General error while trying to convert PropertyValue to a valid number!");
            }

            return Address;
        }

        /// <summary>
        /// Gibt den Wert einer KomponentenSpezifischen Eigenschaft als Ganzzahl zurück
        /// </summary>
        /// <param name="name">Name der zu erfragenden Property</param>
        /// <returns>Der int-Wert der Property wird als Rückgabewert zurückgegeben</returns>
        public virtual int GetIntProperty(string name)
        {
            return Convert.ToInt32(this.GetProperty(name));
        }

        /// <summary>
        /// Gibt den Wert einer KomponentenSpezifischen Eigenschaft als boolschen Rückgabewert zurück
        /// </summary>
        /// <param name="name">Name der zu erfragenden Proeprty</param>
        /// <returns>Der bool-Wert der Property wird als Rückgabewert zurückgegeben</returns>
        public virtual bool GetBoolProperty(string name)
        {
            // The value must be numeric text, which is how bool properties are reported ("0" or
            // "1"). Any nonzero number reads as true.
            return (Convert.ToInt32(this.GetProperty(name)) == 0) ? false : true;
        }

        /// <summary>
        /// Setzt einen KomponentenSpezifischen Operationsparameter auf den angegebenen Wert
        /// </summary>
        /// <param name="name">Name des Operationsparameters</param>
        /// <param name="buffer">Der Wert des Operationsparameters, der verwendet werden soll</param>
        /// <exception cref="System.Exception">Wenn während der Ausführung der Methode ein Fehler im .NET System auftritt, wird eine .NET - Ausnahmebehandlung getriggert.</exception>
        public virtual void SetProperty(string name, byte[] buffer)
        {
            if (name.Equals("InputMemoryAddress"))
            {
                // The input buffer has to outlive this call, because only its address reaches the
                // module. It stays in unmarshaledBuffer until the next InputMemoryAddress call or
                // Dispose, and any block from a previous call is freed first.
                if (this.unmarshaledBuffer != IntPtr.Zero)
                {
                    Marshal.FreeHGlobal(this.unmarshaledBuffer);
                    this.unmarshaledBuffer = System.IntPtr.Zero;
                }

                this.unmarshaledBuffer = Marshal.AllocHGlobal(buffer.Length);
                Marshal.Copy(buffer, 0, this.unmarshaledBuffer, buffer.Length);

                // The address and length go out as text in the form "address;length". For example,
                // a 2048-byte buffer at address 5000 gives "5000;2048". InputMemoryAddress is not
                // in the type table, so the nested call takes the string path.
                string memory_addr = this.unmarshaledBuffer.ToString() + ";" + buffer.Length.ToString();
                this.SetProperty("InputMemoryAddress", memory_addr);
            }
            else if (this.GetPropertyType(name) == PropertyTypes.PropertyIsString)
            {
                IntPtr withZeroBuffer = IntPtr.Zero;

                try
                {
                    // Exactly buffer.Length bytes are copied. With the job interface, the same
                    // count is passed as the value length.
                    withZeroBuffer = Marshal.AllocHGlobal(buffer.Length + 1);
                    Marshal.Copy(buffer, 0, withZeroBuffer, buffer.Length);
                    Marshal.WriteByte(withZeroBuffer, buffer.Length, 0);

                    IntPtr returnValue = IntPtr.Zero;

                    if (_jobInterfaceAvailable)
                    {
                        returnValue = SetPropertyIntern(name, withZeroBuffer, new IntPtr(buffer.Length));
                    }
                    else
                    {
                        returnValue = SetPropertyIntern(name, withZeroBuffer);
                    }

                    this.CheckReturnCode(returnValue);
                }
                catch (Exception)
                {
                    this.ThrowExceptionIntern("Property '" + name + "' set with byte buffer failed.");
                }
                finally
                {
                    // Freeing here is unconditional, since FreeHGlobal does nothing for
                    // IntPtr.Zero, for example when AllocHGlobal itself failed.
                    Marshal.FreeHGlobal(withZeroBuffer);
                }
            }
            else
            {
                this.ThrowExceptionIntern("Property '" + name + "' cannot be set with byte buffer");
            }
        }

        /// <summary>
        /// Retrieve the version of the wrapped comod api as integer value.
        /// </summary>
        /// <returns>The api version encoded as integer value</returns>
        /// <exception cref="System.Exception">Wenn während der Ausführung der Methode ein Fehler im .NET System auftritt, wird eine .NET - Ausnahmebehandlung getriggert.</exception>
        public uint GetVersion()
        {
            IntPtr Result = System.IntPtr.Zero;
            UIntPtr Version = System.UIntPtr.Zero;

            Result = GetVersionIntern( ref Version );
            CheckReturnCode(Result);

            return (uint)Version;
        }

        /// <summary>
        /// Retrieve the version of the wrapped comod api as textual representation
        /// </summary>
        /// <returns>The api version as string</returns>
        /// <exception cref="System.Exception">Wenn während der Ausführung der Methode ein Fehler im .NET System auftritt, wird eine .NET - Ausnahmebehandlung getriggert.</exception>
        public virtual string GetVersionText()
        {
            IntPtr Result = System.IntPtr.Zero;

            // create output buffer
            StringBuilder VersionText = new StringBuilder(256);

            // create size value for output buffer
            IntPtr PtrSize = new IntPtr(VersionText.Capacity);

            Result = GetVersionTextIntern(VersionText, PtrSize); 
            CheckReturnCode(Result);

            return VersionText.ToString();
        }

        /// <summary>
        /// Retrieve the error code of the last error
        /// </summary>
        /// <example>
        /// The following example shows the usage of the GetLastError, GetLastErrorText and GetErrorText methods from 
        /// the ComodC# comodc.c sample.
        /// <code lang="C">
        ///  if (check == 0)
        ///  {
        ///      Console.Write("comod: Input Parameter Error, ");
        ///      Console.Write("use predefined settings ...\n");
        ///
        ///      int ErrorNumber = Comod.GetLastError();
        ///
        ///      if (ErrorNumber != (int)IComodBase.ErrorNumber.CannotOpenFile)
        ///      {
        ///          Console.Write("... Nicht zu behebenden Fehler entdeckt!\n");
        ///          string ErrorText = Comod.GetLastErrorText();
        ///          Console.Write("{0}\n", ErrorText);
        ///          Console.WriteLine("Fehlertext: {0}\n", Comod.GetErrorText(ErrorNumber));
        ///
        ///          return;
        ///      }
        ///  }
        /// </code>
        /// </example>
        /// <returns>Der Fehlercode des letztens aufgetretenen Fehlers</returns>
        /// <exception cref="System.Exception">Ein NEtException kann auftreten, wenn die letzte Fehlermeldung nicht abgefragt werden kann.<br /></exception>
        public virtual int GetLastError()
        {
            IntPtr Result = System.IntPtr.Zero;
            IntPtr Error = System.IntPtr.Zero;

            // A failure here is thrown directly rather than through CheckReturnCode, because
            // CheckReturnCode itself calls GetLastError and would recurse.
            Result = GetLastErrorIntern(ref Error);

            if (Result == System.IntPtr.Zero)
            {
                this.ThrowExceptionIntern("Error occurred while executing \"Alvavex.GetLastError\"");
            }

            return (int)Error;
        }

        /// <summary>
        /// Retrieve the error text of the last error
        /// </summary>
        /// <example>
        /// The following example shows the usage of the GetLastError, GetLastErrorText and GetErrorText methods from 
        /// the ComodC# comodc.c sample. 
        /// <code lang="C#">
        ///  if (check == 0)
        ///  {
        ///      Console.Write("comod: Input Parameter Error, ");
        ///      Console.Write("use predefined settings ...\n");
        ///
        ///      int ErrorNumber = Comod.GetLastError();
        ///
        ///      if (ErrorNumber != (int)IComodBase.ErrorNumber.CannotOpenFile)
        ///      {
        ///          Console.Write("... Nicht zu behebenden Fehler entdeckt!\n");
        ///          string ErrorText = Comod.GetLastErrorText();
        ///          Console.Write("{0}\n", ErrorText);
        ///          Console.Write("Fehlertext: {0}\n", Comod.GetErrorText(ErrorNumber));
        ///          return;
        ///      }
        ///  }
        ///
        /// </code>
        /// </example>
        /// <returns>Der Fehlertext des letztens aufgetretenen Fehlers als String</returns>
        /// <exception cref="System.Exception">Ein NetException kann auftreten, wenn der letzte Fehlertext nicht
        /// abgefragt werden kann.<br /></exception>
        public virtual string GetLastErrorText()
        {
            IntPtr Result = System.IntPtr.Zero;

            // create output buffer
            StringBuilder LastErrorText = new StringBuilder(256);

            // create size value for output buffer
            IntPtr PtrSize = new IntPtr(LastErrorText.Capacity);
            
            Result = GetLastErrorTextIntern(LastErrorText, PtrSize);
            if (Result == System.IntPtr.Zero)
            {
                ThrowExceptionIntern("Error occurred while executing \"Alvavex.GetLastErrorText\"");
            }

            return LastErrorText.ToString();
        }

        /// <summary>
        /// Retrieve the error text for a given error code
        /// </summary>
        /// <example>
        /// The following example shows the usage of the GetLastError, GetLastErrorText and GetErrorText methods from 
        /// the ComodC# comodc.c sample.
        /// <code lang="C#">
        ///if (check == 0)
        ///{
        ///    Console.Write("comod: Input Parameter Error, ");
        ///    Console.Write("use predefined settings ...\n");
        ///
        ///    int ErrorNumber = Comod.GetLastError();
        ///
        ///    if (ErrorNumber != (int)IComodBase.ErrorNumber.CannotOpenFile)
        ///    {
        ///        Console.Write("... Nicht zu behebenden Fehler entdeckt!\n");
        ///        string ErrorText = Comod.GetLastErrorText();
        ///        Console.Write("{0}\n", ErrorText);
        ///        Console.Write("Fehlertext: {0}\n", Comod.GetErrorText(ErrorNumber));
        ///        return;
        ///    }
        ///}
        ///
        /// </code>
        /// </example>
        /// <param name="errorCode">Errorcode des gewünschten Fehlers</param>
        /// <returns>Gibt den Fehlertext als String für einen gewünschten Fehlercode zurück</returns>
        /// <exception cref="System.Exception">Ein NEtException kann auftreten, wenn die letzte Fehlermeldung nicht abgefragt werden kann.<br /></exception>
        public virtual string GetErrorText(int errorCode)
        {
            IntPtr Result = System.IntPtr.Zero;

            // create output buffer
            StringBuilder ErrorText = new StringBuilder(256);

            // create size value for output buffer
            IntPtr PtrSize = new IntPtr(ErrorText.Capacity);
            
            // The code is widened to pointer size for the native call.
            Result = GetErrorTextIntern((IntPtr)errorCode, ErrorText, PtrSize);
            if (Result == System.IntPtr.Zero)
            {
                ThrowExceptionIntern("Error occurred while executing \"Alvavex.GetErrorText\"");
            }

            return ErrorText.ToString();
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Überprüft die Rückgabewerte der internen Operationen gegen den Fehlerstatus
        /// </summary>
        /// <param name="returnValue">Rückgabewert der internen Operation</param>
        /// <exception cref="System.Exception">Wenn ein Fehlerstatus der internen Opertationen festgestellt wrid, wird eine .NET - Ausnahmebehandlung getriggert.</exception>
        protected void CheckReturnCode(IntPtr returnValue)
        {
            // A zero return always means failure. Even when the module reports error code 0, an
            // "Unknown error" is raised, so a failed call never passes silently. GetLastError and
            // GetLastErrorText may throw on their own before this point.
            if (returnValue == IntPtr.Zero)
            {
                int errorCode = this.GetLastError();
                if (errorCode != 0)
                {
                    String errorText = GetLastErrorText();
                    this.ThrowExceptionIntern(errorCode, errorText);
                }
                else if (errorCode == 0)
                {
                    this.ThrowExceptionIntern(errorCode, "Unknown error in native module");
                }
            }
        }

        /// <summary>
        /// This method unlocks the job identifier and calls destructor(if job API is present) of native module.
        /// </summary>
        protected internal void freeJobHandle()
        {
            if (this._jobInterfaceAvailable)
            {
                nint nul = 0;
                if (!nul.Equals(_jobId) )
                {
                    // _jobId is passed by reference so the native side can update it. Clearing
                    // _jobInterfaceAvailable makes later set calls use the two-argument form and
                    // makes a second call do nothing.
                    this._nativeInterface.JobFreeMethod(ref _jobId);
                    this._jobInterfaceAvailable = false;
                }
            }
        }

        /// <summary>
        /// Gibt den Wert des aktuell referenzierten Speicherbereichs als String zurück
        /// </summary>
        /// <param name="propertyName">Name der Eigenschaft, die zur Passung des Datentyps des referenzierten Speicherbereichs benötigt wird</param>
        /// <param name="memPtr">Referenzierter Speicherbereich</param>
        /// <returns>Gibt den Speicherbereich als String zurück, falls der Eigenschaftsdatentyp eine Konvertierung zuläßt. Sonst wird ein Exception ausgegeben.</returns>
        private string GetPropertyValueOfPointer(string propertyName, IntPtr memPtr)
        {
            String retPropertyValue = "";
            PropertyTypes Type = this.GetPropertyType(propertyName);
            switch (Type) 
            {
                case PropertyTypes.PropertyIsString:
                    int byteSize = 8192;
                    int tempIndex = 0;

                    byte[] byteArray = new byte[byteSize];
                    byte tempByte = Marshal.ReadByte(memPtr, tempIndex);

                    // Bytes are read up to the first zero, so the module must terminate the text
                    // inside the buffer that GetProperty allocated.
                    while(tempByte != 0)
                    {
                        byteArray[tempIndex++] = tempByte;
                        tempByte = Marshal.ReadByte(memPtr, tempIndex);

                        //If comod returns a string with more than 8192 bytes then double the byteArray.
                        if (tempIndex % 8192 == 0)
                        {
                            byteSize *= 2;
                            var newByteArray = new byte[byteSize];
                            byteArray.CopyTo(newByteArray, 0);
                            byteArray = newByteArray;
                        }
                    }

                    byte[] pre = Encoding.UTF8.GetPreamble();

                    // This mirrors the mark prepended by SetProperty(name, value, encoding). Text
                    // without the mark is read again from memPtr as ANSI. An empty string has no
                    // mark and comes back as "".
                    if(byteArray.Length >= 3 && pre.Length >=3 && byteArray[0] == pre[0] && byteArray[1] == pre[1] && byteArray[2] == pre[2])
                    {
                        // The decoded range starts after the 3-byte mark and ends at the
                        // terminating zero. For example, 10 bytes read give 7 bytes of UTF-8 text.
                        retPropertyValue = Encoding.UTF8.GetString(byteArray, pre.Length, tempIndex-pre.Length);
                    }
                    else
                    {
                        retPropertyValue = Marshal.PtrToStringAnsi(memPtr);
                    }

                    break;

                case PropertyTypes.PropertyIsInt32:
                    retPropertyValue = Convert.ToString(Marshal.ReadInt32(memPtr));
                    break;

                case PropertyTypes.PropertyIsBool:
                    retPropertyValue = (Marshal.ReadInt32(memPtr) == 0) ? "0" : "1";
                    break;

                case PropertyTypes.PropertyIsPointer:
                    retPropertyValue = Convert.ToString(Marshal.ReadIntPtr(memPtr));
                    break;

                case PropertyTypes.PropertyIsInternal:
                    retPropertyValue = Marshal.PtrToStringAnsi(memPtr);
                    break;

                default:
                    this.ThrowExceptionIntern("Unknown property type!");
                    break;
            }
            return retPropertyValue;
        }

        /// <summary>
        /// Setzt einen Eigenschaft vom Typ IComodBase.PropertyTypes.PropertyIsString
        /// </summary>
        /// <param name="propertyName">Name der gewünschten Eigenschaft</param>
        /// <param name="propertyValue">Wert der gewünschten Eigenschaft</param>
        /// <returns>true - Gibt immer fehlerfrei den Wert true zurück</returns>
        /// <exception cref="System.Exception">Wenn während der Ausführung der Methode ein Fehler im .NET System auftritt, wird eine .NET - Ausnahmebehandlung getriggert.</exception>
        private bool SetStringProperty(string propertyName, string propertyValue)
        {
            IntPtr resultCode = System.IntPtr.Zero;
            IntPtr stringPtr = new IntPtr(0);
            
            try
            {
                // The value is converted to ANSI and freed right after the native call, so the
                // module must copy what it needs during the call.
                stringPtr = Marshal.StringToHGlobalAnsi(propertyValue);

                //If underlying module uses a job interface for setting SDK properties we have an additional parameter delivering the size of the property value.
                if( (_jobInterfaceAvailable == true) && (0 != _jobId) )
                {
                    nint sizePtr = new IntPtr(Encoding.Default.GetByteCount(propertyValue));
                    resultCode = SetPropertyIntern(propertyName, stringPtr, sizePtr);
                }
                else
                {
                    resultCode = SetPropertyIntern(propertyName, stringPtr);
                }

                this.CheckReturnCode(resultCode);
            }
            finally
            {
                if (stringPtr != IntPtr.Zero)
                {
                    Marshal.FreeHGlobal( stringPtr );
                }
            }
            return true;
        }

        /// <summary>
        /// Setzt einen Eigenschaft vom Typ IComodBase.PropertyTypes.PropertyIsInt32
        /// </summary>
        /// <param name="propertyName">Name der gewünschten Eigenschaft</param>
        /// <param name="propertyValue">Wert der gewünschten Eigenschaft</param>
        /// <returns>true - Gibt immer fehlerfrei den Wert true zurück</returns>
        /// <exception cref="System.Exception">Wenn während der Ausführung der Methode ein Fehler im .NET System auftritt, wird eine .NET - Ausnahmebehandlung getriggert.</exception>
        private bool SetLongProperty(string propertyName, int propertyValue)
        {
            IntPtr intPtr = new IntPtr(0);
            
            try
            {
                // The int is widened to pointer size. On 64-bit, WriteInt64 sign-extends it, so -1
                // is stored as eight 0xFF bytes. The size passed is 4 or 8 accordingly.
                intPtr = Marshal.AllocHGlobal(System.IntPtr.Size);
                switch (System.IntPtr.Size)
                {
                    case 4:
                        Marshal.WriteInt32(intPtr, propertyValue);
                        break;

                    case 8:
                        Marshal.WriteInt64(intPtr, propertyValue);
                        break;

                    default:
                        Marshal.WriteInt32(intPtr, propertyValue);
                        break;
                }

                IntPtr returnValue = System.IntPtr.Zero;

                //If underlying module uses a job interface for setting SDK properties we have an additional parameter delivering the size of the property value.
                if( (_jobInterfaceAvailable == true) && (0 != _jobId) )
                {
                    returnValue = SetPropertyIntern(propertyName, intPtr, new IntPtr(System.IntPtr.Size));
                }
                else
                {
                    returnValue = SetPropertyIntern(propertyName, intPtr);
                }
                this.CheckReturnCode(returnValue);
            }
            finally
            {
                if (intPtr != IntPtr.Zero)
                {
                    Marshal.FreeHGlobal( intPtr );
                }
            }
            return true;
        }

        /// <summary>
        /// Setzt einen Eigenschaft vom Typ IComodBase.PropertyTypes.PropertyIsBool
        /// </summary>
        /// <param name="propertyName">Name der gewünschten Eigenschaft</param>
        /// <param name="propertyValue">Wert der gewünschten Eigenschaft</param>
        /// <returns>true - Gibt immer fehlerfrei den Wert true zurück</returns>
        /// <exception cref="System.Exception">Wenn während der Ausführung der Methode ein Fehler im .NET System auftritt, wird eine .NET - Ausnahmebehandlung getriggert.</exception>
        private bool SetBoolProperty(string propertyName, bool propertyValue)
        {
            IntPtr intPtr = IntPtr.Zero;
            
            try
            {
                // True is stored as 1 and false as 0, in a slot as wide as a pointer.
                intPtr = Marshal.AllocHGlobal(System.IntPtr.Size);

                switch (System.IntPtr.Size)
                {
                    case 4:
                        Marshal.WriteInt32(intPtr, propertyValue ? 1 : 0);
                        break;

                    case 8:
                        Marshal.WriteInt64(intPtr, propertyValue ? 1 : 0);
                        break;

                    default:
                        Marshal.WriteInt32(intPtr, propertyValue ? 1 : 0);
                        break;
                }

                IntPtr returnValue = System.IntPtr.Zero;

                //If underlying module uses a job interface for setting SDK properties we have an additional parameter delivering the size of the property value.
                if( (_jobInterfaceAvailable == true) && (0 != _jobId) )
                {
                    returnValue = SetPropertyIntern(propertyName, intPtr, new IntPtr(System.IntPtr.Size));
                }
                else
                {
                    returnValue = SetPropertyIntern(propertyName, intPtr);
                }

                this.CheckReturnCode(returnValue);
            }
            finally
            {
                if (intPtr != IntPtr.Zero)
                {
                    Marshal.FreeHGlobal(intPtr);
                }
            }
            return true;
        }

        /// <summary>
        /// Maps "1", "j" and "true" (case-insensitive) to true and everything else to false. A null
        /// value throws.
        /// </summary>
        private bool GetBoolFormatedValue(String value)
        {
            bool BoolValue = false;

            if (value.Equals("1") || (value.ToLower()).Equals("j") || (value.ToLower()).Equals("true"))
            {
                BoolValue = true;
            }
            return BoolValue;
        }

        /// <summary>
        /// Gibt den Eigenschafts Typ einer Eigenschaft anhand des Namens der Eigenschaft zurück.
        /// </summary>
        /// <param name="s">Name der Eigenschaft, die erfragt werden soll</param>
        /// <returns>Gibt den Typ einer Eigenschaft als IComodBase.PropertyTypes zurück</returns>
        protected virtual PropertyTypes GetPropertyType(string s) {
            PropertyTypes type = PropertyTypes.PropertyIsString;
            lock(dict)
            {
                try
                {
                    // The table is filled only while it is empty. If a subclass adds entries
                    // first, the whole base table is skipped.
                    if(dict.Count == 0)
                    {
                        dict.Add("IncludeText", PropertyTypes.PropertyIsBool);
                        dict.Add("ParentHwnd", PropertyTypes.PropertyIsInternal);
                        dict.Add("AbortDlg", PropertyTypes.PropertyIsBool);
                        dict.Add("ShowDriverDialog", PropertyTypes.PropertyIsBool);
                        dict.Add("PageStart", PropertyTypes.PropertyIsInt32);
                        dict.Add("PageEnd", PropertyTypes.PropertyIsInt32);
                        dict.Add("PageCurrent", PropertyTypes.PropertyIsInt32);
                        dict.Add("PrintDialogDisableSelection", PropertyTypes.PropertyIsBool);
                        dict.Add("PrintDialogDisableToFile", PropertyTypes.PropertyIsBool);
                        dict.Add("PrintSelectionDisable", PropertyTypes.PropertyIsBool);
                        dict.Add("PrintCopies", PropertyTypes.PropertyIsInt32);
                        dict.Add("DuplexPrint", PropertyTypes.PropertyIsBool);
                        dict.Add("PrintToFile", PropertyTypes.PropertyIsBool);
                        dict.Add("YResolution", PropertyTypes.PropertyIsInt32);
                        dict.Add("XResolution", PropertyTypes.PropertyIsInt32);
                        dict.Add("DevMode", PropertyTypes.PropertyIsInternal);
                        dict.Add("FirstPageNumber", PropertyTypes.PropertyIsInt32);
                        dict.Add("ReverseOrder", PropertyTypes.PropertyIsBool);
                        dict.Add("YHeight", PropertyTypes.PropertyIsInt32);
                        dict.Add("XHeight", PropertyTypes.PropertyIsInt32);
                        dict.Add("PrintedPageCount", PropertyTypes.PropertyIsInt32);
                        dict.Add("RemoveFile", PropertyTypes.PropertyIsBool);
                        dict.Add("DeleteEmptyLines", PropertyTypes.PropertyIsBool);
                        dict.Add("MaxSpaces", PropertyTypes.PropertyIsInt32);
                        dict.Add("TableConversion", PropertyTypes.PropertyIsBool);
                        dict.Add("EncryptEnablePrinting", PropertyTypes.PropertyIsBool);
                        dict.Add("EncryptEnableModifying", PropertyTypes.PropertyIsBool);
                        dict.Add("EncryptEnableNotes", PropertyTypes.PropertyIsBool);
                        dict.Add("EncryptEnableClipboard", PropertyTypes.PropertyIsBool);
                        dict.Add("EncryptEnableForms", PropertyTypes.PropertyIsBool);
                        dict.Add("EncryptEnableAssembling", PropertyTypes.PropertyIsBool);
                        dict.Add("EncryptEnableExtract", PropertyTypes.PropertyIsBool);
                        dict.Add("FontsEmbedded", PropertyTypes.PropertyIsBool);
                        dict.Add("GraphicResolution", PropertyTypes.PropertyIsInt32);
                        dict.Add("GraphicJpegQuality", PropertyTypes.PropertyIsInt32);
                        dict.Add("OpenPageIndex", PropertyTypes.PropertyIsInt32);
                        dict.Add("ShowFormfields", PropertyTypes.PropertyIsBool);
                        dict.Add("FormfieldCheckboxBackColor", PropertyTypes.PropertyIsInt32);
                        dict.Add("FormfieldCheckboxBorderColor", PropertyTypes.PropertyIsInt32);
                        dict.Add("FormfieldDropdownBackColor", PropertyTypes.PropertyIsInt32);
                        dict.Add("FormfieldDropdownBorderColor", PropertyTypes.PropertyIsInt32);
                        dict.Add("FormfieldInternalCharCount", PropertyTypes.PropertyIsInt32);
                        dict.Add("FormfieldTextfieldBackColor", PropertyTypes.PropertyIsInt32);
                        dict.Add("FormfieldTextfieldBorderColor", PropertyTypes.PropertyIsInt32);
                        dict.Add("FormfieldUseCheckboxBackColor", PropertyTypes.PropertyIsBool);
                        dict.Add("FormfieldUseCheckboxBorder", PropertyTypes.PropertyIsBool);
                        dict.Add("FormfieldUseDefaultTextMaxChars", PropertyTypes.PropertyIsBool);
                        dict.Add("FormfieldUseDefaultTextWidth", PropertyTypes.PropertyIsBool);
                        dict.Add("FormfieldUseDropdownBackColor", PropertyTypes.PropertyIsBool);
                        dict.Add("FormfieldUseDropdownBorder", PropertyTypes.PropertyIsBool);
                        dict.Add("FormfieldUseInternalCharCount", PropertyTypes.PropertyIsBool);
                        dict.Add("FormfieldUseInternalCharCountMaxChars", PropertyTypes.PropertyIsBool);
                        dict.Add("FormfieldUseTextfieldBackColor", PropertyTypes.PropertyIsBool);
                        dict.Add("FormfieldUseTextfieldBorder", PropertyTypes.PropertyIsBool);
                        dict.Add("UseSoftfonts", PropertyTypes.PropertyIsBool);
                        dict.Add("PdfCompression", PropertyTypes.PropertyIsInt32);
                        dict.Add("PclCompression", PropertyTypes.PropertyIsBool);
                        dict.Add("ActFontSize", PropertyTypes.PropertyIsInt32);
                        dict.Add("MinFontSize", PropertyTypes.PropertyIsInt32);
                        dict.Add("MinSpaceBefore", PropertyTypes.PropertyIsInt32);
                        dict.Add("MinSpaceAfter", PropertyTypes.PropertyIsInt32);
                        dict.Add("PaperWidth", PropertyTypes.PropertyIsInt32);
                        dict.Add("PaperHeight", PropertyTypes.PropertyIsInt32);
                        dict.Add("MarginLeft", PropertyTypes.PropertyIsInt32);
                        dict.Add("MarginRight", PropertyTypes.PropertyIsInt32);
                        dict.Add("MarginTop", PropertyTypes.PropertyIsInt32);
                        dict.Add("MarginBottom", PropertyTypes.PropertyIsInt32);
                        dict.Add("UserCallback", PropertyTypes.PropertyIsInternal);
                        dict.Add("UserCallbackPointer", PropertyTypes.PropertyIsInternal);
                        dict.Add("PrintDlgHwnd", PropertyTypes.PropertyIsInternal);
                        dict.Add("BlockSize", PropertyTypes.PropertyIsInt32);
                        dict.Add("InitialOutputLength", PropertyTypes.PropertyIsInt32);
                        dict.Add("LookaheadBufferSize", PropertyTypes.PropertyIsInt32);
                        dict.Add("ProductLicense", PropertyTypes.PropertyIsInt32);
                        dict.Add("BackgroundColor", PropertyTypes.PropertyIsInt32);
                        dict.Add("TextColor", PropertyTypes.PropertyIsInt32);
                        dict.Add("IgnorePapersize", PropertyTypes.PropertyIsBool);
                        dict.Add("ParagraphBorderToTable", PropertyTypes.PropertyIsBool);
                        dict.Add("ShowHiddenText", PropertyTypes.PropertyIsBool);
                        dict.Add("TextboxFontsize", PropertyTypes.PropertyIsInt32);
                        dict.Add("TableBorder", PropertyTypes.PropertyIsInt32);
                        dict.Add("TableReferenceRow", PropertyTypes.PropertyIsBool);
                        dict.Add("TableWidthInPercent", PropertyTypes.PropertyIsBool);
                        dict.Add("MailDialog", PropertyTypes.PropertyIsBool);
                        dict.Add("MailLogonDialog", PropertyTypes.PropertyIsBool);
                        dict.Add("MailResolveName", PropertyTypes.PropertyIsBool);
                        dict.Add("SortedPrint", PropertyTypes.PropertyIsBool);
                        dict.Add("TiffResolution", PropertyTypes.PropertyIsInt32);
                        dict.Add("TiffStripSize", PropertyTypes.PropertyIsInt32);
                        dict.Add("TiffJpegQuality", PropertyTypes.PropertyIsInt32);
                        dict.Add("TiffSinglePage", PropertyTypes.PropertyIsBool);
                        dict.Add("MultiRtfSingleOutput", PropertyTypes.PropertyIsBool);
                        dict.Add("MultiRtfNumPaging", PropertyTypes.PropertyIsBool);
                        dict.Add("ShowTableBorders", PropertyTypes.PropertyIsBool);
                        dict.Add("ShowPageBorders", PropertyTypes.PropertyIsBool);
                        dict.Add("ShowColumnBorders", PropertyTypes.PropertyIsBool);
                        dict.Add("UseCharwidthOpt", PropertyTypes.PropertyIsBool);
                        dict.Add("ComparableMode", PropertyTypes.PropertyIsBool);
                        dict.Add("FaxOnly", PropertyTypes.PropertyIsBool);
                        dict.Add("FormFeed", PropertyTypes.PropertyIsBool);
                        dict.Add("HtmlShapeObjects", PropertyTypes.PropertyIsBool);
                        dict.Add("ShowNonprintableCharacters", PropertyTypes.PropertyIsBool);
                        dict.Add("ShowFields", PropertyTypes.PropertyIsBool);
                        dict.Add("CVWPageSize", PropertyTypes.PropertyIsInt32);
                        dict.Add("CVWReport", PropertyTypes.PropertyIsBool);
                        dict.Add("CVWPrintButtonDisable", PropertyTypes.PropertyIsBool);
                        dict.Add("CVWGotoButtonDisable", PropertyTypes.PropertyIsBool);
                        dict.Add("CVWSearchButtonDisable", PropertyTypes.PropertyIsBool);
                        dict.Add("CVWEditButtonDisable", PropertyTypes.PropertyIsBool);
                        dict.Add("CVWToolBarDisable", PropertyTypes.PropertyIsBool);
                        dict.Add("CVWStatusBarDisable", PropertyTypes.PropertyIsBool);
                        dict.Add("CVWTitleBarDisable", PropertyTypes.PropertyIsBool);
                        dict.Add("CVWMenuBarDisable", PropertyTypes.PropertyIsBool);
                        dict.Add("CVWInfoDlgDisable", PropertyTypes.PropertyIsBool);
                        dict.Add("CVWMailButtonDisable", PropertyTypes.PropertyIsBool);
                        dict.Add("CVWSaveButtonDisable", PropertyTypes.PropertyIsBool);
                        dict.Add("CVWFileOpenButtonDisable", PropertyTypes.PropertyIsBool);
                        dict.Add("CVWEditColor", PropertyTypes.PropertyIsInt32);
                        dict.Add("CVWFocusColor", PropertyTypes.PropertyIsInt32);
                        dict.Add("CVWAutoSaveBeforePrint", PropertyTypes.PropertyIsBool);
                        dict.Add("CVWUseSaveAsDialog", PropertyTypes.PropertyIsBool);
                        dict.Add("CVWSignatureBackgroundColor", PropertyTypes.PropertyIsInt32);
                        dict.Add("CVWSignatureRequiredBackgroundColor", PropertyTypes.PropertyIsInt32);
                        dict.Add("CVWSignatureRequiredSize", PropertyTypes.PropertyIsInt32);
                        dict.Add("CVWSignatureTime", PropertyTypes.PropertyIsInt32);
                        dict.Add("CVWSignatureDialog", PropertyTypes.PropertyIsBool);
                        dict.Add("CVWSignatureDataVisible", PropertyTypes.PropertyIsBool);
                        dict.Add("CVWFaxButtonDisable", PropertyTypes.PropertyIsBool);
                        dict.Add("CVWPrintDialogDisable", PropertyTypes.PropertyIsBool);
                        dict.Add("CVWSignButtonDisable", PropertyTypes.PropertyIsBool);
                        dict.Add("CVWExitButtonDisable", PropertyTypes.PropertyIsBool);
                        dict.Add("CVWScrollButtonDisable", PropertyTypes.PropertyIsBool);
                        dict.Add("CVWAutoSaveAlways", PropertyTypes.PropertyIsBool);
                        dict.Add("CVWMailLogon", PropertyTypes.PropertyIsBool);
                        dict.Add("CVWCheckMailLogon", PropertyTypes.PropertyIsBool);
                        dict.Add("CVWKeyEscForClose", PropertyTypes.PropertyIsBool);
                        dict.Add("CVWWindowPosX", PropertyTypes.PropertyIsInt32);
                        dict.Add("CVWWindowPosY", PropertyTypes.PropertyIsInt32);
                        dict.Add("CVWWindowSizeX", PropertyTypes.PropertyIsInt32);
                        dict.Add("CVWWindowSizeY", PropertyTypes.PropertyIsInt32);
                        dict.Add("CVWWindowState", PropertyTypes.PropertyIsInt32);
                        dict.Add("CVWGsDibResolution", PropertyTypes.PropertyIsInt32);
                        dict.Add("CVWPreferPdfMetafileGenerator", PropertyTypes.PropertyIsInt32);
                        dict.Add("CVWScrollTracking", PropertyTypes.PropertyIsBool);
                        dict.Add("Zoomfactor", PropertyTypes.PropertyIsInt32);
                        dict.Add("Showborders", PropertyTypes.PropertyIsBool);
                        dict.Add("ColorReadonly", PropertyTypes.PropertyIsInt32);
                        dict.Add("ColorDisabled", PropertyTypes.PropertyIsInt32);
                        dict.Add("ColorBackground", PropertyTypes.PropertyIsInt32);
                        dict.Add("ColorFocus", PropertyTypes.PropertyIsInt32);
                        dict.Add("Readonly", PropertyTypes.PropertyIsBool);
                        dict.Add("WindowStyle", PropertyTypes.PropertyIsInt32);
                        dict.Add("MultiData", PropertyTypes.PropertyIsBool);
                        dict.Add("MultiOutput", PropertyTypes.PropertyIsBool);
                        dict.Add("PdfLinearized", PropertyTypes.PropertyIsBool);
                        dict.Add("TestFileId", PropertyTypes.PropertyIsBool);
                        dict.Add("LeaveEnhancedPdfReplacements", PropertyTypes.PropertyIsBool);
                        dict.Add("IsEnhancedPdf", PropertyTypes.PropertyIsBool);
                        dict.Add("IsCryptedEnhancedPdf", PropertyTypes.PropertyIsBool);
                        dict.Add("CVWParentHwnd", PropertyTypes.PropertyIsInt32);
                        dict.Add("CVWOwnerHwnd", PropertyTypes.PropertyIsInt32);
                        dict.Add("FieldAnalyzeCallback", PropertyTypes.PropertyIsPointer);
                        dict.Add("ViewCallback", PropertyTypes.PropertyIsPointer);
                        dict.Add("BackgroundCallback", PropertyTypes.PropertyIsPointer);
                        dict.Add("SignCallback", PropertyTypes.PropertyIsPointer);
                        dict.Add("SignInfoCallback", PropertyTypes.PropertyIsPointer);
                        dict.Add("FormularCallback", PropertyTypes.PropertyIsPointer);
                        dict.Add("UseDigSig", PropertyTypes.PropertyIsBool);
                        dict.Add("PadCount", PropertyTypes.PropertyIsInt32);
                        dict.Add("BiodataLength", PropertyTypes.PropertyIsInt32);
                        dict.Add("SensorTouched", PropertyTypes.PropertyIsBool);
                    }
                }
                catch(Exception)
                {
                }
            }

            // Lookup is case-sensitive. Unknown names, including ones differing only in case such
            // as "showborders", are treated as PropertyIsString.
            if (dict.ContainsKey(s))
            {
                type = dict[s];
            }

            return type;
        }

        /// <summary>
        /// Diese Methode billdet das universelle Interface zum Abfragen von Eigenschaften beim Comod-Modul.
        /// </summary>
        /// <param name="propertyName">Name der Eigenschaft, die erfragt werden soll</param>
        /// <returns>Wert der Eigenschaft in String-Repräsentation</returns>
        /// <exception cref="System.Exception">Wenn während der Ausführung der Methode ein Fehler im .NET System auftritt, wird eine .NET - Ausnahmebehandlung getriggert.</exception>
        public virtual string GetProperty( string propertyName )
        {
        	String resPropertyValue = "";
            IntPtr resultCode = System.IntPtr.Zero;
            IntPtr memPtr = new IntPtr(0);
            int bufferSize = 1024;

            try
            {
                // oldError starts at Int32.MinValue, so the first report of code 0 never matches
                // it and causes exactly one retry.
                int oldError = Int32.MinValue;
                memPtr = Marshal.AllocHGlobal(bufferSize);
                // The loop ends only when the native call succeeds or when something throws.
                // Failures are handled case by case by the last error code.
                while (resultCode == System.IntPtr.Zero)
                {
                    resultCode = GetPropertyIntern(propertyName, memPtr, new IntPtr(bufferSize));
                    
                    if (resultCode == System.IntPtr.Zero)
                    {
                        int ret = GetLastError();
                        switch(ret)
                        {
                            //no error reported: retry once, fail on the second time
                            case 0:
                                if(oldError.Equals(ret))
                                {
                                    throw new Exception("Unknown error occured in native module");
                                }
                                break;
                            //buffer has an invalid size
                            case 47:
                                // Each time the buffer is too small, its size doubles: 1024, then
                                // 2048, then 4096, and so on, until the value fits.
                                Marshal.FreeHGlobal(memPtr);
                                bufferSize = 2 * bufferSize;
                                memPtr = Marshal.AllocHGlobal(bufferSize);
                                break;

                            default:
                                // Any other code is reported through CheckReturnCode. The loop is
                                // left here only if ThrowExceptionIntern throws.
                                CheckReturnCode(resultCode);
                                break;
                        }
                        // Two consecutive zero codes are needed to fail. A 47 between them resets
                        // the count.
                        oldError = ret;
                    }
                }

                // The raw buffer is turned into text according to the type from GetPropertyType,
                // so a name missing from the table is read as a zero-terminated string.
                resPropertyValue = GetPropertyValueOfPointer(propertyName, memPtr);
            }
            finally
            {
                if( memPtr != IntPtr.Zero )
                    Marshal.FreeHGlobal( memPtr );
            }
            return resPropertyValue;
        }

        /// <summary>
        /// Only DevMode, PrintDlgHwnd and BackgroundCallback raise an error. Any other name returns
        /// without effect.
        /// </summary>
        private void ThrowSpecificException(string name, bool valueTypeString)
        {
            if (name.Equals("DevMode") || name.Equals("PrintDlgHwnd") || name.Equals("BackgroundCallback"))
            {
                this.ThrowExceptionIntern("Property '" + name + "' is not supported of .Net Wrapper.");
            }
        }

        private void SetCallbackPointerProperty(string name, string propertyValue)
        {
            // Only MemoryOutputUserdata and UserCallbackPointer are handled; any other name
            // returns without setting anything or raising an error.
            if (name.Equals("MemoryOutputUserdata") || name.Equals("UserCallbackPointer"))
            {
                // Memory from an earlier call is released first, because each call allocates a
                // fresh pair of blocks.
                if (this.userdataPtr != System.IntPtr.Zero)
                {
                    Marshal.FreeHGlobal(this.userdataPtr);
                }

                if (this.strPtr != System.IntPtr.Zero)
                {
                    Marshal.FreeHGlobal(this.strPtr);
                }

                // strPtr keeps an ANSI copy of the value, and userdataPtr keeps the decimal text
                // of strPtr's address. Both stay allocated after this call returns and are only
                // freed when the next call replaces them, so the module can still read them later.
                // For example, if strPtr lands at address 5000, userdataPtr holds the text "5000".
                this.strPtr = Marshal.StringToHGlobalAnsi(propertyValue);

                switch (System.IntPtr.Size)
                {
                    case 4:
                        this.userdataPtr = Marshal.StringToHGlobalAnsi(this.strPtr.ToInt32().ToString());
                        break;

                    case 8:
                        this.userdataPtr = Marshal.StringToHGlobalAnsi(this.strPtr.ToInt64().ToString());
                        break;

                    default:
                        this.userdataPtr = Marshal.StringToHGlobalAnsi(this.strPtr.ToInt32().ToString());
                        break;
                }

                //If underlying module uses a job interface for setting SDK properties we have an additional parameter delivering the size of the property value.
                if( (_jobInterfaceAvailable == true) && (0 != _jobId) )
                {
                    nint valueSize = new IntPtr(System.IntPtr.Size);
                    SetPropertyIntern(name, this.userdataPtr, valueSize);
                }
                else
                {
                    SetPropertyIntern(name, this.userdataPtr);
                }
            }
        }

        #endregion

        #region dispose method

        /// <summary>
        /// Call dispose explicitly when you want to clean up all resources which are held by comodnet library.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            // No finalizer run is needed once the unmanaged buffer has been freed here.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// This method is automatically called before object instance is destroyed by GC.
        /// </summary>
        ~ComodBase()
        {
            Dispose(false);
        }

        /// <summary>
        /// This method actually releases all occupied resources.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The job handle is freed before the native interface is disposed, because
                // freeJobHandle calls through _nativeInterface.
                freeJobHandle();
                this._nativeInterface?.Dispose();
                this._nativeInterface = null;
                this._customModulePathAndName = String.Empty;
            }

            // The input buffer is unmanaged memory, so it is released on both the Dispose and the
            // finalizer path. Managed members are touched only when disposing.
            try
            {
                if (this.unmarshaledBuffer != IntPtr.Zero)
                {
                    Marshal.FreeHGlobal(this.unmarshaledBuffer);
                    this.unmarshaledBuffer = System.IntPtr.Zero;
                }
            }
            catch (Exception)
            {
            }
        }

        #endregion

        #region Eigenschaften

        enum ComodProperty
        {
            PrintCopies,
            DuplexPrint,
            PrintToFile
        }

        /// <summary>
        /// PropertyIsString comes first, so the default value of the enum matches the fallback used
        /// for unknown names.
        /// </summary>
        protected enum PropertyTypes
        {
            PropertyIsString,
            PropertyIsBool,
            PropertyIsInt32,
            PropertyIsPointer,
            PropertyIsInternal
        }

        /// <summary>
        /// The table belongs to each instance and is filled on its first lookup.
        /// </summary>
        protected Dictionary<String, PropertyTypes> dict = new Dictionary<String, PropertyTypes>();

        #endregion

        /// <summary>
        /// Holds the InputMemoryAddress copy for the lifetime of the setting. It is freed on
        /// replacement and in Dispose.
        /// </summary>
        private nint unmarshaledBuffer = new System.IntPtr(0);
        private IntPtr strPtr = new System.IntPtr(0);
        private nint userdataPtr = new System.IntPtr(0);

        #region native interface

        /// <summary>
        /// This member provides all native methods as delegates and .net exception throwers.
        /// </summary>
        internal ComodBaseInterface _nativeInterface;

        #endregion

        #region .net wrapper specific methods

        /// <summary>
        /// Callers go on as if these throw. For example, GetPointerProperty would return zero, and
        /// GetProperty would repeat its loop, if an override returned normally.
        /// </summary>
        protected internal abstract void ThrowExceptionIntern(int errorCode, string errorText);

        protected internal abstract void ThrowExceptionIntern( string errorText );

        #endregion

        #region abstract internal native methods

        /// <summary>
        /// A zero return means failure and is checked by CheckReturnCode. The three-argument form
        /// also passes the value length and is used when the job interface is active.
        /// </summary>
        protected internal abstract IntPtr SetPropertyIntern(string name, IntPtr value);

        protected internal abstract IntPtr SetPropertyIntern(string name, IntPtr value, IntPtr length);

        /// <summary>
        /// valueBufferLength is the size in bytes of the buffer at value. GetProperty doubles it
        /// when the module reports the buffer size as invalid.
        /// </summary>
        protected internal abstract IntPtr GetPropertyIntern(string name, IntPtr value, IntPtr valueBufferLength);

        protected internal abstract IntPtr GetLastErrorIntern(ref IntPtr error);

        protected internal abstract IntPtr GetLastErrorTextIntern(StringBuilder textBuffer, IntPtr bufferLength);

        protected internal abstract IntPtr GetErrorTextIntern(IntPtr error, StringBuilder textBuffer, IntPtr bufferLength);

        protected internal abstract IntPtr GetVersionIntern(ref UIntPtr version);

        protected internal abstract IntPtr GetVersionTextIntern(StringBuilder text, IntPtr maxLength);

        #endregion
    }
}
