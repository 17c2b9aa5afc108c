using System;
using System.Runtime.InteropServices;


namespace Alvavex.EvteVia
{
    class MarshalHelpers
    {
        /// <summary>
        /// Caller owns the result: the pointer block and every string must later be freed, for
        /// example by IntPtrToStringArray.
        /// </summary>
        internal static IntPtr StringArrayToIntPtr(string[] inputStrArray)
        {
            // Init array size
            int arraySize = inputStrArray.Length;

            // Allocate unmanaged pointers array
            IntPtr[] unManaged2DimPointerArray = new IntPtr[arraySize];

            // Calculate IntPtr size
            int intSize = Marshal.SizeOf(typeof(IntPtr)) * arraySize;

            // Allocate unmanaged 2 dimension pointers array
            IntPtr rRoot = Marshal.AllocHGlobal(intSize);

            // Allocate unmanaged strings
            for (int i = 0; i < arraySize; i++)
            {
                // Each string is a separate UTF-16 allocation; the array holds only their
                // addresses.
                unManaged2DimPointerArray[i] = Marshal.StringToHGlobalUni(inputStrArray[i]);
            }

            // Copy unmanaged pointers array to array of unmanged pointer
            Marshal.Copy(unManaged2DimPointerArray, 0, rRoot, arraySize);

            // Represent as C++ char**
            IntPtr[] ptrArr = new IntPtr[arraySize];
            // Reads the pointers back into a local array that is not used afterwards.
            Marshal.Copy(rRoot, ptrArr, 0, arraySize);

            // Return unmanaged pointers array
            return rRoot;
        }

        /// <summary>
        /// Frees every string and the pointer block, so rRoot must not be used after this call and
        /// size must match the allocated count.
        /// </summary>
        internal static string[] IntPtrToStringArray(int size, IntPtr rRoot)
        {
            // Create managed 2 dimensional pointers array
            IntPtr[] resultPtrsArr = new IntPtr[size];
            Marshal.Copy(rRoot, resultPtrsArr, 0, size);

            // Create managed array of string object
            String[] resultStrings = new String[size];

            // Copy managed strings from unmanaged 
            for (int i = 0; i < size; i++)
            {
                resultStrings[i] = Marshal.PtrToStringUni(resultPtrsArr[i]);

                // Free unmanaged string
                Marshal.FreeHGlobal(resultPtrsArr[i]);
            }

            // Free Unmanaged 2 dimension string array 
            Marshal.FreeHGlobal(rRoot);

            // Returned the managed strings array
            return resultStrings;
        }
    }
}
