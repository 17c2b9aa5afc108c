/*
 * Holds the Document's event wiring, its annotation-layer management and most of its state
 * properties. Event accessors put subscriptions into private delegate fields under a lock, and
 * setters such as CurrentPage, CurrentPageStart, CurrentPageEnd and OpenPage invoke those
 * delegates only when the value actually changes. Annotation layers live in _annotationLayers;
 * adding, removing or replacing them also updates the viewer's layers list, but only while this
 * document is the viewer's current one. Public annotation entry points first check
 * _viewer.AnnotationEnabled, and most also refuse in standalone mode, where ActiveLayer hands out
 * a separate standalone layer. Zoom and scroll members forward to ScrollingState only while the
 * document is open.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.CompilerServices;

using Alvavex.EvteVia.Annotation;
using Alvavex.EvteVia.Archive;
using Alvavex.EvteVia.Plugins;
using System.IO;
using Alvavex.EvteVia.Attachments;
using Alvavex.EvteVia.Converter;

namespace Alvavex.EvteVia
{
    public partial class Document : IDocument
    {
        /// <summary>
        /// Static, so a single table is shared by every Document instance rather than kept per
        /// document.
        /// </summary>
        internal static Hashtable TmpNumberLogger = new Hashtable();
		#region fields

        private delegate void EventArgsDel( object sender, EventArgs e );
        private delegate void Document_OnConvertErrorDelegate(object sender, FileConverterEventArgs e);
        private delegate void LoadAnnoFromFileDelegate(string annoFilename, int pageOffset);
        private delegate PageCanvas PageReadyDelegate(int pageNo, string[] filename, string filetemplate, MimeType mimeType, int width, int height, bool insertion, string sourceFilename, int originPageNumber, int pagecount, int flags, bool hidden, bool firstPage);
        internal delegate void RotationEventHandler(object sender, EventArgs e);
        internal delegate void SelectionEventHandler(object sender, EventArgs e);

#endregion fields

        #region Events

        /// <summary>
        /// Every event accessor below is marked Synchronized, which for an instance member locks on
        /// this Document, so adding and removing handlers is serialized with the other synchronized
        /// accessors of the same object.
        /// </summary>
        public event SearchEventHandler OnSearchEnd
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { cn += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { cn -= value; }
        }

        public event SearchEventHandler OnSearchHit
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { co += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { co -= value; }
        }

        public event SearchEventHandler OnSearchPageFinished
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { cp += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { cp -= value; }
        }

        public event ViewerEventHandler OnPageCompleted
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { cq += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { cq -= value; }
        }

        public event ViewerEventHandler OnPageUpdated
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { cr += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { cr -= value; }
        }

        public event ViewerEventHandler OnFileCompleted
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { cs += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { cs -= value; }
        }

        public event ViewerEventHandler OnPageChanged
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { ct += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { ct -= value; }
        }

        public event ViewerEventHandler OnPageFlipped
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { cu += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { cu -= value; }
        }

        public event ViewerEventHandler OnPageMoved
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { cv += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { cv -= value; }
        }

        public event ViewerEventHandler OnPageSwapped
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { cw += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { cw -= value; }
        }

        public event ViewerEventHandler OnCutChanged
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { cz += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { cz -= value; }
        }

        public event ViewerEventHandler OnHiddenChanged
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { da += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { da -= value; }
        }

        public event ViewerEventHandler OnOpenPageChanged
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { db += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { db -= value; }
        }

        public event ViewerEventHandler OnAttachmentFound
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { dc += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { dc -= value; }
        }

        internal event ThumbnailCreatedEventHandler OnThumbnailCreated
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { dd += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { dd -= value; }
        }

        internal event SelectionEventHandler SelectionChanged
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { df += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { df -= value; }
        }

        internal event RotationEventHandler RotationChanged
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { dg += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { dg -= value; }
        }

        #endregion Events

        #region FormSigning


		#endregion  FormSigning

        #region Annotation

        /// <summary>
        /// Deselects each selected annotation, sends the viewer an unselected event for it, then
        /// empties the selection. Returns whether anything was selected beforehand, and redraws
        /// only when asked to and something changed, so an empty selection never costs a repaint.
        /// </summary>
        public bool RemoveAllSelectedAnnotation(bool p_RefreshDisplay)
        {
            bool boolDirty = (_selectedAnnoList.Count != 0);

            foreach (AnnotationElement anno in _selectedAnnoList)
            {
                anno.Selected = false;
                _viewer.SendAnnoUnSelectedEvent(new AnnotationEventArgs(anno));
            }

            // Cleared after the loop rather than inside it, because removing from a List while
            // enumerating it would throw.
            _selectedAnnoList.Clear();

            if (p_RefreshDisplay)
            {
                if (boolDirty)
                    RefreshDisplayPanel();
            }

            return boolDirty;
        }
        
        /// <summary>
        /// Add an annotation layer
        /// </summary>
        /// <param name="Layer"></param>
        /// <returns></returns>
        internal void AddLayer(AnnotationLayer Layer)
        {
            // The renderer gets the viewer before the layer becomes visible anywhere; the nav
            // bar's layer list shows only the current document, so it is updated just in that
            // case.
            Layer.Renderer.Viewer = _viewer;
             _annotationLayers.Add(Layer);
             if (_viewer.CurrentDocument == this)
             {
                 _viewer.outlookNavBar.LayersList.AddLayer(Layer);
             }
        }

        internal void RemoveLayer(AnnotationLayer layer)
        {
            // Removed from the nav bar first and from the list second; if the layer was active the
            // cache is cleared, so the next read of ActiveLayer picks a new visible layer.
            if (_viewer.CurrentDocument == this)
            {
                _viewer.outlookNavBar.LayersList.RemoveLayer(layer);
            }
            _annotationLayers.Remove(layer);
            if (_activeAnnotationLayer == layer)
                _activeAnnotationLayer = null;
        }

        /// <summary>
        /// Gets the active layer, which will be used for new annotations
        /// </summary>
        public AnnotationLayer ActiveLayer
        {
            // Resolution order: null when annotations are disabled, the standalone layer in
            // standalone mode, otherwise the cached active layer. With nothing cached, the first
            // visible layer in list order is chosen and cached; if no layer is visible the result
            // stays null and the search runs again on the next read.
            get
            {
                if (!_viewer.AnnotationEnabled)
                    return null;

                if (_viewer.IsStandAlone)
                    return _standAloneAnnotationLayer;

                if (_activeAnnotationLayer == null)
                {
                    foreach (AnnotationLayer instance in _annotationLayers)
                    {
                        if (instance.Visible)
                        {
                            _activeAnnotationLayer = instance;
                            break;
                        }
                    }
                }

                return _activeAnnotationLayer;
            }
            set
            {
                // A value that is not in the layer list is ignored silently, so a foreign layer
                // can never become active and the setter cannot clear the active layer.
                if (_annotationLayers.Contains(value))
                    _activeAnnotationLayer = value;
            }
        }

        /// <summary>
        /// Clone a group of annotations which don't belong to me and add them to me
        /// </summary>
        /// <param name="annotationList"></param>
        /// <returns></returns>
        public bool AddAnnotation(
            List<AnnotationElement> annotationList)
        {
            // Annotations disabled, standalone mode or a null list all give false with nothing
            // added.
            if (!_viewer.AnnotationEnabled || _viewer.IsStandAlone || annotationList == null)
                return false;

            // This document's layers are indexed by ID so each incoming annotation can be matched
            // to the local layer with the same ID; Hashtable string keys match case-sensitively
            // here, unlike the case-insensitive ID matching in AddLayer and RemoveLayer.
            Hashtable htLayers = new Hashtable();

            foreach (AnnotationLayer d in _annotationLayers)
            {
                htLayers[d.ID] = d;
            }

            // First pass only validates: if any annotation has no layer, or a layer ID unknown
            // here, false is returned before a single copy is added.
            foreach (AnnotationElement d in annotationList)
            {
                if (d.Layer == null || htLayers.ContainsKey(d.Layer.ID) == false)
                {
                    return false;
                }
            }

            foreach (AnnotationElement d in annotationList)
            {
                AnnotationLayer layer = (AnnotationLayer)htLayers[d.Layer.ID];

                if (layer != null)
                {
                    // Copies are added rather than the passed elements; a Copy that returns null
                    // is skipped and the method still returns true.
                    AnnotationElement clone = d.Copy();
                    if (clone != null)
                        layer.AddAnnotation(clone);
                }
            }

            return true;
        }

        /// <summary>
        /// Recomputes the largest unscaled width and height over all pages, each maximum taken on
        /// its own: pages of 600x800 and 900x500 give 900 wide and 800 high. An empty page list
        /// leaves both at 0.
        /// </summary>
        internal void CheckMaxDimensions()
        {
            _maxPageHeight = 0;
            _maxPageWidth = 0;

            for (int i = 0; i < PageCanvasList.Count; i++)
            {
                if (_maxPageHeight < PageCanvasList[i].NonScaledPageHeight)
                    _maxPageHeight = PageCanvasList[i].NonScaledPageHeight;

                if (_maxPageWidth < PageCanvasList[i].NonScaledPageWidth)
                    _maxPageWidth = PageCanvasList[i].NonScaledPageWidth;
            }
        }

        /// <summary>
        /// Add a new layer by cloning it
        /// </summary>
        /// <param name="layer"></param>
        /// <returns></returns>
        public bool AddLayer(ref AnnotationLayer layer)
        {
            // The given instance is passed on to the internal AddLayer, and a Created layer event
            // follows; the ref argument is never reassigned.
            if (layer == null || !_viewer.AnnotationEnabled || _viewer.IsStandAlone)
                return false;

            // Created on demand so the duplicate check below can run on a document that has no
            // layers yet.
            if (_annotationLayers == null)
                _annotationLayers = new List<AnnotationLayer>();

            foreach (AnnotationLayer d in _annotationLayers)
            {
                // IDs compare case-insensitively, so a layer "A" blocks a new layer "a" and the
                // call returns false.
                if (String.Compare(d.ID, layer.ID, true) == 0)
                    return false;
            }

            AddLayer(layer);
            _viewer.SendAnnoLayerEvent(AnnoEvent.Created, layer);
            return true;
        }

        public bool FormFieldsExist()
        {
            // True only when FormData is non-null and has at least one entry.
            return FormData != null && FormData.Length > 0;
        }

        /// <summary>
        /// Removes a layer by id
        /// </summary>
        /// <param name="layerId"></param>
        /// <returns></returns>
        public bool RemoveLayer(string layerId)
        {
            // Annotations disabled or standalone mode gives false.
            if (!_viewer.AnnotationEnabled || _viewer.IsStandAlone)
                return false;

            foreach (AnnotationLayer d in _annotationLayers)
            {
                if (String.Compare(d.ID, layerId, true) == 0)
                {
                    // Only the first case-insensitive match is removed; returning right after it
                    // also keeps the foreach from continuing over the list that RemoveLayer has
                    // just changed.
                    RemoveLayer(d);
                    
                    // The panel is redrawn before the Deleted event is sent, and the event still
                    // carries the removed layer object.
                    RefreshDisplayPanel();
                    _viewer.SendAnnoLayerEvent(AnnoEvent.Deleted, d);

                    return true;
                }
            }

            return false;
        }

        private AnnotationLayer GetLayerByID(string id)
        {
            // Same case-insensitive match as RemoveLayer; null when no layer has the ID.
            foreach (AnnotationLayer layer in _annotationLayers)
            {
                if (String.Compare(layer.ID, id, true) == 0)
                    return layer;
            }
            return null;
        }

		#endregion  Annotation



		#region  Properties

        #region Public

        public bool RotationEnabled
        {
            // All three must hold: the document is editable, there is no viewer form or it has no
            // fields, and either no permissions object exists or it allows insert/rotate/delete.
            get { return (_editable && (_viewerForm == null || !_viewerForm.HasFields()) && (DocPermissions == null || DocPermissions.InsertRotateDelete)); }
        }

        /// <summary>
        /// Indicates whether document has been changed since it was last rendered or saved
        /// </summary>
        public ChangedType Changed { get { return _changed; } set { _changed = value; } }

        /// <summary>
        /// Indicates whether the document is open.
        /// </summary>
		public bool IsOpen { get { return _open; } }
        
        /// <summary>
        /// Unlike HasAnnotations, deleted annotations are not skipped, so the ID of a deleted
        /// annotation still counts as present; IDs are compared with exact string equality.
        /// </summary>
        internal bool HasAnnotationWithId(string id)
        {
            for (int i = 0; i < Layers.Count; i++)
            {
                for (int j = 0; j < Layers[i].Annotations.Count; j++)
                {
                    if (Layers[i].Annotations[j].ID == id)
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// True when at least one blackening annotation is neither deleted nor applied yet; the
        /// Layers setter uses this to switch the blackening action on or off.
        /// </summary>
        internal bool HasRedact
        {
            get
            {
                foreach (AnnotationLayer layer in _annotationLayers)
                {
                    foreach (AnnotationElement annotation in layer.Annotations)
                    {
                        if (annotation.Type == AnnotationType.Blackening &&
                            annotation.Status != ArchiveStatus.Deleted &&
                            annotation.RedactType == AnnotationRedactType.NotApplied)
                        {
                            return true;
                        }
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// Annotations with Deleted status are ignored, so a document whose layers hold only
        /// deleted annotations reports false.
        /// </summary>
        public bool HasAnnotations
        {
            get
            {
                foreach (AnnotationLayer layer in _annotationLayers)
                {
                    foreach (AnnotationElement annotation in layer.Annotations)
                    {
                        if (annotation.Status != ArchiveStatus.Deleted)
                            return true;
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// Gets the annotation layers as a collection.
        /// </summary>
        public List<AnnotationLayer> Layers
        {
            // Returns the live list, not a copy, so callers that change it go around
            // AddLayer/RemoveLayer and the nav bar update; null when annotations are disabled.
            get
            {
                if (!_viewer.AnnotationEnabled)
                    return null;

                return _annotationLayers;
            }

            // Null is accepted: the UI actions are then left unchanged and, for the current
            // document, the nav bar list is just cleared.
            set
            {
                _annotationLayers = value;

                if (_annotationLayers != null)
                {
                    foreach (AnnotationLayer instance in _annotationLayers)
                    {
                        // Each renderer gets this viewer before HasRedact and HasAnnotations run,
                        // as AddLayer does for single layers.
                        instance.Renderer.Viewer = _viewer;
                    }

                    // Blackening is offered only for PDFs with pending redactions; export is
                    // offered only when a non-deleted annotation exists.
                    if (HasRedact && MimeType == MimeType.PDF)
                        _viewer.SendUIEvent(new ViewerEventArgs(UIEvent.EnableAction, UIAction.Blackening));
                    else
                        _viewer.SendUIEvent(new ViewerEventArgs(UIEvent.DisableAction, UIAction.Blackening));

                    _viewer.SendUIEvent(new ViewerEventArgs(HasAnnotations ? UIEvent.EnableAction : UIEvent.DisableAction, UIAction.AnnotationExport));
                }

                if (_viewer.CurrentDocument == this)
                {
                    _viewer.outlookNavBar.LayersList.Clear();
                    if (_annotationLayers != null)
                        _viewer.outlookNavBar.LayersList.AddLayers(_annotationLayers);
                }
            }
        }

        /// <summary>
        /// Gets the document mimetype.
        /// </summary>
        public MimeType MimeType { get { return _mimeTyppe; } set { _mimeTyppe = value; } }

        /// <summary>
        /// Gets/Sets the file name of the document.
        /// </summary>
        public string Filename { get { return _filename; } set { _filename = value; } }

        /// <summary>
        /// Gets/Sets the document base rotation.
        /// </summary>
        public int BaseRotation { get { return _baseRotation; } set { _baseRotation = value; } }

        /// <summary>
        /// Gets/Sets the base FlipX value
        /// </summary>
        public bool BaseFlipX { get { return _baseFlipX; } set { _baseFlipX = value; } }

        internal List<AnnotationElement> SelectedAnnotationsIntern
        {
            get
            {
                    // Hands internal callers the live selection list, which
                    // RemoveAllSelectedAnnotation also clears.
                    return _selectedAnnoList;
            }
        }

        /// <summary>
        /// Returns a list all selected annotations of the document.
        /// </summary>
        public List<AnnotationElement> SelectedAnnotations
        {
            get
            {
                // A snapshot, so callers can change or enumerate it while the selection changes
                // without touching _selectedAnnoList.
                List<AnnotationElement> list = new List<AnnotationElement>(_selectedAnnoList);
                return list;
            }
        }

        /// <summary>
        /// Returns the current page count.
        /// </summary>
        public int PageCount { get { return _pageCanvasList.Count; } }

        ///<summary>
        /// gets/sets the total page count of the origin document.
        /// Needed for conversion only if PageFilter is applied.
        /// If the value is -1, PageCount and OriginPageCount are equal.
        ///</summary>
        internal int OriginPageCount { get { return _originPageCount; } set { _originPageCount = value; } }


        /// <summary>
        /// Returns whether the document has been assemblied from another document or not (see <see cref="InsertPages"/>).
        /// </summary>
        public bool DocumentAssemblied
        {
            // A page that comes from another file than page 0, or whose origin page number differs
            // from its position plus one, marks the document as assembled. Example: origin pages
            // 1, 3, 2 fail at index 1, because 1 + 1 = 2 but the origin number is 3.
            get
            {
                // Ok, let's go the hard way

                // Check whether all pages come from the same original document
                string fileName = _pageCanvasList[0].Data.DocumentFileName;
                for (int i = 0; i < _pageCanvasList.Count; i++)
                {
                    // Check whether all pages come from the same original document file
                    if (_pageCanvasList[i].Data.DocumentFileName != fileName)
                        return true;

                    // Check whether all pages are in the same order as in the original document
                    if ((i + 1) != _pageCanvasList[i].Data.OriginPageNr)
                        return true;
                }

                // Catches rearrangements recorded in Changed even when every page check above
                // passes.
                if ((Changed & ChangedType.PagesRearranged) == ChangedType.PagesRearranged)
                    return true;

                return false;
            }
        }

		/// <summary>
        /// Returns the <see cref="Alvavex.EvteVia.SearchHit"/> that has been lastly found by the <see cref="Alvavex.EvteVia.Viewer"/>.
		/// When not searching for text / or no findings, this property returns null.
		/// </summary>
		public SearchHit CurrentSearchHit { get { return _currentSearchHit; } }

		/// <summary>
		/// Returns the number of hits that have been found by the <see cref="Alvavex.EvteVia.Viewer"/>.
		/// </summary>
        public int SearchHits { get { return _searchHits; } }

		/// <summary>
		/// Gets/Sets the base FlipY value
		/// </summary>
		public bool BaseFlipY { get { return _baseFlipY; } set { _baseFlipY = value; } }

		/// <summary>
		/// Gets the document data
		/// </summary>
		internal byte[] Data { get { return _documentData; } }

        /// <summary>
        /// Returns the document permissions.
        /// </summary>
        public DocPermissions DocPermissions { get { return _docPermissions; } }

        internal ConvertionState ConvertionState { get { return _convertionState; } }

        /// <summary>
        /// Gets/sets whether the document is editable or not.
        /// </summary>
        public bool Editable { get { return _editable; } set { _editable = value; } }

        /// <summary>
        /// Gets/sets whether the document's annotations/comments are editable or not.
        /// </summary>
        public bool EditableAnnotations { get { return _editableAnnotations; } set { _editableAnnotations = value; } }

        public ViewerForm ViewerForm { get { return _viewerForm; } }

        public string StartSearchText { get { return _startSearchText; } set { _startSearchText = value; } }

        /// <summary>
        /// Get/Set the document properties
        /// </summary>
        public DocumentPropertiesData DocumentPropertiesData { 
            get { return _documentPropertiesData; }
            set { 
                _documentPropertiesData = value;
                // Setting only refreshes the properties form when this document is the viewer's
                // current one; otherwise the data is just stored.
                if (this == _viewer.CurrentDocument)
                {
                    _viewer.FillDocumentPropertiesForm(this);
                }
            }
        }
        #endregion Public

        #region Internal


        internal string XfdfFilename
        {
            get
            {
                // With no explicit value, the path is derived from Filename: C:\docs\report.pdf
                // gives C:\docs\report.xfdf. Setting null or empty falls back to this derived
                // name.
                if (string.IsNullOrEmpty(_xfdfFile))
                {
                    return Path.GetDirectoryName(Filename) + "\\" + Path.GetFileNameWithoutExtension(Filename) + ".xfdf";
                }
                return _xfdfFile;
            }
            set { _xfdfFile = value; }
        }


       
        internal Viewer Viewer { get { return _viewer; } }

		internal FontCache FontCache { get { return _fontCache; } }
        
        /// <summary>
        /// True after a finished conversion and after a failed one alike; ConvertionState tells the
        /// two apart.
        /// </summary>
        internal bool ConvertedEnded { get{ return _convertionState == ConvertionState.ConvertionFinished || _convertionState == ConvertionState.ConvertionError;} }

        internal List<PageCanvas> PageCanvasList { get { return _pageCanvasList; } }
        internal List<PageCanvas> PageCanvasListCommentsOnly { get { return _pageCanvasListCommentsOnly; } }

        internal int MaxPageWidth { get { return _maxPageWidth; } }

        internal int MaxPageHeight { get { return _maxPageHeight; } }

        internal RenderMode RenderMode { get { return _renderMode; } }

        internal Point ScrollingPosUnscaled { get { return _scrollingPosUnscaled; } set { _scrollingPosUnscaled = value; } }

        #endregion Internal

        public int CurrentPageStart
        {
            set
            {
                // An unchanged value raises nothing; a change notifies OnPageChanged subscribers
                // with CurrentPageStartChanged, and the viewer is the sender.
                if (_currentPageStart != value)
                {
                    _currentPageStart = value;

                    if (ct != null)
                        ct(_viewer, new ViewerEventArgs(UIEvent.CurrentPageStartChanged, this, value));
                }
            }
            get { return _currentPageStart; }
        }

        internal int CurrentPageEnd
        {
            get { return _currentPageEnd; }
            set
            {
                // Same pattern as CurrentPageStart, raising CurrentPageEndChanged through the
                // OnPageChanged subscribers.
                if (_currentPageEnd != value)
                {
                    _currentPageEnd = value;

                    if (ct != null)
                        ct(_viewer, new ViewerEventArgs(UIEvent.CurrentPageEndChanged, this, value));
                }
            }
        }

	    /// <summary>
        /// Returns/sets the current page index.
        /// This is equal to the top page when in WrapDown mode when the document is open.
        /// </summary>
        public int CurrentPage
        {
            set
            {
                // On a change the field is stored first, then the viewer is told, the page is
                // selected and OnPageChanged subscribers get CurrentPageChanged; because the field
                // is already updated, all of these read the new page. Setting the current value
                // again does nothing.
                if (_currentPage != value)
                {
                    _currentPage = value;


                    _viewer.CurrentPageChanged(this, value);
                    Select(_currentPage, true);

                    if (ct != null)
                        ct(_viewer, new ViewerEventArgs(UIEvent.CurrentPageChanged, this, value));
                }
            }
            get { return _currentPage; }
        }

        /// <summary>
        /// Returns the unscaled position of the <see cref="ScrollingState"/> object
        /// </summary>
        public PointF UnscaledPosition { get { return ScrollingState.UnscaledPosition; } }

        /// <summary>
        /// Returns the page that the top left position of the viewer is on
        /// </summary>
        public int PageStart { get { return ScrollingState.PageStart; } }

        /// <summary>
        /// Returns the page that the bottom position of the viewer is on
        /// </summary>
        public int PageEnd { get { return ScrollingState.PageEnd; } }

        public List<AttachmentInfo> AttachmentInfo { get { return this._attachmentInfos; } }
        #endregion

		#region ZoomFactor

		/// <summary>
		/// Returns/sets the current zoom factor of the document.
		/// </summary>
		public float ZoomFactor
        {
			get { return _scrollingState.ZoomFactor; }
            set
            {
				// Ignored while the document is closed or when the factor is unchanged; a FitWidth
				// or FitHeight mode is switched to None before ScrollingState takes the new
				// factor.
				if (_scrollingState.ZoomFactor != value && IsOpen)
                {
                    if (_viewer.PageScaleMode == PageScaleMode.FitWidth || _viewer.PageScaleMode == PageScaleMode.FitHeight)
                    {
                        _viewer.PageScaleMode = PageScaleMode.None;
                    }
                    ScrollingState.Update(value);
                }
            }
        }

        #endregion

        #region Scrolling

        /// <summary>
        /// Scrolls document to the specified page and unscaled position.
        /// </summary>
        /// <param name="page">The page to scroll to.</param>
        /// <param name="unscaledPosition">The unscaled position to scroll to.</param>
        /// <returns></returns>
        public bool ScrollUnscaled(int page, PointF unscaledPosition) 
        {
            // A closed document does not move and gives false; otherwise the result of
            // ScrollingState.Update is passed through.
            return IsOpen ? ScrollingState.Update(page, unscaledPosition) : false;
        }

        public bool ScrollToAnnotation(IAnnotationElement anno)
        {
            if (IsOpen)
            {
                // Shows the annotation's bounding box from its top-left to its bottom-right
                // corner, both on the annotation's page; the cast requires an AnnotationElement.
                Rectangle calibratedRect = ((AnnotationElement)anno).Renderer.GetBoundingBox();

                return ScrollingState.ScrollToUnscaledRect(anno.Page,
                                                           new PointF(calibratedRect.X,
                                                                      calibratedRect.Y),
                                                           anno.Page,
                                                           new PointF(calibratedRect.Right,
                                                                      calibratedRect.Bottom),
                                                           3,
                                                           false);
            }
            return false;
        }

		public bool ScrollUnscaled(int page, float zoomfactor, PointF unscaledPosition)
        {
			// Same as the two-argument overload but also applies a zoom factor; false while
			// closed.
			return IsOpen ? ScrollingState.Update(zoomfactor, page, unscaledPosition) : false;
        }
		public bool ScrollScaled(int page, Point scaledPosition)
		{
			// Takes a position already in scaled coordinates; false while closed.
			return IsOpen ? ScrollingState.UpdateScaled(page, scaledPosition) : false;
			
		}

		#endregion

		#region Misc
		
		internal int PageInfoHeight
		{
			get { return _pageInfoHeight; }
		}

        internal void StationeryChanged()
        {
            // Sets the Stationery flag in Changed when any page has a stationery metafile and
            // clears it otherwise, leaving every other flag as it was; the loop stops at the first
            // page that has one.
            bool hasStationery = false;

            for (int i = 0; i < _pageCanvasList.Count; i++)
            {
                if (_pageCanvasList[i].StationeryMetafile != null)
                {
                    hasStationery = true;
                    break;
                }
            }

            if (hasStationery)
                Changed |= ChangedType.Stationery;
            else
                Changed &= ~ChangedType.Stationery;
        }

        public bool OpenAttachment(string name)
        {
            // Only searches the attachment list: true when an entry's Name equals name exactly
            // (ordinal, case-sensitive), false otherwise, including for an empty list.
            for (int i = 0; i < _attachmentInfos.Count; i++)
            {
                if (_attachmentInfos[i].Name == name)
                    return true;
            }
            return false;
        }

		#endregion

		#region Internal ScrollingState / RenderMode

		internal ScrollingState ScrollingState 
		{
			get { return _scrollingState; }
			set { _scrollingState = value; }
		}

		#endregion

		

        #region IDocument Members

        #region Encrypted PDF handling

        internal string PdfEncryptionLevel
        {
            get { return _pdfEncryptionLevel; }
            set { _pdfEncryptionLevel = value; }
        }

        internal string PdfEncryptionAlgorithm
        {
            get { return _pdfEncryptionAlgorithm; }
            set { _pdfEncryptionAlgorithm = value; }
        }

        #endregion Encrypted PDF handling

        internal int OpenPage
        {
            get { return _openPage; }
            set
            {
                // A change also sets ChangedType.OpenPage and notifies OnOpenPageChanged
                // subscribers with this document as sender and null event args, so handlers must
                // not read e.
                if (value != _openPage)
                {
                    _openPage = value;
                    Changed |= ChangedType.OpenPage;

                    // notify
                    if (db != null)
                        db(this, null);
                }
            }
        }

        internal OcrJobManager OcrJobManager
        {
            get { return _ocrJobManager; }
        }

        #endregion
    }
}
