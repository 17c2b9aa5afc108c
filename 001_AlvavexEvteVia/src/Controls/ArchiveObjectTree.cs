/*
 * Shows an archive object as a tree: one root node for the container and one child per document,
 * each child carrying its document and an icon chosen by file extension. Assigning ArchiveObject
 * rebuilds all nodes from scratch, while the image list is created on the first non-null
 * assignment and then kept, so icons loaded per extension are reused across later assignments.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Drawing;
using Alvavex.EvteVia.Archive;

namespace Alvavex.EvteVia.Controls
{
	/// <summary>
	/// Summary description for ArchiveObjectTree.
	/// </summary>
    public class ArchiveObjectTree : System.Windows.Forms.TreeView
    {
        /// <summary>
        /// Ablage-Objekt
        /// </summary>
        public EvteVia.Archive.IArchiveObject ArchiveObject
        {
            // Only a setter exists, so the assigned object itself is not stored; the documents
            // stay reachable only through the node tags.
            set
            {
                // Paired with EndUpdate at the end of the setter so the control does not repaint
                // while nodes are cleared and re-added.
                BeginUpdate();

                // Baum aufräumen
                Nodes.Clear();

                // A null value leaves the tree empty but keeps the existing image list.
                if (value != null)
                {
                    // ImageList erzeugen
                    if (ImageList == null)
                    {
                        ImageList il = new ImageList();
                        il.ImageSize = new Size(16, 16);
                        il.ColorDepth = ColorDepth.Depth32Bit;
                        ImageList = il;

                        // 0. Icon ist immer für den Ablagebehälter
                        Icon dummyIcon = IconReader.GetFileIcon("dummy", IconReader.IconSize.Small, false);
                        ImageList.Images.Add(dummyIcon);
                    }

                    // Ablage-Behälter
                    TreeNode archiveNode = Nodes.Add(value.Name);
                    // Uses the container icon added at index 0 when the image list was created.
                    archiveNode.ImageIndex = 0;

                    // Dokumente
                    if (value.Documents != null)
                    {
                        foreach (IArchiveDocument doc in value.Documents)
                        {
                            // Datei-Extension ermitteln 
                            string extension;
                            // An empty file name falls back to the MIME type; FileInfo.Extension
                            // keeps the dot, so "report.pdf" gives ".pdf".
                            if (doc.Filename.Length > 0)
                            {
                                // Aus Dateinamen
                                extension = new FileInfo(doc.Filename).Extension;
                            }
                            else
                            {
                                // Aus Mime-Type
                                extension = Global.GetExtensionForMimeType(doc.MimeType);
                            }

                            TreeNode docNode = archiveNode.Nodes.Add(doc.Name);
                            // The tag maps a node back to its document.
                            docNode.Tag = doc;

                            // Icon des Dokuments ermitteln
                            if (extension.Length > 0)
                            {
                                // Icons are cached by extension, so two ".pdf" documents load the
                                // icon only once.
                                if (!ImageList.Images.ContainsKey(extension))
                                {
                                    Icon docIcon = IconReader.GetFileIcon(extension, IconReader.IconSize.Small, false);
                                    ImageList.Images.Add(extension, docIcon);
                                }
                                // Setting the normal, selected and state keys to the same
                                // extension keeps the icon unchanged when the node is selected.
                                docNode.ImageKey = extension;
                                docNode.SelectedImageKey = extension;
                                docNode.StateImageKey = extension;
                            }
                        }
                    }
                }

                EndUpdate();
            }
        }
    }
}
