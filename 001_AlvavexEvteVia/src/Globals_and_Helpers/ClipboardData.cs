/*
 * Serializable clipboard payload holding page canvas data, a start page, a base rotation, a handle
 * and a type. ProcessId records the creating process's id when the object is constructed.
 */
using System.Diagnostics;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Alvavex.AlvavexReadNative;



namespace Alvavex.EvteVia.Globals_and_Helpers
{
    [Serializable]
    class ClipboardData
	{
        public ClipboardDataType Type;
        public IntPtr Handle = IntPtr.Zero;
        public int ProcessId = Process.GetCurrentProcess().Id;
        public List<PageCanvasData> PageCanvasDataList = new List<PageCanvasData>();
        public int PageStart;
        public int BaseRotation;
	}
}
