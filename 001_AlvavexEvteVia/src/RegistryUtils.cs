using System;
using System.Text;
using System.Security.Permissions;
using System.Runtime.InteropServices;
using Microsoft.Win32;
using System.Diagnostics;
using System.Reflection;
using System.Security;


namespace Alvavex.EvteVia
{
    public static class RegistryUtils
    {
        [DllImport("shell32.dll", CallingConvention = CallingConvention.StdCall)]
        private static extern void SHChangeNotify(UInt32 id, UInt32 flags, IntPtr dwItem1, IntPtr dwItem2);

        
        #region DLL Wrapper Methods

        /// <summary>
        /// Check if the registry is set for a user
        /// </summary>
        /// <param name="p_FilterExt">extansion within the dot (.xxx)</param>
        /// <param name="p_FileTypeId">Internal file association class such as "jpegfile", "NotepadEditor.Document.1" </param>
        /// <param name="p_FileAppName">The Application belongs to the registry, for EvteVia is EvteVia.exe</param>
        /// <param name="p_AnyOf">true: just test to check if there is any association</param>
        /// <returns> 1: true, 0: false, -1: Error</returns>
        public static int IsShellFileTypesReg(string p_FilterExt, 
                                              string p_FileTypeId,
                                              string p_FileAppName,
                                              bool p_AnyOf)
        {
            // The helper's bitness must match the running process, because an 8-byte pointer means
            // a 64-bit process. Calling the other helper would fail to load. The same test selects
            // the helper in every wrapper below.
            if (IntPtr.Size == 8)
            {
                // The parameters are forwarded unchanged, and the helper's result follows the
                // convention of 1, 0 or -1.
                return Alvavex.EvteVia.File_Extension_Association.SetupUtils64.IsShellFileTypesReg(p_FilterExt,
                                                                                                p_FileTypeId,
                                                                                                p_FileAppName,
                                                                                                p_AnyOf);
            }
            else
            {
                return Alvavex.EvteVia.File_Extension_Association.SetupUtils32.IsShellFileTypesReg(p_FilterExt,
                                                                                                p_FileTypeId,
                                                                                                p_FileAppName,
                                                                                                p_AnyOf);
            }
        }

        /// <summary>
        /// Will add Shell Extension entries to the registry
        /// Example: Register the document extension of .nte by all users
        ///
        /// RegShellFileTypes(
        ///                .nte
        ///                NotepadEditor.Document.1,
        ///                Notepad Editor,
        ///                 %SystemRoot%\system32\notepad.exe",
        ///                )
        /// </summary>
        /// <param name="p_Extension">extansion within the dot (.xxx)</param>
        /// <param name="p_KeName">Internal file association class such as "jpegfile", "NotepadEditor.Document.1" </param>
        /// <param name="p_Desc">Such as "Image Extension by EvteVia viewer"</param>
        /// <param name="p_Text">The Application belongs to the registry, for EvteVia is c:\alvavex\evtevia.exe</param>
        /// <returns>1:true, 0:false ,-1:Error</returns>
        public static int RegShellFileTypes(string p_Extension, string p_KeName, string p_Desc, string p_Text)
        {
            if (IntPtr.Size == 8)
            {
                return Alvavex.EvteVia.File_Extension_Association.SetupUtils64.RegShellFileTypes(p_Extension, p_KeName, p_Desc, p_Text);
            }
            else
            {
                return Alvavex.EvteVia.File_Extension_Association.SetupUtils32.RegShellFileTypes(p_Extension, p_KeName, p_Desc, p_Text);
            }
        }

        /// <summary>
        /// Will remove Shell Extension entry
        /// </summary>
        public static int UnregShellFileTypes(string p_Extension, string p_KeName, string p_Desc)
        {
            if (IntPtr.Size == 8)
            {
                return Alvavex.EvteVia.File_Extension_Association.SetupUtils64.UnregShellFileTypes(p_Extension, p_KeName, p_Desc);
            }
            else
            {
                return Alvavex.EvteVia.File_Extension_Association.SetupUtils32.UnregShellFileTypes(p_Extension, p_KeName, p_Desc);
            }
        }


        /// <summary>
        /// If the association had tag data such as "sdsfile" => then get it if exist in the registry,
        /// or = the association such as <jpeg, jpeg>
        /// </summary>
        /// <param name="p_UndoFileTypeId">Catch the internal ASSOCIATION class, can be empty</param>
        /// <param name="p_FilterExt">The extension such as jpg</param>
        /// <param name="p_FileTypeId">epdf need to pass epdf.Document.Application</param> 
        /// <param name="p_UseNamedUndoClass">If this is null, then use the FileTypeId if the catched was null or empty</param>
        public static int GetShellFileTypesUndoId(StringBuilder p_UndoFileTypeId, 
                                                  string p_FilterExt, 
                                                  string p_FileTypeId,
                                                  bool p_UseNamedUndoClass)
        {
            if (IntPtr.Size == 8)
            {
                return Alvavex.EvteVia.File_Extension_Association.SetupUtils64.GetShellFileTypesUndoId(p_UndoFileTypeId, 
                                                                                                    p_FilterExt, 
                                                                                                    p_FileTypeId, 
                                                                                                    p_UseNamedUndoClass);
            }
            else
            {
                return Alvavex.EvteVia.File_Extension_Association.SetupUtils32.GetShellFileTypesUndoId(p_UndoFileTypeId, 
                                                                                                    p_FilterExt, 
                                                                                                    p_FileTypeId, 
                                                                                                    p_UseNamedUndoClass);
            }
        }

        /// <summary>
        /// Get the Application Path from the registry by providing the Application Name 
        /// such as epdf => epdf.Document.Application
        /// </summary>
        /// <param name="p_ApplicationPath">The Application's path to change in the registry</param>
        /// <param name="p_FileTypeId">epdf need to pass epdf.Document.Application</param>
        public static int GetShellFileTypesAppPath(StringBuilder p_ApplicationPath, string p_FileTypeId)
        {
            if (IntPtr.Size == 8)
            {
                return Alvavex.EvteVia.File_Extension_Association.SetupUtils64.GetShellFileTypesAppPath(p_ApplicationPath, p_FileTypeId);
            }
            else
            {
                return Alvavex.EvteVia.File_Extension_Association.SetupUtils32.GetShellFileTypesAppPath(p_ApplicationPath, p_FileTypeId);
            }
        }

        #endregion



        #region Exported Methods
        
        #region Standard

        /// <summary>
        /// Create registry entries for the association of the extensions
        /// </summary>
        public static void CreateRegistryEntries(string p_Extention)
        {
            // The entry assembly's location is registered as the handler, so this must run from
            // the viewer's own executable and not from a host or test runner.
            string l_ViewerAppPath = System.Reflection.Assembly.GetEntryAssembly().Location;
            string l_text = "ALVAVEX image Document";
            string l_Keyword = "EvteVia.Document";

            // An empty extension registers only .pdf, .emf and .wmf. TIFF and RTF must be
            // requested one by one.
            if (p_Extention == "")
            {
                bool l_PdfUndoEntry = false;
                string l_EpdfPath = "";

                // The tool is unregistered before this viewer writes .pdf and re-registered
                // afterwards. This keeps its association layered on top of the viewer's, and
                // without this order the viewer's write would overwrite it.
                l_PdfUndoEntry = UndoRegistryEntryForCIBEPdf(out l_EpdfPath);

                RegShellFileTypes(".pdf", l_Keyword, l_text, l_ViewerAppPath);
                RegShellFileTypes(".emf", l_Keyword, l_text, l_ViewerAppPath);
                RegShellFileTypes(".wmf", l_Keyword, l_text, l_ViewerAppPath);

                // The tool is restored only if it was actually unregistered. A failed start leaves
                // the path empty or the flag false, so nothing is re-registered.
                if (l_PdfUndoEntry)
                {
                    CreateRegistryEntryForCIBEPdf(l_EpdfPath);
                }

            }
            else
            {
                bool l_PdfUndoEntry = false;
                string l_EpdfPath = "";

                if (p_Extention == ".pdf")
                {
                    l_PdfUndoEntry = UndoRegistryEntryForCIBEPdf(out l_EpdfPath);
                }

                // .tif and .tiff are always registered together, whichever of the two is passed,
                // so the viewer handles both spellings.
                if (p_Extention == ".tif")
                {
                    RegShellFileTypes(".tiff", l_Keyword, l_text, l_ViewerAppPath);
                }
                else if (p_Extention == ".tiff")
                {
                    RegShellFileTypes(".tif", l_Keyword, l_text, l_ViewerAppPath);
                }
                
                // Any other non-empty value is passed to the helper unchecked, so an extension
                // outside the known set is registered as well.
                RegShellFileTypes(p_Extention, l_Keyword, l_text, l_ViewerAppPath);

                if (l_PdfUndoEntry)
                {
                    CreateRegistryEntryForCIBEPdf(l_EpdfPath);
                }
            }
        }

        /// <summary>
        /// Remove EvteVia entries from the registry
        /// </summary>
        public static void UndoRegistryEntries()
        {
            string l_text = "ALVAVEX image Document";
            string l_Keyword = "EvteVia.Document";
            // Every EvteVia extension is removed, including RTF and TIFF, even those that
            // CreateRegistryEntries with an empty extension does not add.
            bool l_PdfUndoEntry = false;
            string l_EpdfPath="";

            //* Removing setUpentries* 

            l_PdfUndoEntry = UndoRegistryEntryForCIBEPdf(out l_EpdfPath);

            // These removals run while the companion tool is detached, so only this viewer's class
            // is taken off .pdf. The tool is then put back by the step below.
            UnregShellFileTypes(".pdf", l_Keyword, l_text);
            UnregShellFileTypes(".rtf", l_Keyword, l_text);
            UnregShellFileTypes(".tif", l_Keyword, l_text);
            UnregShellFileTypes(".tiff", l_Keyword, l_text);
            UnregShellFileTypes(".emf", l_Keyword, l_text);
            UnregShellFileTypes(".wmf", l_Keyword, l_text);
            if (l_PdfUndoEntry)
            {
                CreateRegistryEntryForCIBEPdf(l_EpdfPath);
            }
        }

        /// <summary>
        /// Remove a setup registry entry for a specific extension
        /// </summary>
        /// <param name="p_Extension">extension such as .pdf</param>
        public static void RemoveRegistryEntryForExtension(string p_Extension)
        {
            bool l_PdfUndoEntry = false;
            string l_EpdfPath = "";

            // The companion PDF tool is detached first, before the current state is read, so the
            // checks below see only this viewer's own .pdf entry and not the tool's association
            // layered over it.
            l_PdfUndoEntry = UndoRegistryEntryForCIBEPdf(out l_EpdfPath);

            int l_pdf = 0;
            int l_rtf = 0;
            int l_tif = 0;
            int l_tiff = 0;
            int l_emf = 0;
            int l_wmf = 0;

            
            //task if the registry was set previously for each extension
            l_pdf = IsShellFileTypesReg(".pdf", "EvteVia.Document", "EvteVia.exe", false);
            l_rtf = IsShellFileTypesReg(".rtf", "EvteVia.Document", "EvteVia.exe", false);
            l_tif = IsShellFileTypesReg(".tif", "EvteVia.Document", "EvteVia.exe", false);
            l_tiff = IsShellFileTypesReg(".tiff", "EvteVia.Document", "EvteVia.exe", false);
            l_emf = IsShellFileTypesReg(".emf", "EvteVia.Document", "EvteVia.exe", false);
            l_wmf = IsShellFileTypesReg(".wmf", "EvteVia.Document", "EvteVia.exe", false);

            //clear all EvteVia setup
            UndoRegistryEntries();


            //remove register extension that undo
            if (p_Extension == ".pdf") { l_pdf = 0; }
            else if (p_Extension == ".rtf") { l_rtf = 0; }
            else if (p_Extension == ".tif" || p_Extension == ".tiff") { l_tif = 0; l_tiff = 0; }
            else if (p_Extension == ".emf") { l_emf = 0; }
            else if (p_Extension == ".wmf") { l_wmf = 0; }

            
            //reassign all the other extension to EvteVia
            if (l_pdf == 1) { CreateRegistryEntries(".pdf"); }
            if (l_rtf == 1) { CreateRegistryEntries(".rtf"); }
            if (l_tif == 1) { CreateRegistryEntries(".tif"); }
            if (l_tiff == 1) { CreateRegistryEntries(".tiff"); }
            if (l_emf == 1) { CreateRegistryEntries(".emf"); }
            if (l_wmf == 1) { CreateRegistryEntries(".wmf"); }

            // The tool is restored last, after every re-registration, so its association ends up
            // on top of this viewer's .pdf entry again.
            if (l_PdfUndoEntry)
            {
                CreateRegistryEntryForCIBEPdf(l_EpdfPath);
            }
        }

        public static void ChangeNotify()
        {
            // This tells the shell that file associations changed, so Explorer picks up the new
            // handlers. It takes no per-file items, so both item pointers are zero.
            SHChangeNotify(0x08000000, 0x2000, IntPtr.Zero, IntPtr.Zero);
        }
        #endregion




        #region CIBepdf methods

        /// <summary>
        /// Check if pdf document is associated with image and epdf
        /// </summary>
        /// <returns>true when CIBepdf is associated with image</returns>
        public static bool IsPdfAssociatedWithEPdfAndImage()
        {
            // This returns true only when the tool owns .pdf and its undo id names this viewer's
            // class. A -1 result counts as false.
            if (IsShellFileTypesReg(".pdf", "CIBepdf.Document", "CIBepdf.exe", false) == 1)
            {
                // The buffer is passed to native code with a capacity of 100, which bounds how
                // long an id can be returned.
                StringBuilder l_EPdfFileAssociationId = new StringBuilder(100);
                // The undo id is the class the companion tool recorded for .pdf before it took
                // over. A value equal to this viewer's class means the viewer owned .pdf
                // underneath the tool.
                GetShellFileTypesUndoId(l_EPdfFileAssociationId, ".pdf", "CIBepdf.Document", false);
                if (l_EPdfFileAssociationId.ToString() == "EvteVia.Document")
                {
                    return true;
                }
                return false;
            }
            return false;
        }

        /// <summary>
        /// Undo the registry entry for epdf
        /// </summary>
        /// <param name="p_EPdfAppPath">Path of epdf</param>
        public static bool UndoRegistryEntryForCIBEPdf(out string p_EPdfAppPath)
        {
            
            bool l_RetVal = false;
            p_EPdfAppPath = "";
            
            // The tool is only touched when it currently owns .pdf. Otherwise the method returns
            // false with an empty path, and callers skip the restore step.
            if (IsShellFileTypesReg(".pdf", "CIBepdf.Document", "CIBepdf.exe", false) == 1)
            {

                Process l_Process;
                StringBuilder l_ApplicationPath = new StringBuilder(p_EPdfAppPath, 100);
                if (p_EPdfAppPath != null)
                {
                    GetShellFileTypesAppPath(l_ApplicationPath, "CIBepdf.Document");
                    if (l_ApplicationPath != null && l_ApplicationPath.ToString() != "")
                    {
                        p_EPdfAppPath = l_ApplicationPath.ToString();
                        // The tool does its own unregistration when started with "-unreg".
                        // WaitForExit blocks until it finishes, so the next registry write cannot
                        // race its changes.
                        l_Process = Process.Start(p_EPdfAppPath, "-unreg");
                        if (l_Process != null)
                        {
                            l_Process.WaitForExit();
                            l_Process.Dispose();
                            // True is returned only when a process was started. Callers rely on
                            // this and on the path output to decide whether "-reg" must be run
                            // later.
                            l_RetVal = true;
                        }
                    }
                }
            }
            return l_RetVal;

        }

        /// <summary>
        /// Create a preivous Registry for Epdf when using EvteVia 
        /// <param name="p_EPdfAppPath">path of epdf, if null the registry will not be set</param>
        /// </summary>
        public static void CreateRegistryEntryForCIBEPdf(string p_EPdfAppPath)
        {
            // An empty or null path means nothing was detached, so the tool is not started.
            if (p_EPdfAppPath != null && p_EPdfAppPath.ToString() != "")
            {
                // The call blocks until the tool has re-registered itself, so a following
                // ChangeNotify sees the final state.
                Process l_Process = Process.Start(p_EPdfAppPath.ToString(), "-reg");
                if (l_Process != null)
                {
                    l_Process.WaitForExit();
                    l_Process.Dispose();
                }
            }
        }
        #endregion
        #endregion

    }
}
