using System;
using System.Runtime.InteropServices;

namespace de.alvavex.comod.callback
{
    /// <summary>
    /// Struct to hold return values from the print callback
    /// </summary>
    public struct AlvavexPrSignInfo
    {

        /// <summary>
        /// Xpos (Value is based on Twips not on a specific pixel resolution, e.g. on your screen)
        /// </summary>
        [MarshalAs( UnmanagedType.SysInt )] 
        public nint XPos;


        /// <summary>
        /// Ypos (Value is based on Twips not on a specific pixel resolution, e.g. on your screen))
        /// </summary>
        [MarshalAs( UnmanagedType.SysInt )] 
        public nint YPos;


        /// <summary>
        /// Width of the signature (Value is based on Twips not on a specific pixel resolution, e.g. on your screen))
        /// </summary>
        [MarshalAs( UnmanagedType.SysInt )] 
        public nint Width;


        /// <summary>
        /// Height of the signature (Value is based on Twips not on a specific pixel resolution, e.g. on your screen))
        /// </summary>
        [MarshalAs( UnmanagedType.SysInt )] 
        public nint Height;


        /// <summary>
        /// The current Pagenumber where the signature is located (staring from 1).
        /// </summary>
        [MarshalAs( UnmanagedType.SysInt )] 
        public nint SignPageNr;


        /// <summary>
        /// Incrementing index of signature on current page.
        /// </summary>
        [MarshalAs( UnmanagedType.SysInt )] 
        public nint SignIndex;
    }
}
