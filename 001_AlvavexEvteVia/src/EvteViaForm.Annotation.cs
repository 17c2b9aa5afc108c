/*
 * Holds the annotation and form-field side of the Viewer control. Most members are thin
 * pass-throughs: drawing defaults go to annoEngine, while selection, layers, XML, XFDF and form
 * data go to the current document. SendAnnoElementEvent is the central dispatcher. It builds one
 * AnnotationEventArgs, finds the element's layer, and passes the args to the member matching the
 * event kind. If no receiver cancels a completing event (created, deleted, moved or edited), it
 * marks the document's annotations as changed. Rendering helpers also live here: a cached Graphics
 * obtained on the UI thread, and the zoom factor table.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using Alvavex.EvteVia.Annotation;

namespace Alvavex.EvteVia {
    public partial class Viewer : System.Windows.Forms.UserControl, IViewer, Annotation.IAnnotation, IFormDataReader, Alvavex.EvteVia.Archive.IArchive {

        /// <returns>true when event is not cancelled and event was called</returns>
        public bool SendAnnoElementEvent(AnnoEvent p_event, AnnotationElement p_element) {
            // One args object is shared by every receiver of this call, so a receiver that sets
            // Cancel affects both the change flag and the return value below.
            AnnotationEventArgs args = new AnnotationEventArgs();
            args.Cancel = false;
            args.AnnotationElement = p_element;
            // With a null element, AnnotationLayer is left unset. The loop does not stop at the
            // first hit, so if the element sits in several layers, the last matching layer wins.
            if (p_element != null) {
                for (int i = 0; i < currentDocument.Layers.Count; i++) {
                    if (currentDocument.Layers[i].Annotations.Contains(p_element)) {
                        args.AnnotationLayer = currentDocument.Layers[i];
                    }
                }
            }
            // Set only for the four completing events (Created, Deleted, Moved, Edited); the
            // "Before..." and mouse hover events never mark the document as changed.
            bool isfinished = false;
            switch (p_event) {
                // The three click kinds copy the current button state and the cursor position from
                // the static Control properties. Control.MousePosition is in screen coordinates,
                // not control coordinates.
                case AnnoEvent.Clicked:
                    args.MouseButtons = Control.MouseButtons;
                    args.MousePos = Control.MousePosition;
                    if (ao != null) {
                        ao(this, args);
                    }
                    // A click also calls ag with a StartAction/Annotation ViewerEventArgs, after
                    // ao has run. This happens even if ao set Cancel.
                    if (ag != null) {
                        ag(this, new ViewerEventArgs(EvteVia.UIEvent.StartAction, UIAction.Annotation));
                    }
                    break;
                case AnnoEvent.DoubleClicked:
                    args.MouseButtons = Control.MouseButtons;
                    args.MousePos = Control.MousePosition;
                    if (ap != null) {
                        ap(this, args);
                    }
                    break;
                case AnnoEvent.RightMouseClicked:
                    args.MouseButtons = Control.MouseButtons;
                    args.MousePos = Control.MousePosition;
                    if (aq != null) {
                        aq(this, args);
                    }
                    break;
                case AnnoEvent.BeforeCreating:
                    if (at != null) {
                        at(this, args);
                    }
                    break;
                case AnnoEvent.Created:
                    if (au != null) {
                        au(this, args);
                    }
                    isfinished = true;
                    break;
                case AnnoEvent.BeforeDeleting:
                    if (av != null) {
                        av(this, args);
                    }
                    break;
                case AnnoEvent.Deleted:
                    if (aw != null) {
                        aw(this, args);
                    }
                    isfinished = true;
                    break;
                case AnnoEvent.BeforeMoving:
                    if (ax != null) {
                        ax(this, args);
                    }
                    break;
                case AnnoEvent.Moved:
                    if (ay != null) {
                        ay(this, args);
                    }
                    isfinished = true;
                    break;
                case AnnoEvent.BeforeEditing:
                    if (az != null) {
                        az(this, args);
                    }
                    break;
                case AnnoEvent.Edited:
                    if (ba != null) {
                        ba(this, args);
                    }
                    isfinished = true;
                    break;
                case AnnoEvent.MouseEnter:
                    if (bb != null) {
                        bb(this, args);
                    }
                    break;
                case AnnoEvent.MouseLeave:
                    if (bc != null) {
                        bc(this, args);
                    }
                    break;
                default:
                    // Any AnnoEvent value without a case, for example a value cast from an int,
                    // throws here before any change flag is set.
                    throw new Exception("SendAnnoEvent: invalid AnnoEvent");
            }
            if (!args.Cancel) {
                // The check uses the viewer's current tool type (AnnotationTypeId), not the
                // element's own type. While the tool is AdhocSign, completed edits leave the
                // Changed flags untouched.
                if (isfinished && AnnotationTypeId != AnnotationType.AdhocSign) {
                    // The OR-assignment adds the Annotations bit and keeps any other ChangedType
                    // bits already set on the document.
                    currentDocument.Changed |= ChangedType.Annotations;
                }
            }
            // Returns true exactly when no receiver set Cancel; the value of isfinished plays no
            // part in the result.
            if (args.Cancel == false)
                return true;
            else
                return false;

        }

        public void LoadAnnoFromFile() {
            // The annotation file name is derived by the document from its own file name, so this
            // overload needs a document with a file name loaded.
            LoadAnnoFromFile(currentDocument.AnnoFileName(CurrentDocument.Filename));
        }

        public void LoadAnnoFromFile(string annoFilename) {
            // Forwards the name unchanged with -1 as the second argument.
            currentDocument.LoadAnnoFromFile(annoFilename, -1);
        }

        public void SaveAnnoToFile(string annofilename) {
            CurrentDocument.SaveAnnoToFile(annofilename);
        }

        public string XfdfExport() {
            // Exports every layer of the current document. AnnotationType.None and
            // AnnotationRedactType.None are passed together with -1, so no type or redaction
            // filter is chosen here.
            XFDF xfdf = new XFDF();
            string XML = xfdf.Save(currentDocument.Layers, currentDocument.Filename,
                    AnnotationType.None, -1, AnnotationRedactType.None);


            return XML;
        }

        public bool XfdfImport(Stream xml) {
            // Annotations are read onto the document's page canvases, with coordinates interpreted
            // from a bottom-left origin. The first argument is null.
            bool success = XFDF.LoadAnnotations(null, xml, currentDocument.PageCanvasList, currentDocument, true, XfdfOrientation.BottomLeft);

            // The display is repainted only when the import succeeded; on failure the control is
            // left as it was.
            if (success) {
                Refresh();
            }

            return success;
        }

        internal void SendAnnoSelectedEvent(AnnotationEventArgs args) {
            // Both selection members are called in turn, bh first and then bj, with the same args
            // object, so a change made by the first is seen by the second.
            if (this.bh != null) this.bh(this, args);
            if (this.bj != null) this.bj(this, args);
        }

        internal void SendAnnoUnSelectedEvent(AnnotationEventArgs args) {
            // Mirrors SendAnnoSelectedEvent for deselection: bi first, then bk, sharing one args
            // object.
            if (this.bi != null) this.bi(this, args);
            if (this.bk != null) this.bk(this, args);

        }

        //adds an annotation to the list of selected annotations.
        //if (removeOldSelectedFirst == false), then the annotation will be added to
        //the previously selected annotations, thus multi selection.
        public bool AddSelectedAnnotation(AnnotationElement anno, bool removeOldSelectedFirst) {
            // Selection state lives on the document, not on the viewer, so switching
            // CurrentDocument switches the selection with it.
            return CurrentDocument.AddSelectedAnnotation(anno, removeOldSelectedFirst);
        }

        public void RemoveSelectedAnnotation(AnnotationElement anno) {
            CurrentDocument.RemoveSelectedAnnotation(anno);
        }

        //returns true, if the specified annotation is in the list of currently
        //selected annotations
        public bool IsAnnotationSelected(AnnotationElement anno) {
            return CurrentDocument.IsAnnotationSelected(anno);
        }

        //returns true, if some annotations are selected
        [Obsolete("Please use CurrentDocument.HasSelectedAnnotations()")]
        public bool IsAnnotationSelected() {
            // Despite the name, this overload only reports whether any selection exists.
            return CurrentDocument.HasSelectedAnnotations();
        }

        //removes all annotations from the list of currently selected annotations and
        //returns true, if one or more annotations were removed
        public bool RemoveAllSelectedAnnotation(bool p_RefreshDisplay) {
            return CurrentDocument.RemoveAllSelectedAnnotation(p_RefreshDisplay);
        }

        public List<AnnotationElement> SelectedAnnotations {
            get {
                // Builds a new List from the internal collection, so callers can add or remove
                // items without altering the document's selection. The elements themselves are the
                // same objects, so changing their properties does affect the document.
                List<AnnotationElement> list = new List<AnnotationElement>(currentDocument.SelectedAnnotationsIntern);

                return list;
            }
        }

        /// <summary>
        /// All the drawing-default properties from here on only read and write annoEngine. Changing
        /// them affects annotations drawn later, not existing ones, until
        /// ApplyAnnotationDefaultsToSelectedAnnotations is called.
        /// </summary>
        public Alvavex.EvteVia.Archive.StampData CurrentStamp {
            get { return annoEngine.CurrentStamp; }
            set { annoEngine.CurrentStamp = value; }
        }
        public string StampID {
            get { return annoEngine.StampID; ; }
            set { annoEngine.StampID = value; }
        }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int LineThickness {
            get { return annoEngine.LineThickness; ; }
            set { annoEngine.LineThickness = value; }
        }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int LineThicknessLink {
            get { return annoEngine.LineThicknessLink; }
            set { annoEngine.LineThicknessLink = value; }
        }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public AnnotationLinkType LinkType {
            get { return annoEngine.LinkType; }
            set { annoEngine.LinkType = value; }
        }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int LineThicknessEllipse {
            get { return annoEngine.LineThicknessEllipse; }
            set { annoEngine.LineThicknessEllipse = value; }
        }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int LineThicknessRectangle {
            get { return annoEngine.LineThicknessRectangle; }
            set { annoEngine.LineThicknessRectangle = value; }
        }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int LineThicknessFreehand {
            get { return annoEngine.LineThicknessFreehand; }
            set { annoEngine.LineThicknessFreehand = value; }
        }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Color LineColor {
            get { return annoEngine.LineColor; }
            set { annoEngine.LineColor = value; }
        }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Color FillColorRectangle {
            get { return annoEngine.FillColorRectangle; }
            set { annoEngine.FillColorRectangle = value; }
        }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Color FillColorBlackening {
            get { return annoEngine.FillColorBlackening; }
            set { annoEngine.FillColorBlackening = value; }
        }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Color FillColorNote {
            get { return annoEngine.FillColorNote; }
            set { annoEngine.FillColorNote = value; }
        }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Color FillColorEllipse {
            get { return annoEngine.FillColorEllipse; }
            set { annoEngine.FillColorEllipse = value; }
        }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Color LineColorRectangle {
            get { return annoEngine.LineColorRectangle; }
            set { annoEngine.LineColorRectangle = value; }
        }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Color LineColorFreehand {
            get { return annoEngine.LineColorFreehand; }
            set { annoEngine.LineColorFreehand = value; }
        }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Color LineColorEllipse {
            get { return annoEngine.LineColorEllipse; }
            set { annoEngine.LineColorEllipse = value; }
        }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Color FontColorNote {
            get { return annoEngine.FontColorNote; }
            set { annoEngine.FontColorNote = value; }
        }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Color FillColorLine {
            get { return annoEngine.FillColorLine; }
            set { annoEngine.FillColorLine = value; }
        }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public AnnotationSaveType AnnotationSaveType {
            get {
                // While ArchiveDocManager is set, the getter reports SaveIntoArchive whatever was
                // stored. The setter still records the value, which takes effect again once
                // ArchiveDocManager is null.
                if (ArchiveDocManager != null) {
                    return Alvavex.EvteVia.AnnotationSaveType.SaveIntoArchive;
                }
                return _saveAnnotationsType;
            }
            set {
                _saveAnnotationsType = value;
            }
        }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Color FillColorMarker {
            get { return annoEngine.FillColorMarker; }
            set { annoEngine.FillColorMarker = value; }
        }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public LineEndingType LineBeginningType {
            get { return annoEngine.LineBeginningType; }
            set { annoEngine.LineBeginningType = value; }
        }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public LineEndingType LineEndingType {
            get { return annoEngine.LineEndingType; }
            set { annoEngine.LineEndingType = value; }
        }
        [Obsolete("MarkerColor has been deprecated. Please use FillColorMarker in the Viewer class")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Color MarkerColor {
            // Routes through FillColorMarker, so both names read and write the same annoEngine
            // value.
            get { return FillColorMarker; }
            set { FillColorMarker = value; }
        }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string NoteFontName {
            get { return annoEngine.NoteFontName; }
            set { annoEngine.NoteFontName = value; }
        }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string LinkTarget {
            get { return annoEngine.LinkTarget; }
            set { annoEngine.LinkTarget = value; }
        }

        /// <summary>
        /// Copies the viewer's current defaults onto each selected annotation, choosing the fields
        /// by annotation type. Types not tested here keep their values. The method always returns
        /// true, even when nothing is selected.
        /// </summary>
        public bool ApplyAnnotationDefaultsToSelectedAnnotations() {
            foreach (AnnotationElement anno in currentDocument.SelectedAnnotationsIntern) {
                if (anno.Type == AnnotationType.Note) {
                    anno.ForeColor = FontColorNote;
                    anno.BackColor = FillColorNote;
                    // For notes the renderer is asked to reset its defaults after both colours are
                    // assigned, so it sees the new ForeColor and BackColor.
                    anno.Renderer.SetDefaults();
                }
                if (anno.Type == AnnotationType.Line) {
                    anno.LineBeginningType = LineBeginningType;
                    anno.LineEndingType = LineEndingType;
                    anno.BackColor = FillColorLine;
                    anno.LineColor = LineColor;
                    anno.LineThickness = LineThickness;
                }
                if (anno.Type == AnnotationType.Hyperlink) {
                    anno.LineThickness = LineThicknessLink;
                    anno.LinkType = LinkType;
                    // LinkType is assigned first and then tested. LinkTarget is copied into
                    // Content only when the new link type is URI; other link types keep their
                    // existing Content.
                    if (anno.LinkType == AnnotationLinkType.URI) {
                        anno.Content = LinkTarget;
                    }
                }
                if (anno.Type == AnnotationType.Marker) {
                    anno.BackColor = FillColorMarker;
                }
                if (anno.Type == AnnotationType.Ellipse) {
                    anno.LineColor = LineColorEllipse;
                    anno.BackColor = FillColorEllipse;
                    anno.LineThickness = LineThicknessEllipse;
                }
                if (anno.Type == AnnotationType.Freehand) {
                    anno.LineColor = LineColorFreehand;
                    anno.LineThickness = LineThicknessFreehand;
                }
                if (anno.Type == AnnotationType.Rectangle) {
                    anno.LineColor = LineColorRectangle;
                    anno.BackColor = FillColorRectangle;
                    anno.LineThickness = LineThicknessRectangle;
                }
                if (anno.Type == AnnotationType.Blackening) {
                    anno.BackColor = FillColorBlackening;
                }
            }
            // A single repaint follows the loop, however many annotations were changed.
            Refresh();
            return true;
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public float NoteFontSize {
            get { return annoEngine.NoteFontSize; }
            set { annoEngine.NoteFontSize = value; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public FontStyle NoteFontStyle {
            get { return annoEngine.NoteFontStyle; }
            set { annoEngine.NoteFontStyle = value; }
        }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int NoteTransparent {
            get { return m_NoteTransparent; }
            set {
                // The clamp applies only while the current tool is Note. For example, with the
                // Note tool and value 0, the stored value becomes SMALLCHANGE_TO_LARGECHANGE, and
                // 150 becomes 100. With any other tool, both are stored unchanged.
                if (AnnotationTypeId == AnnotationType.Note && value < SMALLCHANGE_TO_LARGECHANGE) {
                    //one step must be larger because of LargeChange
                    m_NoteTransparent = SMALLCHANGE_TO_LARGECHANGE;
                }
                else if (AnnotationTypeId == AnnotationType.Note && value > 100) {
                    m_NoteTransparent = 100;
                }
                else {
                    m_NoteTransparent = value;
                }
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string DocIdent {
            get { return annoEngine.DocIdent; }
            set { annoEngine.DocIdent = value; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public AnnotationType AnnotationTypeId {
            get { return annoEngine.AnnoTypeId; }
            set {
                // Freetext is folded into Note before the comparison, so setting Freetext while
                // the tool is already Note is a no-op.
                if (value == AnnotationType.Freetext) value = AnnotationType.Note; 
                // An unchanged value returns early, so q is not called on repeated assignments of
                // the same type.
                if (annoEngine.AnnoTypeId == value) 
                    return;
                annoEngine.AnnoTypeId = value;
                // The new type is stored even while annotations are disabled; only the q call is
                // skipped in that state.
                if (!m_AnnotationEnabled) 
                    return;
                // The ViewerEventArgs carries the viewer's mode (viewerMode), not the new
                // annotation type.
                if ( q != null) q(this, new ViewerEventArgs(viewerMode));
                
            }
        }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public object Tag {
            get {
                // Reads yield null while annotations are disabled, but the stored object is kept
                // and returned again once AnnotationEnabled is true.
                if (!m_AnnotationEnabled) {
                    return null;
                }
                return m_AnnotationTag;
            }
            set {
                m_AnnotationTag = value;
            }
        }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool AnnotationEnabled {
            get { return m_AnnotationEnabled; }
            set { m_AnnotationEnabled = value; 
                // Storing the flag and then repainting makes annotations appear or disappear at
                // once.
                RefreshDisplayPanel(); }
        }

        //
        //---------------------------------XML Processing------------------------------------------------------------------------
        //

        public bool Add(ref Alvavex.EvteVia.Annotation.AnnotationLayer layer) {
            // The layer is passed by ref, so the document may replace the caller's reference with
            // the layer it actually stores.
            return CurrentDocument.AddLayer(ref layer);
        }

        /// <summary>
        /// Add an annotationList to current layer
        /// </summary>
        public bool AddAnnotation(List<AnnotationElement> annotationList) {
            return CurrentDocument.AddAnnotation(annotationList);
        }

        public bool Remove(string layerId) {
            return CurrentDocument.RemoveLayer(layerId);
        }

        public void DeleteSelectedAnnotation(out List<AnnotationElement> deletedAnnotation) {
            // The deleted elements are returned through the out list, so the caller can keep them
            // after they leave the document.
            CurrentDocument.DeleteSelectedAnnotation(out deletedAnnotation);
        }

        public string GetXml(int saveFromBehindPageNr, int maxPageNr) {
            return  CurrentDocument.GetXml(saveFromBehindPageNr, maxPageNr);
        }

        public string GetXml() {
            // Equivalent to GetXml(0, 0).
            return CurrentDocument.GetXml(0, 0);
        }

        public bool ReadFromXml(string xml, int pageOffset) {
            return CurrentDocument.ReadFromXml(xml, pageOffset);
        }

        internal Graphics GetGraphics() {
            // Once created, the same Graphics is handed out on every later call from any thread,
            // without going through Invoke again.
            if (_graphicsMeasureString != null) {
                return _graphicsMeasureString;
            }
            // CreateGraphics is called on the control's own thread. From another thread the call
            // is marshalled with Invoke, re-enters this method on the UI thread, and the result is
            // cast back.
            if (InvokeRequired) {
                return (Graphics)Invoke(
                    new GraphicsDelegate(GetGraphics));
            }
            else {
                // Cached in _graphicsMeasureString so later calls reuse it instead of creating a
                // new Graphics each time.
                _graphicsMeasureString = CreateGraphics();
                return _graphicsMeasureString;
            }
        }

        public System.Drawing.Color FieldHighlightColor {
            get {
                return _fieldHighlightColor;
            }
            set {
                _fieldHighlightColor = value;
            }
        }

        public bool FormFieldsExist() {
            return CurrentDocument.FormFieldsExist();
        }

        /// <summary>
        /// The field accessors below take an index into the document's form fields and forward it
        /// unchanged; any range checking is left to the document.
        /// </summary>
        public string GetFieldName(int i) {
            return currentDocument.GetFieldName(i);
        }

        public LogicalFormfieldType GetFieldType(int i) {
            return currentDocument.GetFieldType(i);
        }

        public string GetFieldStates(int i) {
            return currentDocument.GetFieldStates(i);
        }

        public string GetFieldValue(int i) {
            return currentDocument.GetFieldValue(i);
        }

        [Obsolete("This function is working as before, but the recommended way is to use IDocument.SaveFormToFile()")]
        public bool SaveFormToFile(string formfilename, int type) {
            // Only type 1 selects CSV; every other value, including 0 and negatives, saves as
            // XFDF.
            if (type == 1) {
                return CurrentDocument.SaveFormToFile(formfilename, FormFieldFileType.CSV);
            }
            else {
                return CurrentDocument.SaveFormToFile(formfilename, FormFieldFileType.XFDF);
            }
        }

        public bool FormFieldHasFocus() {
            // A field counts as focused only when the document has a viewer form and that form
            // reports a current edit field; a missing form yields false rather than an exception.
            if (currentDocument.ViewerForm == null || currentDocument.ViewerForm.CurrentEditField == null) {
                return false;
            }
            else {
                return true;
            }
        }

        public void SetFieldValue(int i, string s) {
            currentDocument.SetFieldValue(i, s);
        }

        /// <summary>
        /// Always returns true. Only the Clicked case acts, by calling ag.
        /// </summary>
        internal bool SendFormElementEvent(FieldEvent p_event, IFormField p_element) {
            switch (p_event) {
                case FieldEvent.Clicked:
                    if (this.ag != null) {
                        // Unlike an annotation click, the sender passed to ag is the form field
                        // itself, not the viewer, and the action is DataEntry.
                        ag(p_element, new ViewerEventArgs(EvteVia.UIEvent.StartAction, UIAction.DataEntry));
                    }

                    break;
                case FieldEvent.Changed:
                    if (p_element.IsSignature) {
                    }
                    break;
            }

            return true;
        }

        /// <summary>
        /// Ascending zoom steps, 21 entries in all, from 6.25 to 3200.
        /// </summary>
        private static float[] m_ZoomFaktors = new float[] { 
            6.25f, 12.5f, 25f, 33.3f, 38.4f, 50f, 66.7f, 75f, 100f, 125f, 132f, 150f, 
            200f, 300f, 400f, 600f, 800f, 1200f, 1600f, 2400f, 3200f };
        /// <summary>
        /// The first 13 entries of m_ZoomFaktors run from 6.25 up to 200.
        /// </summary>
        internal static int m_ZoomVisibleFaktorsNum = 13;
        /// <summary>
        /// Matches the 21 entries in m_ZoomFaktors; changing the table means updating this count
        /// too.
        /// </summary>
        private static int m_ZoomFaktorsNum = 21;
        private delegate string GetPasswordDelegate(string passwordIDString, IDocument document);
        /// <summary>
        /// Signature used by GetGraphics to call itself through Control.Invoke.
        /// </summary>
        private delegate Graphics GraphicsDelegate();
        private delegate void SearchEnabledButtonsDelegate(bool enable);
        private delegate void SetSearchResultDelegate(Document sender, bool success);
        private delegate void SetRunningConverterThreadsDelegate(int a);
        private delegate System.Windows.Forms.DialogResult ShowMessageBoxDelegate(MessageBoxId id, string text,
            MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defaultButton);
    }
}
