using System.Runtime.InteropServices;

namespace de.alvavex.comod
{
    /// <summary>
    /// Signature data handed to and read from the pad module (AddSignature, GetSignData).
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public class AlvavexPadSignatureInfoStruct
    {
        public string PadId;
        public string TempPath;
        public string FileName;
        public string BioData;
        public string Reason;
        public string Name;
        public int PageNr;
        public int x;
        public int y;
        public int w;
        public int h;
    }
}
