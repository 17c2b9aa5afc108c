/*
 * Serializable clipboard payload pairing a native handle with an XML string.
 */
using System;
using System.Xml.Serialization;

namespace Alvavex.EvteVia.Globals_and_Helpers
{
    [Serializable]
    class AnnoClipboardData
	{
        public IntPtr Handle = IntPtr.Zero;
        public string xml = "";
	}
}
