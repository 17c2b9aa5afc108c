/*
 * Runs a text search over a document's page canvases on a background thread. Start stores the
 * query under a mutex, sets Running and launches DoSearch, while Stop aborts and joins that
 * thread. DoSearch searches from the start page to the last page, and then, if wrapping is on,
 * from the first page back to the start page. It reports each finished page and the end of the
 * search to the document. Running has its own lock because both the caller and the worker thread
 * read and write it.
 */
namespace Alvavex.EvteVia
{
    class Search
    {
        string _searchString;
        bool _matchCase;
        private int _startPage = 1;

        object _lockRunning = new object();

        bool _running;

        System.Threading.Thread _thread;
        Document _document;

        System.Drawing.PointF _startSearchPoint = new System.Drawing.PointF(0, 0);

        System.Threading.Mutex _mutex = new System.Threading.Mutex();

        bool _wrapSearch = false;
        bool _scrollToResult = false;

        internal Search(Document document)
        {
            _document = document;
        }
        ~Search()
        {
        }

        /// <summary>
        /// Holds the mutex so that a Start cannot run between aborting the worker and clearing
        /// Running.
        /// </summary>
        internal void Stop()
        {
            _mutex.WaitOne();
            if(_thread != null)
            {
                _thread.Abort();
                _thread.Join();
                _thread = null;

            }
            Running = false;
            _mutex.ReleaseMutex();
        }

        internal bool Start(string searchString, bool matchCase, int startPage)
        {
            _mutex.WaitOne();

            // A search that is already running is left untouched, and the caller gets false.
            if (Running)
            {
                _mutex.ReleaseMutex();
                return false;
            }

            _searchString = searchString;
            _matchCase = matchCase;
            _startPage = startPage;
            Running = true;
          
            _mutex.ReleaseMutex();
            _thread = new System.Threading.Thread(DoSearch);
            _thread.IsBackground = true;
            _thread.Start();
           
         
            return true;
        }

        internal bool Running
        {
            get
            {
                lock (_lockRunning)
                {
                    return _running;
                }

            }
            set
            {
                lock (_lockRunning)
                {
                    _running = value;
                }
            }
        }

        /// <summary>
        /// canvasHits counts the pages visited, starting at 1. With 5 pages and startPage 3,
        /// indices 2, 3 and 4 get 1, 2 and 3, and wrapping gives indices 0 and 1 the counts 4 and
        /// 5. If any page Search returns false, the whole search stops.
        /// </summary>
        void DoSearch()
        {
            try
            {
                int canvasHits = 0;
                int totalHits = 0;
                bool stopSearch = false;

                // With no pages, SendSearchEnd is skipped, but the finally block still clears
                // Running.
                if (_document.PageCanvasList.Count == 0)
                    return;

               
                for (int pageIndex = _startPage-1; pageIndex < _document.PageCanvasList.Count; pageIndex++)
                {
                    canvasHits++;

                    // Only the start page begins at _startSearchPoint; every other page begins at
                    // the origin.
                    if (!_document.PageCanvasList[pageIndex].Search(_searchString, _matchCase, canvasHits, ref totalHits, pageIndex == _startPage - 1 ? _startSearchPoint : new System.Drawing.PointF(0, 0), true))
                    {
                        stopSearch = true;
                        break;
                    }

                    _document.SendSearchPageFinished(canvasHits);

                }


                if (!stopSearch && _wrapSearch)
                {
                    int pageIndex = 0;
                    for (; pageIndex < _startPage - 1; pageIndex++)
                    {
                        canvasHits++;

                        if (!_document.PageCanvasList[pageIndex].Search(_searchString, _matchCase, canvasHits, ref totalHits, new System.Drawing.PointF(0, 0), true))
                        {
                            stopSearch = true;
                            break;
                        }

                        _document.SendSearchPageFinished(canvasHits);
                    }

                    // When the loop finishes without a break, pageIndex equals _startPage-1, so
                    // the start page is searched again from the start point, with the last
                    // argument set to false.
                    if (!stopSearch && _startSearchPoint.Y != 0)
                    {
                        canvasHits++;
                        _document.PageCanvasList[pageIndex].Search(_searchString, _matchCase, canvasHits, ref totalHits, _startSearchPoint, false);
                    }
                }
                _document.SendSearchEnd(canvasHits);

            }
            catch (System.Threading.ThreadAbortException)
            {

            }
            finally
            {
                Running = false;
            }
        }

        internal string SearchText
        {
            get
            {
                return _searchString;
            }
        }


        /// <summary>
        /// DoSearch reads this value and WrapSearch when it runs, so both must be set before Start.
        /// </summary>
        internal System.Drawing.PointF StartSearchPoint
        {
            set
            {
                _startSearchPoint = value;
            }
        }

        internal bool WrapSearch
        {
            set
            {
                _wrapSearch = value;
            }
        }

        internal bool ScrollToResult
        {
            get
            {
                return _scrollToResult;
            }
            set
            {
                _scrollToResult = value;
            }
        }
    }
}
