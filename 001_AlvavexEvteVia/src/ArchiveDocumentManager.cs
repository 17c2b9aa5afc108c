/*
 * Opens archive documents in the viewer and keeps track of the one currently open.
 * LoadArchiveDocument loads the document and closes the viewer's current document. It then opens
 * either the archive's own file or a temporary copy of its bytes, and applies the document's
 * annotation layers. OnDocumentSaved copies the temporary file's bytes back into the document
 * before saving it, and OnDocumentClosed deletes that temporary file.
 */
using System;
using System.IO;

namespace Alvavex.EvteVia
{
    internal class ArchiveDocumentManager
    {
        private Alvavex.EvteVia.Archive.IArchiveDocument activeDocument = null;
        /// <summary>
        /// Path of the temporary copy written for byte-based documents. It is empty when the
        /// document was opened from its own filename, so the close handler never deletes that file.
        /// </summary>
        private string tempFileName = null;
        private Viewer m_viewer = null;

        public ArchiveDocumentManager(Viewer p_viewer)
        {
            m_viewer = p_viewer;
        }

        public Alvavex.EvteVia.Archive.IArchiveDocument ActiveDocument { get { return this.activeDocument; } }

        public bool LoadArchiveDocument(Alvavex.EvteVia.Archive.IArchiveDocument doc)
        {
            if (doc == null)
            {
                return false;
            }

            // The viewer's current document is closed only after Load succeeds; a failed load
            // leaves it open and returns false.
            if (doc.Load() == true)
            {
                m_viewer.CurrentDocument.Close();
                // Stays empty on the filename branch, which later marks that no temporary file
                // exists.
                var fn = "";
                if (!String.IsNullOrEmpty(doc.Filename))
                {
                    m_viewer.Open(doc.Filename);
                }
                else if (doc.Data != null && doc.Data.Length > 0)
                {
                    try
                    {
                        // In temporäre Datei speichern und öffnen
                        fn = Path.GetTempFileName();
                        // GetTempFileName creates an empty file with a unique name. That file is
                        // deleted and only its name is kept, with the extension swapped for one
                        // matching the MIME type, and the bytes are written to the new path.
                        File.Delete(fn);

                        var ext = Global.GetExtensionForMimeType(doc.MimeType);
                        fn = Path.ChangeExtension(fn, ext);
                        File.WriteAllBytes(fn, doc.Data);
                        m_viewer.Open(fn);
                    }
                    catch (Exception ex)
                    {
                        Alvavex.EvteVia.Logger.GetGUILogger().Error("ArchiveDocumentManager.LoadArchiveDocument: " + doc.Name, ex);
                        return false;
                    }
                }
                else
                {
                    Alvavex.EvteVia.Logger.GetGUILogger().Error("ArchiveDocumentManager.LoadArchiveDocument: " + Properties.Resources.ErrorLoadArchiveDocument + doc.Name);
                    return false;
                }

                // Both open branches reach this point. The layers are attached to the newly opened
                // document before the document and temp path are recorded.
                m_viewer.CurrentDocument.Layers = doc.AnnotationLayers;
                m_viewer.Refresh();

                activeDocument = doc;
                tempFileName = fn;
            }
            else
            {
                Alvavex.EvteVia.Logger.GetGUILogger().Error("ArchiveDocumentManager.LoadArchiveDocument: " + Properties.Resources.ErrorLoadArchiveDocument + doc.Name);
                return false;
            }

            return true;
        }

        public void OnDocumentClosed()
        {
            try
            {
                if (!String.IsNullOrEmpty(tempFileName) && File.Exists(tempFileName))
                {
                    File.Delete(tempFileName);
                }
            }
            catch (Exception ex)
            {
                Alvavex.EvteVia.Logger.GetGUILogger().Error("ArchiveDocumentManager.OnDocumentClosed: " + tempFileName, ex);
            }
            // Cleared even when deletion failed, so a later close does not retry the same path.
            tempFileName = "";
        }

        public bool OnDocumentSaved()
        {
            // Without a loaded document nothing is saved and false is returned. When a temporary
            // copy exists, its current bytes replace Data before Save is called; a read failure
            // returns false and Save is never called.
            if (activeDocument != null)
            {
                if (!String.IsNullOrEmpty(tempFileName) && File.Exists(tempFileName))
                {
                    try
                    {
                        activeDocument.Data = File.ReadAllBytes(tempFileName);
                    }
                    catch (Exception ex)
                    {
                        Alvavex.EvteVia.Logger.GetGUILogger().Error("ArchiveDocumentManager.OnDocumentSaved: " + activeDocument.Name, ex);
                        return false;
                    }
                }
                return activeDocument.Save();
            }
            return false;
        }
    }
}
