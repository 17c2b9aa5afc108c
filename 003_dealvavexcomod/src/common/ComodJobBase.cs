using System;
using System.Runtime.InteropServices;
using System.Text;
using de.alvavex.comod.common;

namespace de.alvavex.comod.common
{
    public abstract class ComodJobBase : ComodBase
    {
        protected internal abstract IntPtr JobCreateIntern(ref IntPtr job, IntPtr reserved);
        [Obsolete]
        protected internal abstract IntPtr JobCreatePtrIntern(ref IntPtr job, IntPtr reserved);
        protected internal abstract IntPtr JobFreeIntern(ref IntPtr Job);
#if NETSTANDARD || NETCOREAPP
        protected internal abstract IntPtr JobGetPropertyIntern(IntPtr job, string name, IntPtr value, IntPtr maxLength);
        protected internal abstract IntPtr JobSetPropertyIntern(IntPtr Job, string name, IntPtr value, IntPtr length);
#else
        protected internal abstract IntPtr JobGetPropertyIntern(IntPtr job, string name, IntPtr value, IntPtr maxLength);
        protected internal abstract IntPtr JobSetPropertyIntern(IntPtr Job, string name, IntPtr value, IntPtr length);
#endif
        protected internal abstract IntPtr JobGetErrorIntern(IntPtr job, ref IntPtr errorCode);
        protected internal abstract IntPtr JobGetErrorTextIntern(IntPtr job, StringBuilder Text, IntPtr maxLength);


        public void CheckJobReturnCode(IntPtr returnValue, IntPtr jobID)
        {
            int id = 0;
            switch (IntPtr.Size)
            {
                case 4:
                    id = jobID.ToInt32();
                    break;
                case 8:
                    id = (int)jobID.ToInt64();
                    break;
                default:
                    id = jobID.ToInt32();
                    break;
            }
            if (returnValue == IntPtr.Zero)
            {
                int errorCode = JobGetError(id);
                if (errorCode != 0)
                {
                    string errorText = JobGetErrorText(id);
                    ThrowExceptionIntern(errorCode, errorText);
                }
            }
        }

        public bool JobSetProperty(int jobID, string propertyName, string propertyValue)
        {
            return JobSetProperty(jobID, propertyName, propertyValue, System.Text.Encoding.Default);
        }

        public bool JobSetProperty(int jobID, string propertyName, string propertyValue, Encoding encoding)
        {
            IntPtr returnValue = IntPtr.Zero;
            IntPtr valueForJob = new IntPtr(0);
            try
            {
                IntPtr jobHandle = new IntPtr(jobID);
                IntPtr dataLength = IntPtr.Zero;

                if (encoding == Encoding.ASCII || encoding == Encoding.Default)
                {
                    valueForJob = Marshal.StringToHGlobalAnsi(propertyValue);
                    int byteCount = 0;
                    while (valueForJob != IntPtr.Zero && Marshal.ReadByte(valueForJob, byteCount) != 0)
                    {
                        byteCount++;
                    }
                    dataLength = new IntPtr(byteCount);
                }
                else if (encoding == Encoding.UTF8)
                {
                    UTF8Encoding utf8 = new UTF8Encoding(true); //true -> preamble

                    byte[] preamble = utf8.GetPreamble();
                    byte[] resultBytes = utf8.GetBytes(propertyValue);
                    byte[] data = new byte[preamble.Length + resultBytes.Length];

                    preamble.CopyTo(data, 0);
                    resultBytes.CopyTo(data, preamble.Length);

                    valueForJob = Marshal.AllocHGlobal(data.Length + 1);
                    Marshal.Copy(data, 0, valueForJob, data.Length);
                    Marshal.WriteByte(valueForJob, data.Length, 0);
                    dataLength = new IntPtr(data.Length);
                }
                else
                {
                    throw new NotSupportedException("Given encoding is currently not supported.");
                }
                returnValue = JobSetPropertyIntern(jobHandle, propertyName, valueForJob, dataLength);
                CheckJobReturnCode(returnValue, jobHandle);
            }
            finally
            {
                if (valueForJob != IntPtr.Zero)
                {
                    Marshal.FreeHGlobal(valueForJob);
                }
            }
            return true;
        }

        public bool JobSetProperty(int Handle, string PropertyName, Delegate Method)
        {
            IntPtr CallbackAddress = Marshal.GetFunctionPointerForDelegate(Method);
            IntPtr Job = new IntPtr(Handle);
            IntPtr ReturnValue = JobSetPropertyIntern(Job, PropertyName, CallbackAddress, new IntPtr(IntPtr.Size));
            CheckJobReturnCode(ReturnValue, Job);
            return true;
        }
        
        public bool JobSetPropertyIntPtr(int jobID, string p, IntPtr address)
        {
            IntPtr tmpRet = IntPtr.Zero;
            IntPtr jobHandle = new IntPtr(jobID);
            tmpRet = JobSetPropertyIntern(jobHandle, p, address, new IntPtr(IntPtr.Size));
            CheckJobReturnCode(tmpRet, jobHandle);
            return true;
        }

        public void JobClearProperties(int jobID)
        {
            JobSetProperty(jobID, "", "");
        }

        public string JobGetProperty(int jobID, string propertyName)
        {
            IntPtr tmpRet = IntPtr.Zero;
            IntPtr tmpP2 = new IntPtr(0);
            IntPtr job = new IntPtr(jobID);
            int tmpIntCapa = 1024;
            string result = string.Empty;
            try
            {
                tmpP2 = Marshal.AllocHGlobal(tmpIntCapa);
                while (tmpRet == IntPtr.Zero)
                {
                    tmpRet = JobGetPropertyIntern(job, propertyName, tmpP2, new IntPtr(tmpIntCapa));
                    if (tmpRet == IntPtr.Zero)
                    {
                        int errorCode = JobGetError(jobID);
                        if (errorCode == 47)
                        {
                            Marshal.FreeHGlobal(tmpP2);
                            tmpIntCapa = 2 * tmpIntCapa;
                            tmpP2 = Marshal.AllocHGlobal(tmpIntCapa);
                        }
                        else
                        {
                            CheckJobReturnCode(tmpRet, job);
                            ThrowExceptionIntern("Error occurred while executing \"JobGetProperty\"");
                        }
                    }
                }
                if (GetPropertyType(propertyName) == PropertyTypes.PropertyIsPointer)
                {
                    result = Marshal.ReadIntPtr(tmpP2).ToString();
                }
                else
                {
                    tmpIntCapa = 8192;
                    int counter = 0;
                    byte[] data = new byte[tmpIntCapa];
                    byte tmpByte = Marshal.ReadByte(tmpP2, counter);
                    while (tmpByte != 0)
                    {
                        data[counter++] = tmpByte;
                        tmpByte = Marshal.ReadByte(tmpP2, counter);
                        if (counter % 8192 == 0)
                        {
                            tmpIntCapa = 2 * tmpIntCapa;
                            byte[] copyData = new byte[tmpIntCapa];
                            data.CopyTo(copyData, 0);
                            data = copyData;
                        }
                    }
                    byte[] preAmble = System.Text.Encoding.UTF8.GetPreamble();
                    if (data.Length >= 3 && preAmble.Length >= 3 && data[0] == preAmble[0] && data[1] == preAmble[1] && data[2] == preAmble[2])
                    {
                        result = System.Text.Encoding.UTF8.GetString(data, preAmble.Length, counter - preAmble.Length);
                    }
                    else
                    {
                        result = Marshal.PtrToStringAnsi(tmpP2);
                    }
                }
            }
            finally
            {
                if (tmpP2 != IntPtr.Zero)
                {
                    Marshal.FreeHGlobal(tmpP2);
                }
            }
            return result;
        }

        public int JobGetError(int jobID)
        {
            IntPtr tmpRet = IntPtr.Zero;
            IntPtr job = new IntPtr(jobID);
            IntPtr returnValue = JobGetErrorIntern(job, ref tmpRet);
            if (returnValue == IntPtr.Zero)
            {
                ThrowExceptionIntern("Error occurred while executing \"JobGetError\"");
            }
            return (int)tmpRet;
        }

        public string JobGetErrorText(int jobID)
        {
            StringBuilder Text = new StringBuilder(256);
            IntPtr tmpRet = JobGetErrorTextIntern(new IntPtr(jobID), Text, new IntPtr(Text.Capacity));
            if (tmpRet == IntPtr.Zero)
            {
                ThrowExceptionIntern("Error occurred while executing \"GetLastErrorText\"");
            }
            return Text.ToString();
        }

        public virtual int JobCreate()
        {
            IntPtr tmpRet = IntPtr.Zero;
            IntPtr job = JobCreateIntern(ref tmpRet, IntPtr.Zero);
            JobClearProperties((int)tmpRet);
            CheckJobReturnCode(job, tmpRet);
            return (int)tmpRet;
        }

        public bool JobFree(ref int jobID)
        {
            IntPtr job = new IntPtr(jobID);
            IntPtr returnValue = JobFreeIntern(ref job);
            CheckJobReturnCode(returnValue, job);
            return true;
        }
    }
}
