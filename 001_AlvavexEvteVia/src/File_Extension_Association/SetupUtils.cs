/*
 * Imports the same five shell file-type functions twice: once from a 32-bit SetupUtils library
 * under win32 and once from SetupUtils64 under win64. They register and unregister extensions,
 * test registration, and read the undo id and application path. A caller has to use the class that
 * matches the process bitness, because a process cannot load a DLL of the other bitness.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace Alvavex.EvteVia.File_Extension_Association {
    /// <summary>
    /// Zugriff auf DLL f√ºr SetupUtils(32-Bit)
    /// </summary>
    internal static class SetupUtils32 {
        /// <summary>
        /// These imports give no CharSet, which DllImport treats as ANSI, so their strings marshal
        /// the same way as in the entries marked CharSet.Ansi. Boolean arguments marshal as a
        /// 4-byte Win32 BOOL by default.
        /// </summary>
        [DllImport("win32\\SetupUtils.dll")]
        internal static extern int RegShellFileTypes(string p_Extension, string p_KeName, string p_Desc, string p_Text);
        [DllImport("win32\\SetupUtils.dll")]
        internal static extern int UnregShellFileTypes(string p_Extension, string p_KeName, string p_Desc);
        [DllImport("win32\\SetupUtils.dll")]
        internal static extern int IsShellFileTypesReg(string p_FilterExt, string p_FileTypeId, string p_FileAppName, Boolean p_AnyOf);
        //Zus√§tzlich angepasst f√ºr .5
        [DllImport("win32\\SetupUtils.dll", CharSet = CharSet.Ansi)]
        internal static extern int GetShellFileTypesUndoId(StringBuilder p_UndoFileTypeId, string p_FilterExt, string p_FileTypeId, Boolean p_UseNamedUndoClass);
        /// <summary>
        /// No buffer size is passed, so the StringBuilder's capacity, set before the call, is all
        /// the room the native side has to write the path.
        /// </summary>
        [DllImport("win32\\SetupUtils.dll", CharSet = CharSet.Ansi)]
        internal static extern int GetShellFileTypesAppPath(StringBuilder p_ApplicationPath, string p_FileTypeId);
    }
	
    /// <summary>
    /// Zugriff auf DLL f√ºr SetupUtils(64-Bit)
    /// </summary>
    internal static class SetupUtils64 {
        /// <summary>
        /// The signatures match SetupUtils32 one for one, so switching bitness changes only which
        /// class is called.
        /// </summary>
        [DllImport("win64\\SetupUtils64.dll")]
        internal static extern int RegShellFileTypes(string p_Extension, string p_KeName, string p_Desc, string p_Text);
        [DllImport("win64\\SetupUtils64.dll")]
        internal static extern int UnregShellFileTypes(string p_Extension, string p_KeName, string p_Desc);
        [DllImport("win64\\SetupUtils64.dll")]
        internal static extern int IsShellFileTypesReg(string p_FilterExt, string p_FileTypeId, string p_FileAppName, Boolean p_AnyOf);
        [DllImport("win64\\SetupUtils64.dll", CharSet = CharSet.Ansi)]
        internal static extern int GetShellFileTypesUndoId(StringBuilder p_UndoFileTypeId, string p_FilterExt, string p_FileTypeId, Boolean p_UseNamedUndoClass);
        [DllImport("win64\\SetupUtils64.dll", CharSet = CharSet.Ansi)]
        internal static extern int GetShellFileTypesAppPath(StringBuilder p_ApplicationPath, string p_FileTypeId);
    }
}
