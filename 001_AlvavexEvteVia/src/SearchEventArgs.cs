/*
 * Defines the data objects a document search and an outline selection hand to their listeners.
 * SearchEventArgs reports progress as the document and a count of pages searched.
 * SearchHitEventArgs adds one hit: its rectangles, its page and the text searched for. SearchHit
 * carries the same three values without the event base. SearchPosition groups rectangles, a text
 * offset and text views for use inside the assembly.
 */
namespace Alvavex.EvteVia
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;

    /// <summary>
    /// Mutable grouping whose fields are filled in directly by callers inside the assembly; only
    /// Texts starts with an empty list, while Rects stays null until assigned.
    /// </summary>
    internal class SearchPosition
    {
        internal List<RectangleF> Rects;
        internal int TextOffset;
        internal List<TextViewBase> Texts = new List<TextViewBase>();

        public SearchPosition()
        {
        }
    }

    /// <summary>
    /// Read-only record of one match; the list passed to the constructor is returned as is by List,
    /// so later changes to that list show through.
    /// </summary>
    public class SearchHit
    {
        private string _searchText;
        private int _page;
        private List<RectangleF> _list;

        internal SearchHit(List<RectangleF> list, int page, string searchText)
        {
            _list = list;
            _page = page;
            _searchText = searchText;
        }

        public List<RectangleF> List
        {
            get { return _list; }
        }

        public int Page
        {
            get { return _page; }
        }

        public string SearchText
        {
            get { return _searchText; }
        }
    }

    /// <summary>
    /// Carries the searched document and the number of pages handled so far to listeners of a
    /// search.
    /// </summary>
    public class SearchEventArgs : EventArgs
    {
        private IDocument _document;
        private int _pagesSearched;

        internal SearchEventArgs(IDocument document, int pagesSearched)
        {
            _document = document;
            _pagesSearched = pagesSearched;
        }

        public IDocument Document
        {
            get { return _document; }
        }

        public int PagesSearched
        {
            get { return _pagesSearched; }
        }
    }

    /// <summary>
    /// Adds a single hit to the progress data; the base properties and the hit properties are all
    /// fixed at construction.
    /// </summary>
    public class SearchHitEventArgs : SearchEventArgs
    {
        private string _searchText;
        private int _page;
        private List<RectangleF> _list;

        internal SearchHitEventArgs(IDocument document, int pagesSearched, List<RectangleF> list, int page, string searchText)
            : base(document, pagesSearched)
        {
            _list = list;
            _page = page;
            _searchText = searchText;
        }

        public List<RectangleF> List
        {
            get { return _list; }
        }

        public int Page
        {
            get { return _page; }
        }

        public string SearchText
        {
            get { return _searchText; }
        }
    }

    /// <summary>
    /// Reports the page number chosen from the document outline; it is public, so code outside the
    /// assembly can also raise it.
    /// </summary>
    public class DocOutlineEventArgs : EventArgs
    {
        private int page;

        public DocOutlineEventArgs(int page)
        {
            this.page = page;
        }

        public int Page
        {
            get { return page; }
        }
    }
}
