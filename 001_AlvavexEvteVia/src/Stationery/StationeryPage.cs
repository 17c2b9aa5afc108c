using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Alvavex.EvteVia.Stationery
{
    /// <summary>
    /// One page of a stationery file and the document page canvases it lies under. While the page
    /// is being converted (Fetching) canvases are only recorded; when the EMF names are in and
    /// Fetching is cleared, the stationery is laid onto every recorded canvas.
    /// </summary>
    internal class StationeryPage
    {
        private int _pageNr;
        private bool _fetching;
        private StationeryFile _file;
        private List<PageCanvas> _pageCanvases = new List<PageCanvas>();

        internal string EMFFilename = "";
        internal string EMFFilenameBasic = "";

        /// <param name="pageNr">page number in the stationery file, from 1</param>
        /// <param name="fetching">true while the page is being converted</param>
        internal StationeryPage(int pageNr, bool fetching, StationeryFile file)
        {
            _pageNr = pageNr;
            _fetching = fetching;
            _file = file;
            file.AddPage(this);
        }

        internal int PageNr
        {
            get { return _pageNr; }
        }

        internal bool Fetching
        {
            get { return _fetching; }
            set
            {
                _fetching = value;
                if (!_fetching)
                {
                    foreach (PageCanvas pc in _pageCanvases)
                    {
                        if (Carries(pc))
                            Apply(pc);
                    }
                }
            }
        }

        internal void ApplyPageToPageCanvas(PageCanvas pc)
        {
            if (pc == null)
                return;
            if (!_pageCanvases.Contains(pc))
                _pageCanvases.Add(pc);
            pc.Data.StationeryPaperFilename = _file.Filename;
            pc.Data.StationeryPaperPage = _pageNr;
            if (!_fetching)
                Apply(pc);
        }

        /// <summary>
        /// A canvas carries this page while its data still names this file and page; another
        /// stationery laid on it later takes it over.
        /// </summary>
        private bool Carries(PageCanvas pc)
        {
            return !pc.IsDisposed && pc.Data.StationeryPaperPage == _pageNr && pc.Data.StationeryPaperFilename == _file.Filename;
        }

        private void Apply(PageCanvas pc)
        {
            if (pc.InvokeRequired)
            {
                pc.BeginInvoke(new MethodInvoker(delegate { Apply(pc); }));
                return;
            }
            // A page of no file (or not converted) takes any stationery off the canvas.
            if (_file.Filename == "" || string.IsNullOrEmpty(EMFFilename))
            {
                pc.ApplyStationery(null, null);
                pc.RemoveStationery();
                return;
            }
            pc.Data.StationeryMetafileString = EMFFilename;
            pc.Data.StationeryMetafileBasicString = EMFFilenameBasic;
            if (string.IsNullOrEmpty(EMFFilenameBasic))
            {
                pc.ApplyStationery(new ViewMetafile(EMFFilename, _pageNr, pc.Viewer, pc.Viewer.RenderMode), null);
            }
            else if (pc.CreateStationeryMetafile())
            {
                pc.ApplyStationery(pc.StationeryMetafile, pc.StationeryMetafileBasic);
            }
        }

        /// <summary>
        /// Adds (stationery page, document page) for every canvas that still carries this page.
        /// </summary>
        internal void FillPropertyData(List<PropertyData> ppd)
        {
            foreach (PageCanvas pc in _pageCanvases)
            {
                if (Carries(pc))
                {
                    PropertyData pd = new PropertyData();
                    pd.StationeryPageNr = _pageNr;
                    pd.PageNr = pc.PageNr;
                    ppd.Add(pd);
                }
            }
        }

        /// <summary>
        /// Takes this page off every canvas that carries it and drops it from its file.
        /// </summary>
        internal void RemoveStationeryAndCleanup()
        {
            foreach (PageCanvas pc in _pageCanvases)
            {
                if (Carries(pc))
                {
                    pc.ApplyStationery(null, null);
                    pc.RemoveStationery();
                }
            }
            _pageCanvases.Clear();
            _file.RemovePage(this);
        }
    }
}
