/*
 * Holds a named, serializable group of annotation elements, together with its authorship,
 * timestamps, archive status and edit/delete permissions, plus a companion render helper that
 * holds the viewer reference. Visibility changes go through AnnotationLayerRender, which does
 * nothing when the state already matches and refreshes the viewer's display panel only when asked
 * to and when a viewer is attached. Adding or removing elements sets each element's back-reference
 * to the layer, raises annotation events on the viewer, and enables or disables the blackening and
 * annotation-export actions of the element's document. Serialization writes and reads the same
 * keyed values, and both constructors create a fresh renderer that has no viewer.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Alvavex.EvteVia.Archive;

namespace Alvavex.EvteVia.Annotation
{
    /// <summary>
    /// Links a layer to its viewer and applies visibility changes, writing the flag through the
    /// internal SetVisible setter so the layer's own Show and Hide are not re-entered.
    /// </summary>
    internal class AnnotationLayerRender
    {
        /// <summary>
        /// Null until assigned; with no viewer, visibility changes still take effect but nothing is
        /// redrawn.
        /// </summary>
        private Viewer m_Viewer;
        private AnnotationLayer annoLayer;

        internal AnnotationLayerRender(AnnotationLayer annoLayer)
        {
            this.annoLayer = annoLayer;
        }

        /// <summary>
        /// Returns early when the layer is already visible, so repeated calls redraw at most once.
        /// </summary>
        internal void Show (bool invalidate)
        {
            if (annoLayer.Visible)
            {
                return;
            }
            annoLayer.SetVisible = true;
            if (invalidate && (m_Viewer != null))
            {
                m_Viewer.RefreshDisplayPanel ();
            }
        }

        /// <summary>
        /// Mirrors Show: when the layer is already hidden there is no change and no refresh.
        /// </summary>
        internal void Hide (bool invalidate)
        {
            if (!annoLayer.Visible)
            {
                return;
            }
            annoLayer.SetVisible = false;
            if (invalidate && (m_Viewer != null))
            {
                m_Viewer.RefreshDisplayPanel ();
            }
        }

        internal Viewer Viewer
        {
            get { return m_Viewer; }
            set { m_Viewer = value; }
        }
    }

    [Serializable]
    public class AnnotationLayer : IAnnotationLayer, ISerializable
    {
        private int index;
        private ArchiveStatus archivStatus;
        private object tag;
        /// <summary>
        /// Created by Init in both constructors, so the methods below use it without a null check;
        /// apart from Init, only the internal Renderer setter assigns it.
        /// </summary>
        private AnnotationLayerRender renderer;

        private bool editEnabled = true;
        private bool deleteEnabled = true;
        private List<AnnotationElement> annotations = new List<AnnotationElement> ();
        private DateTime modificationTime = DateTime.Now;
        private DateTime creationTime = DateTime.Now;
        private String modifier = "";
        private String creator = "";
        private String authorisation = "";
        private bool visible = true;
        private String name = "";
        private String id = "";

        public  AnnotationLayer ()
        {
            Init ();
        }

        /// <summary>
        /// Deserialization constructor whose keys must match GetObjectData exactly; the renderer
        /// comes from Init, so a restored layer has no viewer until one is assigned, and visible is
        /// restored directly without any refresh.
        /// </summary>
        public AnnotationLayer (SerializationInfo info, StreamingContext ctxt)
        {
            Init ();
            editEnabled = (bool)info.GetValue ("EditEnabled", typeof (bool));
            deleteEnabled = (bool)info.GetValue ("DeleteEnabled", typeof (bool));
            annotations = (List<AnnotationElement>)info.GetValue ("Annots", typeof (List<AnnotationElement>));
            modificationTime = (DateTime)info.GetValue ("MTime", typeof (DateTime));
            creationTime = (DateTime)info.GetValue ("CTime", typeof (DateTime));
            index = (int)info.GetValue ("Index", typeof (int));
            modifier = (String)info.GetValue ("Modifier", typeof (String));
            creator = (String)info.GetValue ("Creator", typeof (String));
            authorisation = (String)info.GetValue ("Auth", typeof (String));
            archivStatus = (ArchiveStatus)info.GetValue ("Status", typeof (ArchiveStatus));
            visible = (bool)info.GetValue ("Visible", typeof (bool));
            name = (String)info.GetValue ("Name", typeof (String));
            id = (String)info.GetValue ("ID", typeof (String));

        }

        private void Init ()
        {
            renderer = new AnnotationLayerRender(this);
        }

        /// <summary>
        /// Exposes the live list itself; replacing it through the setter does not touch the Layer
        /// references of any element.
        /// </summary>
        internal List<AnnotationElement> Annotations
        {
            get { return annotations; }
            set { annotations = value; }
        }

        public int AnnotationCount
        {
            get { return annotations.Count; }
        }

        public String Authorisation
        {
            get { return authorisation; }
            set { authorisation = value; }
        }

        public String Creator
        {
            get { return creator; }
            set { creator = value; }
        }

        public DateTime CreationTime
        {
            get { return creationTime; }
            set { creationTime = value; }
        }

        public String ID
        {
            get { return id; }
            set { id = value; }
        }

        public int Index
        {
            get { return index; }
            set { index = value; }
        }

        public String Modifier
        {
            get { return modifier; }
            set { modifier = value; }
        }

        public DateTime ModificationTime
        {
            get { return modificationTime; }
            set { modificationTime = value; }
        }

        public ArchiveStatus Status
        {
            get { return archivStatus; }
            set { archivStatus = value; }
        }

        public object Tag
        {
            get { return tag; }
            set { tag = value; }
        }

        /// <summary>
        /// Setting routes through Show or Hide with invalidate true, so a real change redraws when
        /// a viewer is attached; setting false on a visible layer hides it and refreshes once, and
        /// setting false again returns early without a refresh.
        /// </summary>
        public bool Visible
        {
            get { return visible; }
            set
            {
                if (value == true)
                {
                    Show (true);
                }
                else
                {
                    Hide (true);
                }
            }
        }

        /// <summary>
        /// Write-only path used by the renderer to change the field without recursing back through
        /// Visible.
        /// </summary>
        internal bool SetVisible
        {
            set { visible = value; }
        }

        /// <summary>
        /// When there is no renderer the field is set directly and nothing is redrawn.
        /// </summary>
        public void Show (bool invalidate)
        {
            if (renderer != null)
            {
                renderer.Show (invalidate);
            }
            else
            {
                visible = true;
            }
        }

        public void Hide (bool invalidate)
        {
            if (renderer != null)
            {
                renderer.Hide (invalidate);
            }
            else
            {
                visible = false;
            }
        }

        public String Name
        {
            get { return name; }
            set { name = value; }
        }

        public bool EditEnabled
        {
            get { return editEnabled; }
            set { editEnabled = value; }
        }

        public bool DeleteEnabled
        {
            get { return deleteEnabled; }
            set { deleteEnabled = value; }
        }

        /// <summary>
        /// True only for a layer whose ID is empty and whose name is exactly "StandAloneLayer"; a
        /// layer with any ID is never stand-alone.
        /// </summary>
        internal bool IsStandAloneLayer
        {
            get { return id.Length == 0 && Name == "StandAloneLayer"; }
        }

        internal AnnotationLayerRender Renderer
        {
            get { return renderer; }
            set { renderer = value; }
        }

        /// <summary>
        /// Indices at or above Count give null instead of an exception; negative indices go
        /// straight to the list indexer.
        /// </summary>
        public AnnotationElement GetAnnotation (int index)
        {
            if (index >= annotations.Count)
            {
                return null;
            }
            return annotations[index];
        }

        public bool AddAnnotation (AnnotationElement elem)
        {
            return AddAnnotation (elem, true);
        }

        /// <summary>
        /// Always returns true; the element is re-parented before being added, so event handlers
        /// already see it in this layer, and Created is raised only when requested and a viewer is
        /// attached.
        /// </summary>
        internal bool AddAnnotation (AnnotationElement elem, bool sendAnnoAddEvent)
        {
            elem.Layer = this;
            annotations.Add (elem);
            if (sendAnnoAddEvent && renderer.Viewer != null)
            {
                renderer.Viewer.SendAnnoElementEvent (AnnoEvent.Created, elem);
            }

            // Actions are updated only when the element is drawn on a canvas that has a document;
            // export is enabled for any element type, blackening only for blackening elements in
            // PDF or TIF documents.
            if (elem.Renderer != null && elem.Renderer.PageCanvas != null)
            {
                if (elem.Renderer.PageCanvas.Document != null)
                {
                    if (elem.Type == AnnotationType.Blackening)
                    {
                        if (elem.Renderer.PageCanvas.Document.MimeType == MimeType.PDF ||
                            elem.Renderer.PageCanvas.Document.MimeType == MimeType.TIF)
                        {
                            elem.Renderer.PageCanvas.Document.Viewer.SendUIEvent (new ViewerEventArgs (UIEvent.EnableAction, UIAction.Blackening));
                        }
                    }
                    elem.Renderer.PageCanvas.Document.Viewer.SendUIEvent (new ViewerEventArgs (UIEvent.EnableAction, UIAction.AnnotationExport));
                }
            }
            return true;
        }

        /// <summary>
        /// Each element goes through the public overload, so Created is raised per element; the
        /// result is always true.
        /// </summary>
        public bool AddAnnotationList (List<AnnotationElement> list)
        {
            for (int i = 0; i < list.Count; i++)
            {
                this.AddAnnotation (list[i]);
            }
            return true;
        }

        /// <summary>
        /// Returns false without any change if the element is not in this layer or if a viewer
        /// handler vetoes BeforeDeleting.
        /// </summary>
        public bool RemoveAnnotation (AnnotationElement elem)
        {
            if (!annotations.Contains (elem))
            {
                return false;
            }

            if (renderer.Viewer != null)
            {
                if (renderer.Viewer.SendAnnoElementEvent (AnnoEvent.BeforeDeleting, elem) == false)
                {
                    return false;
                }
            }

            // Deleted is raised after the element has been taken out of the list, and the method
            // returns the list's own Remove result.
            bool retVal = Annotations.Remove (elem);
            if (renderer.Viewer != null)
            {
                renderer.Viewer.SendAnnoElementEvent (AnnoEvent.Deleted, elem);
            }


            if (elem.Renderer != null && elem.Renderer.PageCanvas != null)
            {
                if (elem.Renderer.PageCanvas.Document != null)
                {
                    // After removal, blackening stays enabled only for a PDF document that still
                    // reports redactions; otherwise it is disabled, and export follows whether the
                    // document still has any annotations.
                    if (elem.Type == AnnotationType.Blackening)
                    {
                        if (elem.Renderer.PageCanvas.Document.HasRedact && elem.Renderer.PageCanvas.Document.MimeType == MimeType.PDF)
                        {
                            elem.Renderer.PageCanvas.Document.Viewer.SendUIEvent (new ViewerEventArgs (UIEvent.EnableAction, UIAction.Blackening));
                        }
                        else
                        {
                            elem.Renderer.PageCanvas.Document.Viewer.SendUIEvent (new ViewerEventArgs (UIEvent.DisableAction, UIAction.Blackening));
                        }
                    }
                    elem.Renderer.PageCanvas.Document.Viewer.SendUIEvent (new ViewerEventArgs (elem.Renderer.PageCanvas.Document.HasAnnotations ? UIEvent.EnableAction : UIEvent.DisableAction, UIAction.AnnotationExport));
                }
            }
            return retVal;
        }

        /// <summary>
        /// Empties the list without raising events, without changing the elements' Layer references
        /// and without a refresh.
        /// </summary>
        public void ClearAnnotations ()
        {
            annotations.Clear ();
        }

        public void Invalidate ()
        {
            if (renderer.Viewer != null)
            {
                renderer.Viewer.RefreshDisplayPanel ();
            }
        }

        /// <summary>
        /// Builds a detached copy with fresh timestamps and the same authorship, permissions,
        /// status, ID and Index; each element is copied through its own Copy, re-parented to the
        /// new layer, and the copy shares this layer's viewer.
        /// </summary>
        public AnnotationLayer Copy ()
        {
            AnnotationLayer Layer = new AnnotationLayer ();

            Layer.CreationTime = System.DateTime.Now;
            Layer.ModificationTime = System.DateTime.Now;
            Layer.Creator = Creator;
            Layer.Modifier = Modifier;
            Layer.Authorisation = Authorisation;
            Layer.EditEnabled = EditEnabled;
            Layer.DeleteEnabled = DeleteEnabled;

            for (int i = 0; i < Annotations.Count; i++)
            {
                AnnotationElement anno = Annotations[i].Copy ();
                anno.Layer = Layer;
                Layer.Annotations.Add (anno);
            }

            Layer.renderer.Viewer = renderer.Viewer;
            Layer.Status = this.Status;
            // The new layer starts out visible; false avoids redrawing for a layer that is not yet
            // shown.
            if (!Visible)
            {
                Layer.Hide (false);
            }
            Layer.ID = ID;
            Layer.Index = Index;
            return Layer;
        }

        /// <summary>
        /// These key names are the contract read back by the deserialization constructor.
        /// </summary>
        public void GetObjectData (SerializationInfo info, StreamingContext ctxt)
        {
            info.AddValue ("EditEnabled", editEnabled);
            info.AddValue ("DeleteEnabled", deleteEnabled);
            info.AddValue ("Annots", annotations);
            info.AddValue ("MTime", modificationTime);
            info.AddValue ("CTime", creationTime);
            info.AddValue ("Index", index);
            info.AddValue ("Modifier", modifier);
            info.AddValue ("Creator", creator);
            info.AddValue ("Auth", authorisation);
            info.AddValue ("Status", archivStatus);
            info.AddValue ("Visible", visible);
            info.AddValue ("Name", name);
            info.AddValue ("ID", id);
        }
    }
}
