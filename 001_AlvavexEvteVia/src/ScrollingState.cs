/*
 * Tracks the viewer's scroll state for a paged document. It holds the first, middle and last page
 * in view, the offset inside the first page in unscaled (zoom 1) units, and the zoom factor.
 * Scroll and zoom requests end in the four-argument Update. That method clamps zoom and page, lays
 * pages out with RecalcEndAndMiddlePage, lets the page scale mode adjust zoom, stores the result
 * and calls the viewer's ScrollTo with this object. Scaled inputs are divided by the zoom before
 * use. Page numbers are 1-based while PageCanvasList is 0-based, hence the recurring "- 1", and
 * pages marked Hidden are skipped when finding the visible range.
 */
using System;
using System.Drawing;

namespace Alvavex.EvteVia
{
    internal class ScrollingState
    {
        #region Fields

        /// <summary>
        /// Cleared near the start of every Update that gets past the closed/empty check, and set
        /// only by SetZoomFactor when the zoom really changes, so it reports whether the latest
        /// update changed the zoom.
        /// </summary>
        private bool _zoomFactorChanged;
        /// <summary>
        /// Offset of the view's top-left corner inside page _pageStart, in page units at zoom 1; Y
        /// can be negative inside the top margin and X can be negative after the FitWidth branch of
        /// Update.
        /// </summary>
        private PointF _unscaledPosition;
        /// <summary>
        /// 1-based first page in view; Update sets it and _pageEnd to 0 when the document is
        /// closed, empty or fully hidden.
        /// </summary>
        private int _pageStart;
        /// <summary>
        /// _pageStartOld and _pageEndOld keep the range from before the latest stored Update; they
        /// are copied just before the new range is written.
        /// </summary>
        private int _pageStartOld;
        private int _pageEndOld;
        /// <summary>
        /// Widest scaled page width among pages _pageStart.._pageEnd, recomputed in each stored
        /// Update before CheckOverFlowToRight reads it.
        /// </summary>
        private int _maxVisibleScaledWidth;
        private int _pageEnd;
        /// <summary>
        /// Page chosen by RecalcEndAndMiddlePage as the one at the middle of the scrolling area;
        /// when it changes it is also written to Document.CurrentPage.
        /// </summary>
        private int _pageCurrent;

        /// <summary>
        /// Changed only through SetZoomFactor; Update keeps it within 0.05..32 through
        /// CheckZoomFactor, but InitZoomFaktor does not clamp.
        /// </summary>
        private float _zoomFactor = 1.0f;
        /// <summary>
        /// Every calculation reads page sizes, margins and Hidden flags from this document's
        /// PageCanvasList and the area size from its Viewer.
        /// </summary>
        private readonly Document _document;

        #endregion

        #region Constructor

        internal ScrollingState(Document document)
        {
            _document = document; 
        }

        #endregion
        
        #region Properties

        internal float ZoomFactor
        {
            get { return _zoomFactor; }
        }

        #endregion

        /// <summary>
        /// Clamps the requested zoom in place to 0.05..32 and reports whether the clamped value
        /// differs from the current zoom. For example, 40 becomes 32 and returns false if the zoom
        /// is already 32. Callers go on using the clamped value even when false is returned.
        /// </summary>
        private bool CheckZoomFactor(ref float zoomFactor)
        {
            if (zoomFactor > 32.0)
            {
                zoomFactor = 32.0F;
            }
            else if (zoomFactor < 0.05f)
            {
                zoomFactor = 0.05f;
            }

            if (zoomFactor != _zoomFactor)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// On a real change, _zoomFactor is assigned before the viewer is notified and the page
        /// canvases are relocated, so anything that reads ZoomFactor during those calls sees the
        /// new value. It returns true in both cases.
        /// </summary>
        private bool SetZoomFactor(float zoomFactor) 
        {
            if (_zoomFactor != zoomFactor)
            {
                _zoomFactor = zoomFactor;
                _document.Viewer.SendOnZoomChanged(_document); 
                _document.UpdatePageCanvasLocations(1, _zoomFactor);
                _zoomFactorChanged = true;
            }
         
            return true; 
        }

        #region Accessor functions

        internal int PageStart
        {
            get { return _pageStart; }  
        }

        internal int PageEnd
        {
            get { return _pageEnd; } 
        }

        internal bool ZoomFactorChanged
        {
            get { return _zoomFactorChanged; } 
        }

        internal int PageCurrent
        {
            get { return _pageCurrent; } 
        }

        internal PointF UnscaledPosition
        {
            get { return _unscaledPosition; } 
        }

        internal int MaxVisibleScaledWidth
        {
            get { return _maxVisibleScaledWidth; } 
        }

        internal int PageStartOld
        {
            get { return _pageStartOld; } 
        }

        internal int PageEndOld
        {
            get { return _pageEndOld; } 
        }

        /// <summary>
        /// Converts the unscaled offset to pixels and rounds half away from zero. X needs the sign
        /// test because the int cast truncates toward zero. For example, X = -1.3 at zoom 2 gives
        /// -2.6 - 0.5 = -3.1, which becomes -3.
        /// </summary>
        internal Point ScaledPosition
        {
            get
            {
                int x = 0;
                int y = (int)((_unscaledPosition.Y) * _zoomFactor + 0.5);
 
                if (_unscaledPosition.X < 0)
                {
                    x = (int)((_unscaledPosition.X) * _zoomFactor - 0.5);
                }
                else
                {
                    x = (int)((_unscaledPosition.X) * _zoomFactor + 0.5);
                }

                return new Point(x, y);
            }
        }

        #endregion

        private bool IsUnscaledPointVisible(int page, Point unscaledPoint)
        {
            return true; 
        }

        /// <summary>
        /// Maps a pixel point, measured from the top of page _pageStart, to a page and a point in
        /// that page's unscaled units. While Y lies below the current page's scaled height plus the
        /// top margin, it subtracts that height and both margins and moves to the next page. The
        /// margins of _pageStart are used for every page. Example: zoom 2, pages 500 high (1000
        /// scaled), margins 10 and 10, Y 1500: 1500 &gt; 1010 so Y = 480 on the next page, then 480
        /// / 2 = 240.
        /// </summary>
        internal bool GetPageAndUnscaledPoint(Point scaledPoint, ref int page, ref PointF unscaledPoint)
        {
            if (!_document.IsOpen)
            {
                page = 1;
                unscaledPoint.X = 0;
                unscaledPoint.Y = 0;
            
                return false;
            }

            page = _pageStart;
            int top = _document.PageCanvasList[_pageStart - 1].Margin.Top;
            int bottom = _document.PageCanvasList[_pageStart - 1].Margin.Bottom;

            // The walk stops at the last page, so a Y beyond the end is reported on that page.
            while (page < _document.PageCanvasList.Count && scaledPoint.Y > _document.PageCanvasList[page - 1].ScaledHeight(_zoomFactor) + top)
            {
                scaledPoint.Y -= _document.PageCanvasList[page - 1].ScaledHeight(_zoomFactor) + (top + bottom);
                page++;
            }

            if (scaledPoint.Y < 0)
            {
                scaledPoint.Y = 0;
            }

            unscaledPoint.X = scaledPoint.X / _zoomFactor;
            unscaledPoint.Y = scaledPoint.Y / _zoomFactor;

            return true;
        }

        /// <summary>
        /// Divides both corners by the current zoom and hands over to ScrollToUnscaledRect.
        /// </summary>
        internal bool ScrollToScaledRect(int pageStart, PointF topLeft, int pageEnd, PointF bottomRight, float border, bool needToFit) 
        {
            PointF unscaledTopLeft = new PointF(topLeft.X / _zoomFactor, topLeft.Y / _zoomFactor);
            PointF unscaledBottomRight = new PointF(bottomRight.X / _zoomFactor, bottomRight.Y / _zoomFactor);
          
            return ScrollToUnscaledRect(pageStart, unscaledTopLeft, pageEnd, unscaledBottomRight, border, needToFit);
        }
        
        /// <summary>
        /// Scrolls, and zooms out if needed, so that the area from topLeft on pageStart to
        /// bottomRight on pageEnd, grown by border on all sides, is in view. The smaller of the
        /// width and height fits is used so that both directions fit. With needToFit the rectangle
        /// is shown at exactly that zoom, anchored at its border-adjusted top-left corner.
        /// </summary>
        internal bool ScrollToUnscaledRect(int pageStart, PointF topLeft, int pageEnd, PointF bottomRight, float border, bool needToFit)
        {
            PointF newPosition = _unscaledPosition;
            float zoomFactorForWidth = ZoomFactorForFittingWidth(pageStart, topLeft.X, bottomRight.X, border);
            float zoomFactorForHeight = ZoomFactorForFittingHeight(pageStart, topLeft.Y, pageEnd, bottomRight.Y, border);
            float zoomFactor = Math.Min(zoomFactorForWidth, zoomFactorForHeight);
            int currentPageStart = _pageStart;
            int currentPageEnd = _pageEnd;
 
            if (needToFit)
            {
                newPosition.X = Math.Max(0, topLeft.X - border);
                newPosition.Y = Math.Max(0, topLeft.Y - border);

                return Update(zoomFactor, pageStart, newPosition);
            }
          
            // Without needToFit the current zoom is kept when it is already small enough.
            // Otherwise the fit zoom is used, and the page range is recomputed at that zoom so the
            // checks below compare against the pages shown after zooming.
            if (_zoomFactor <= zoomFactor)
            {
                zoomFactor = _zoomFactor;
            }
            else
            {
                float bottomY = 0;
                int currentPageCurrent = 0;

                RecalcEndAndMiddlePage(ref currentPageStart, ref currentPageCurrent, 
                                            ref currentPageEnd, zoomFactor, 
                                            ref newPosition, ref bottomY);
            }

            // When the rectangle begins above the view, either on an earlier page or on the same
            // first page above the current offset, the top moves to its border-adjusted top edge.
            if (pageStart < currentPageStart || (pageStart == _pageStart && newPosition.Y > topLeft.Y - border))
            {
                currentPageStart = pageStart;
                newPosition.Y = topLeft.Y - border;
            }

            // This check runs after the top check, so when both apply the bottom edge wins.
            // GetUnscaledPositionY finds the top page and offset that would put the rectangle's
            // bottom, capped at the page height, at the bottom of the area. That top is used if it
            // lies further down than the current one.
            int potentialPageStart = 0;
            float potentialPosY = 0f;
            float y = bottomRight.Y + border;

            if(y > _document.PageCanvasList[pageEnd-1].NonScaledPageHeight)
            {
                y = _document.PageCanvasList[pageEnd-1].NonScaledPageHeight;
            }

            GetUnscaledPositionY(y, pageEnd, ref potentialPageStart, ref potentialPosY, zoomFactor);

            if (currentPageStart < potentialPageStart || (currentPageStart == potentialPageStart && newPosition.Y < potentialPosY))
            {
                newPosition.Y = potentialPosY;
                currentPageStart = potentialPageStart;
            }

            // The view spans newPosition.X to newPosition.X + width / zoom in unscaled units.
            // Example: X 100, width 800, zoom 2 gives 100..500; a right edge of 520 including
            // border moves X to 120.
            if (topLeft.X - border < newPosition.X )
            {
                // check overflow left 
                newPosition.X = Math.Max(topLeft.X - border, 0);
            }
            else if (bottomRight.X + border > newPosition.X + _document.Viewer.ScrollingArea.Width / zoomFactor)
            {
                newPosition.X += bottomRight.X + border - (newPosition.X + _document.Viewer.ScrollingArea.Width / zoomFactor);
            }
        
            // The result of Update is ignored; this path returns true.
            Update(zoomFactor, currentPageStart, newPosition);
      
            return true;
        }

        /// <summary>
        /// Works backwards from bottomY on pageEnd. It takes the scaled height above that point
        /// away from the area height, and then takes away each margin gap and earlier page until
        /// the space runs out. The top then falls at -height / zoom inside the page where that
        /// happens. Example: area 800, zoom 1, bottomY 300 leaves 500; margins 10 + 10 leave 480; a
        /// 600-high previous page leaves -120, so the top is Y 120 on pageEnd - 1.
        /// </summary>
        private bool GetUnscaledPositionY(float bottomY, int pageEnd, ref int pageStart, ref float topY, float zoomFactor)
        {
            float height = _document.Viewer.ScrollingArea.Height;
            height -= (bottomY * zoomFactor);

            if (height <= 0)
            {  
                topY = -height / zoomFactor;
                pageStart = pageEnd;

                return true;
            }

            while (pageEnd > 1)
            {
                height -= _document.PageCanvasList[pageEnd - 1].Margin.Top + _document.PageCanvasList[pageEnd - 1].Margin.Bottom;

                // If the space runs out inside a margin gap, the top is placed at Y 0 of pageEnd.
                if (height <= 0)
                {
                    topY = 0;
                    pageStart = pageEnd;
                    return true;
                }

                pageEnd--;
                height -= _document.PageCanvasList[pageEnd - 1].ScaledHeight(zoomFactor);

                if (height <= 0)
                {
                    topY = -height / zoomFactor;
                    pageStart = pageEnd;
                    return true;
                }
            }

            // If all pages above fit, the view starts at the top of page 1.
            pageStart = 1;
            topY = 0;
            return true;
        }

        /// <summary>
        /// Takes a scroll request in pixels relative to a page, moves it onto the page whose span
        /// holds Y, converts it to unscaled units and calls Update. It returns false when nothing
        /// would change.
        /// </summary>
        internal bool UpdateScaled(int page, Point scaledPosition)
        {
            int firstVisiblePage = GetFirstVisiblePage();
            int lastVisiblePage = GetLastVisiblePage();

            // First above last means every page is hidden or there are no pages.
            if (firstVisiblePage > lastVisiblePage)
            {
                return _document.Viewer.HideScrollbars(_document);
            }
            
            // A page before the first visible one is placed at that page's top; a page after the
            // last is placed at that page's scaled bottom.
            if (page < firstVisiblePage)
            {
                page = firstVisiblePage;
                scaledPosition.Y = 0;
            }
            else if (page > lastVisiblePage)
            {
                page = lastVisiblePage;
                scaledPosition.Y = _document.PageCanvasList[page - 1].ScaledHeight(_zoomFactor);
            }

            // While Y lies above the page's top margin, the inner loop skips hidden pages to the
            // previous visible one. Y then gains the gap and that page's scaled height so it is
            // measured from the earlier page. Example: Y -50, margins 10 and 10, previous page
            // 1000 scaled: -50 + 10 + 10 + 1000 = 970.
            while (scaledPosition.Y < -_document.PageCanvasList[page - 1].Margin.Top) //move position up
            {
                int oldPage = page;

                for (; page > 1 && _document.PageCanvasList[page - 2].Hidden; page--)
                {
                }

                page--;

                if (page < firstVisiblePage)
                {
                    page = firstVisiblePage;
                    scaledPosition.Y = 0;
                }
                else
                {
                    scaledPosition.Y += _document.PageCanvasList[oldPage - 1].Margin.Top + _document.PageCanvasList[page - 1].Margin.Bottom +
                                 _document.PageCanvasList[page - 1].ScaledHeight(_zoomFactor);

                    // With right or centred alignment, pages of different widths start at
                    // different X, so X shifts by the width difference (half of it when centred)
                    // to keep the same column on screen.
                    if (_document.Viewer.CenterMode == CenterMode.Right)
                    {
                        scaledPosition.X += _document.PageCanvasList[page - 1].ScaledWidth(_zoomFactor) -  _document.PageCanvasList[oldPage - 1].ScaledWidth(_zoomFactor);
                    }
                    else if (_document.Viewer.CenterMode == CenterMode.Middle)
                    {
                        scaledPosition.X += (_document.PageCanvasList[page - 1].ScaledWidth(_zoomFactor) - _document.PageCanvasList[oldPage - 1].ScaledWidth(_zoomFactor)) / 2;
                    }
                }
            }

            // Mirror of the upward walk: while Y lies below the page's bottom margin, it moves to
            // the next visible page and takes the previous page's span off Y.
            while (scaledPosition.Y > _document.PageCanvasList[page - 1].Margin.Bottom + _document.PageCanvasList[page - 1].ScaledHeight(_zoomFactor) ) //move to end
            {
                int oldPage = page;

                for (; page < _document.PageCanvasList.Count && _document.PageCanvasList[page].Hidden; page++)
                {
                }

                page++;

                if (page > lastVisiblePage)
                {
                    page = lastVisiblePage;

                    // Past the last visible page, the call runs again from that page with Y
                    // set to its bottom.
                    return UpdateScaled(page, new Point(scaledPosition.X, _document.PageCanvasList[page - 1].ScaledHeight(_zoomFactor)));
                }

                scaledPosition.Y -= _document.PageCanvasList[oldPage - 1].Margin.Bottom + _document.PageCanvasList[oldPage - 1].Margin.Top +
                                    _document.PageCanvasList[oldPage - 1].Height;

                if (_document.Viewer.CenterMode == CenterMode.Right)
                {
                    scaledPosition.X += _document.PageCanvasList[page - 1].ScaledWidth(_zoomFactor) - _document.PageCanvasList[oldPage - 1].ScaledWidth(_zoomFactor);
                }
                else if(_document.Viewer.CenterMode == CenterMode.Middle)
                {
                    scaledPosition.X += (_document.PageCanvasList[page - 1].ScaledWidth(_zoomFactor) - _document.PageCanvasList[oldPage - 1].ScaledWidth(_zoomFactor))/2;
                }
            }

            PointF unscaledPosition = new PointF(scaledPosition.X / _zoomFactor, scaledPosition.Y / _zoomFactor);

            // An unchanged page and offset skip Update, so no ScrollTo is sent to the viewer.
            if (unscaledPosition == _unscaledPosition && page == _pageStart)
            {
                return false;
            }
       
            return Update(_zoomFactor, page, unscaledPosition, false);
        }

        /// <summary>
        /// These overloads fill the arguments they lack from the current state; only this one can
        /// pass forceUpdate.
        /// </summary>
        internal bool Update(bool forceUpdate)
        {
            return Update(_zoomFactor, _pageStart, _unscaledPosition, forceUpdate);
        }

        internal bool Update(float zoomFactor) 
        {
            return Update(zoomFactor, _pageStart, _unscaledPosition, false);
        }

        internal bool Update(int pageStart)
        {
            return Update(_zoomFactor, pageStart, _unscaledPosition, false); 
        }

        internal bool Update(int pageStart, PointF unscaledPosition)
        {
            return Update(_zoomFactor, pageStart, unscaledPosition, false);
        }

        internal bool Update(float zoomFactor, int pageStart, PointF unscaledPosition)
        {
           return Update(zoomFactor, pageStart, unscaledPosition, false);
        }

        /// <summary>
        /// Central update that every scroll and zoom path reaches. When there is nothing to show it
        /// resets the state and hides the scrollbars, and it calls ScrollTo first only when every
        /// page is hidden. Otherwise it clamps the inputs, returns early if nothing changed,
        /// recomputes the page range and scale-mode zoom, stores everything and calls ScrollTo.
        /// </summary>
        internal bool Update(float zoomFactor, int pageStart, PointF unscaledPosition, bool forceUpdate)
        {
            int firstVisiblePage = GetFirstVisiblePage();
            int lastVisiblePage = GetLastVisiblePage();

            if(!_document.IsOpen || _document.PageCanvasList.Count == 0 || firstVisiblePage > lastVisiblePage)
            {
                _pageStart = 0;
                _pageEnd = 0;
                _pageCurrent = 0;

                _unscaledPosition = new PointF(0, 0);

                if (firstVisiblePage > lastVisiblePage)
                {
                    _document.Viewer.ScrollTo(_document, this);
                }

                return _document.Viewer.HideScrollbars(_document);
            }
         
            bool needUpdate = forceUpdate; //für die erste Anzeige einer Datei muss immer forceUpdate true sein
            int pageEnd = _pageEnd;
            int pageCurrent = _pageCurrent;
            // Cleared here so that it is true after this call only if SetZoomFactor below changes
            // the zoom.
            _zoomFactorChanged = false;

            if (CheckZoomFactor(ref zoomFactor)) //zoomfactor = 1 beim oeffnen einer datei 
            {
                needUpdate = true;
            }

            // Clamps the requested page into the visible range before it is compared with the
            // current state.
            if (pageStart > lastVisiblePage)  //vorher ungueltige Seiten
            {
                pageStart = lastVisiblePage;
            }
            else if (pageStart < firstVisiblePage && _document.PageCanvasList.Count > 0 && firstVisiblePage <= lastVisiblePage)
            {
                pageStart = firstVisiblePage;
            }

            if (pageStart != _pageStart || _unscaledPosition != unscaledPosition)
            {
                needUpdate = true;
            }

            // The early return leaves every field as it was except _zoomFactorChanged.
            if (!needUpdate) 
            {  
                return true; // nothing to do nothing changed
            }

            float bottomY = 0;
        
            // This call can move pageStart past hidden pages or upward when the last page would
            // leave empty space below it, and it can change unscaledPosition, so both are compared
            // and stored only after it. bottomY is not used here.
            RecalcEndAndMiddlePage(ref pageStart, ref pageCurrent, ref pageEnd, zoomFactor, ref unscaledPosition, ref bottomY); //check new end and middle page

            // The page scale mode may replace the zoom and recompute the range at it.
            AdjustZoomfaktorForPageScaleMode(_document.Viewer.PageScaleMode, ref pageStart, ref pageCurrent, ref pageEnd, ref zoomFactor, ref unscaledPosition);
     
            // Finds the page in view with the smallest Location.X. If that is the first page, X
            // becomes 0. Otherwise X becomes minus the distance between the two pages' X divided
            // by the zoom. Example: first page at 120, leftmost at 40, zoom 2 gives 80 / 2, so X
            // is -40.
            if (_document.Viewer.PageScaleMode == PageScaleMode.FitWidth && _unscaledPosition.X != 0) // bei horizontaler ScrollBar
            {
                int xOffset = _document.PageCanvasList[pageStart - 1].Location.X;
                int smallestOffset = pageStart;

                for (int i = pageStart - 1; i < pageEnd; i++) //wir brauchen immer die groesste Seite sichtbar
                {
                    if (_document.PageCanvasList[i].Location.X < xOffset)
                    {
                        smallestOffset = i + 1;
                        xOffset = Math.Min(xOffset, _document.PageCanvasList[i].Location.X);
                    }
                }

                if (smallestOffset == pageStart)
                {
                    unscaledPosition = new PointF(0, unscaledPosition.Y);
                }
                else
                {
                    int relXOffset = _document.PageCanvasList[pageStart - 1].Location.X - _document.PageCanvasList[smallestOffset - 1].Location.X;
                    float newRelXOffset = -relXOffset / _zoomFactor;
                    unscaledPosition = new PointF(newRelXOffset, unscaledPosition.Y);
                }
            }

            // The old range is saved before it is overwritten, and the zoom is set next so the
            // widths below use the new zoom.
            _unscaledPosition = unscaledPosition;
            _pageEndOld = _pageEnd;
            _pageStartOld = _pageStart;
            _pageStart = pageStart;
            _pageEnd = pageEnd;
 
            SetZoomFactor(zoomFactor);

            // A pageCurrent of 0 never replaces the stored current page.
            if (_pageCurrent != pageCurrent && pageCurrent != 0)
            {
                _pageCurrent = pageCurrent;
                _document.CurrentPage = pageCurrent;
            }

            // _maxVisibleScaledWidth has to be ready here because CheckOverFlowToRight reads
            // MaxVisibleScaledWidth. It gets _unscaledPosition by ref and changes the stored value
            // directly.
            _maxVisibleScaledWidth = 0;

            if (_pageStart > 0)
            {
                for (int i = _pageStart - 1; i < _pageEnd; i++)
                {
                    _maxVisibleScaledWidth = Math.Max(_document.PageCanvasList[i].ScaledWidth(_zoomFactor), _maxVisibleScaledWidth);
                }
            }
            
            CheckOverFlowToRight(_pageStart, _pageEnd, _zoomFactor, ref _unscaledPosition);

            _document.Viewer.ScrollTo(_document, this);
           
            return true;
        }

        /// <summary>
        /// FitHeight divides the area height, less the first page's top and bottom margins, by that
        /// page's padded height. Example: area 1000, margins 10 and 10, padded height 980 gives
        /// 1.0. FitWidth takes the smallest width fit over the range so the widest page fits. Other
        /// modes, or pageStart below 1, return 0, which callers read as no adjustment.
        /// </summary>
        private float ZoomFactorForPageScaleMode(int pageStart, int pageEnd, PageScaleMode pageScaleMode)
        {
            if (pageStart < 1)
            {
                return 0;
            }

            float zoomFactor = 0;

            if (pageScaleMode == PageScaleMode.FitHeight)
            {
                int topVerticalSpace = _document.PageCanvasList[pageStart - 1].Margin.Top + _document.PageCanvasList[pageStart - 1].Margin.Bottom;
                zoomFactor = (_document.Viewer.ScrollingArea.Height - topVerticalSpace) / (float)(_document.PageCanvasList[pageStart - 1].NonScaledPageHeightWithPadding);
            }
            else if (pageScaleMode == PageScaleMode.FitWidth)
            {
                zoomFactor = float.MaxValue;
                int width = _document.PageCanvasList[pageStart - 1].Margin.Left + _document.PageCanvasList[pageStart - 1].Margin.Right;

                for (int i = pageStart; i <= pageEnd; i++)
                {
                    zoomFactor = Math.Min(zoomFactor, (_document.Viewer.ScrollingArea.Width - width) / (float)_document.PageCanvasList[i - 1].NonScaledPageWidthWithPadding);
                }
            }

            return zoomFactor;
        }

        /// <summary>
        /// Adds up the unscaled height from startY on pageStart to endY on pageEnd, after widening
        /// by border, clamping the start to 0 and capping the end at pageEnd's height. The
        /// pageStart margins count once per page boundary. Example: one page, Y 100..400, border 50
        /// gives 50..450 = 400; an area 800 high gives zoom 2. An empty or inverted span returns
        /// the current zoom.
        /// </summary>
        private float ZoomFactorForFittingHeight(int pageStart, float startY, int pageEnd, float endY, float border)
        {
            int topVerticalSpace = (pageEnd - pageStart) *
                                   (_document.PageCanvasList[pageStart - 1].Margin.Top +
                                    _document.PageCanvasList[pageStart - 1].Margin.Bottom); // Abstaende alle Seiten

            float height = 0;
            startY = Math.Max(0, startY - border);
            endY = Math.Min(_document.PageCanvasList[pageEnd - 1].NonScaledPageHeight, endY + border);

            if (pageStart == pageEnd)
            {
                height = ( endY - startY );
            }
            else
            {
                height += (_document.PageCanvasList[pageStart - 1].NonScaledPageHeight - startY);

                for (int i = pageStart + 1; i <= pageEnd; i++)
                {
                    if (i == pageEnd)
                    {
                        height += endY;
                    }
                    else
                    {
                        height += _document.PageCanvasList[i - 1].NonScaledPageHeight;
                    }
                }
            }

            if (height <= 0)
            {
                return _zoomFactor;
            }

            float zoomFactorForHeight = (_document.Viewer.ScrollingArea.Height - topVerticalSpace) / height;

            return zoomFactorForHeight;
        }

        /// <summary>
        /// Uses only one page's width and no margins. Example: area 600, X 20..320, border 0 gives
        /// 600 / 300 = 2. An empty or inverted span returns the current zoom.
        /// </summary>
        private float ZoomFactorForFittingWidth(int page, float startX, float endX, float border)
        {
            startX = Math.Max(0, startX - border);
            endX = Math.Min(_document.PageCanvasList[page - 1].NonScaledPageWidth, endX + border);

            if (endX - startX <= 0)
            {
                return _zoomFactor;
            }

            float zoomFactorForWidth = _document.Viewer.ScrollingArea.Width / (endX - startX);

            return zoomFactorForWidth;
        }

        /// <summary>
        /// A new zoom changes which pages are in view, and for FitWidth it also changes which page
        /// is widest. So it repeats: compute the mode's zoom for the range, clamp it, apply it if
        /// it differs, and recompute the range. The loop stops when the zoom settles, when the mode
        /// gives 0, or when RecalcEndAndMiddlePage returns false. It returns whether the zoom was
        /// changed.
        /// </summary>
        internal bool AdjustZoomfaktorForPageScaleMode(PageScaleMode pageScaleMode, ref int pageStart, ref int pageCurrent, ref int pageEnd, ref float zoomFactor, ref PointF unscaledPosition)
        {
            if (pageStart < 1 || pageScaleMode == PageScaleMode.None)
            {
                return false;
            }

            bool changed = false;
            float zoomFactorForScaleMode;
            float oldZoomFactorForScaleMode;

            
            do
            {
                zoomFactorForScaleMode = ZoomFactorForPageScaleMode(pageStart, pageEnd, pageScaleMode);

                if (zoomFactorForScaleMode == 0)
                {
                    return changed;
                }

                CheckZoomFactor(ref zoomFactorForScaleMode);

                if (zoomFactor == zoomFactorForScaleMode)
                {
                    return changed;
                }
                zoomFactor = zoomFactorForScaleMode;
                changed = true;
                oldZoomFactorForScaleMode = 0;
            }
            while (RecalcEndAndMiddlePage(ref pageStart, ref pageCurrent, ref pageEnd, zoomFactorForScaleMode, ref unscaledPosition, ref oldZoomFactorForScaleMode));
            
            return changed;
        }

        /// <summary>
        /// Scans down from the last page and returns 0 when every page is hidden or the list is
        /// empty.
        /// </summary>
        internal int GetLastVisiblePage()
        {
            int lastVisiblePage = _document.PageCanvasList.Count;

            for (; lastVisiblePage > 0; lastVisiblePage--)
            {
                if (!_document.PageCanvasList[lastVisiblePage - 1].Hidden)
                {
                    break;
                }
            }

            return lastVisiblePage;
        }

        internal int GetFirstVisiblePage()
        {
            return GetFirstVisiblePage(1);
        }

        /// <summary>
        /// Returns Count + 1 when no page from start onward is visible. That is why callers test
        /// first &gt; last to detect a document with nothing to show.
        /// </summary>
        internal int GetFirstVisiblePage(int start)
        {
            int firstVisiblePage = start;

            for (; firstVisiblePage <= _document.PageCanvasList.Count; firstVisiblePage++)
            {
                if (!_document.PageCanvasList[firstVisiblePage - 1].Hidden)
                {
                    break;
                }
            }

            return firstVisiblePage;
        }

        /// <summary>
        /// Scans down from page itself. If every page there is hidden, it falls back to the forward
        /// search from page 1, which can return Count + 1.
        /// </summary>
        internal int GetPreviousVisiblePage(int page)
        {
            for (; page > 0; page--)
            {
                if (!_document.PageCanvasList[page - 1].Hidden)
                {
                    return page;
                }
            }

            return GetFirstVisiblePage();
        }

        /// <summary>
        /// Lays pages down the scrolling area in pixels, starting with the top of pageStart at
        /// -position.Y * zoom. From this it finds the page at mid-height (pageCurrent), the page
        /// reaching the bottom (pageEnd) and bottomY, the unscaled Y in pageEnd where the area's
        /// bottom falls. It returns true when the middle page changed or more than one page is in
        /// view.
        /// </summary>
        private bool RecalcEndAndMiddlePage(ref int pageStart, ref int pageCurrent, ref int pageEnd, float zoomFactor, ref PointF unscaledPosition, ref float bottomY)
        {
            int lastVisiblePage = GetLastVisiblePage();

            if (lastVisiblePage == 0 || pageStart < 1)
            {
                return false;
            }

            Point middle = new Point(_document.Viewer.ScrollingArea.Width / 2, _document.Viewer.ScrollingArea.Height / 2);
            Point end =  new Point(_document.Viewer.ScrollingArea.Width, _document.Viewer.ScrollingArea.Height);

            float y = -unscaledPosition.Y * zoomFactor;
            bool visibleMiddlePage = false;
            bool changedMiddle = false;

            if (pageStart > lastVisiblePage)
            {
                pageStart = lastVisiblePage;
            }

            pageCurrent = pageStart;
            pageEnd = pageStart;

            for (int i = pageStart - 1; i < lastVisiblePage; i++)
            {
                // Hidden pages add no height. Hidden pages at the start move pageStart forward one
                // by one, so a run of them is skipped entirely.
                if (_document.PageCanvasList[i].Hidden)
                {
                    if (i == pageStart - 1)
                    {
                        pageStart++;
                    }
                }
                else
                {
                    // While the top edge is on screen, y is raised to at least the top margin, so
                    // a first page at offset 0 begins below its margin; later pages usually
                    // already lie past it.
                    if (y >= 0)
                    {
                        y = Math.Max(y, _document.PageCanvasList[i].Margin.Top);
                    }

                    y += _document.PageCanvasList[i].ScaledHeight(zoomFactor);

                    y += _document.PageCanvasList[i].Margin.Bottom;

                    // The middle page is the start page only if its bottom reaches mid-height;
                    // otherwise it is the next visible page.
                    if (!visibleMiddlePage && (y >= middle.Y || i > pageStart - 1))
                    {
                        visibleMiddlePage = true;

                        if (pageCurrent != i + 1)
                        {
                            pageCurrent = i + 1;
                            changedMiddle = true;
                        }
                    }

                    // Once the middle is found, the end page is the first whose bottom, margin
                    // included, reaches the area bottom, or the last visible page. Example:
                    // unscaled height 1000, zoom 1, y 1200, area 900: overshoot 300 gives bottomY
                    // 700. A last page ending above the bottom gives a negative overshoot and
                    // bottomY above the page height.
                    if (visibleMiddlePage || i + 1 >= lastVisiblePage)
                    {
                        if (y >= end.Y || i + 1 == lastVisiblePage)
                        {
                            pageEnd = i + 1;
                            float bottomYOffset = y - end.Y;
                            bottomY = _document.PageCanvasList[pageEnd - 1].NonScaledPageHeight - bottomYOffset/zoomFactor;

                            if (pageEnd == pageStart)
                            {
                                break;
                            }

                            changedMiddle = true;
                            break;
                        }
                    }
                }
            }          

            // Happens when skipping hidden start pages pushed pageStart past the initial pageEnd.
            if (pageEnd < pageStart)
            {
                pageEnd = pageStart;
                pageCurrent = pageStart;
            }

            //wenn letzte Seite nicht komplett angzeigt wird, dann move up
            if (pageEnd == lastVisiblePage && bottomY > _document.PageCanvasList[pageEnd - 1].NonScaledPageHeight)
            {
                // Moves the view up by the empty space below the last page so that page's bottom
                // meets the area bottom; for example bottomY 1100 on a 1000-high page takes 100
                // off Y. Each earlier page stepped over adds its height and margins; hidden ones
                // add nothing. If even page 1 cannot absorb it, the whole document is shorter than
                // the area and Y goes to 0.
                unscaledPosition.Y -= (bottomY - _document.PageCanvasList[pageEnd-1].NonScaledPageHeight);

                while (unscaledPosition.Y < -_document.PageCanvasList[pageStart - 1].Margin.Top && pageStart > 1) //move to previous page
                {
                    pageStart --;

                    if (!_document.PageCanvasList[pageStart - 1].Hidden)
                    {
                        unscaledPosition.Y += _document.PageCanvasList[pageStart - 1].Margin.Top;
                        unscaledPosition.Y += _document.PageCanvasList[pageStart - 1].Margin.Bottom;
                        unscaledPosition.Y += _document.PageCanvasList[pageStart - 1].NonScaledPageHeight;
                    }            
                }

                if (unscaledPosition.Y < -_document.PageCanvasList[pageStart - 1].Margin.Top) //wenn letzte (gar sichtbare) Seite noch zu gross
                {
                    unscaledPosition.Y =  0;
                }
            }

            // In single-page view only one page stays. At offset 0 the start page is kept. When
            // scrolling up past the stored start, the start page is shown bottom-aligned: page
            // 1000, area 600, bottom margin 10, zoom 1 gives Y 410. Otherwise the view jumps to
            // the top of pageEnd.
            if (_document.Viewer.PageViewMode == PageViewMode.SinglePage && pageStart != pageEnd) //nur eine Seite soll sichtbar sein
            {
                if (unscaledPosition.Y == 0)
                {
                    #region Nur erste Seite anzeigen

                    pageEnd = pageStart;
                    pageCurrent = pageStart;

                    #endregion
                }
                else
                {
                    #region Nur letzte Seite anzeigen

                    bool moveUp = _pageStart > pageStart;
                    
                    if (moveUp)
                    {
                        pageEnd = pageStart;
                        pageCurrent = pageStart;
                        unscaledPosition.Y = Math.Max(0, _document.PageCanvasList[pageStart - 1].NonScaledPageHeight - (_document.Viewer.ScrollingArea.Height - _document.PageCanvasList[pageStart - 1].Margin.Bottom)/zoomFactor);
                    }
                    else
                    {
                        pageStart = pageEnd;
                        pageCurrent = pageEnd;
                        unscaledPosition.Y = 0;
                    }

                    #endregion
                }     
            }

            return changedMiddle;
        }

        /// <summary>
        /// When the view is scrolled right (X &gt; 0), it pulls X back so no empty area shows right
        /// of the content. Right alignment and X of 0 or less are left unchanged, and it always
        /// returns true.
        /// </summary>
        private bool CheckOverFlowToRight(int pageStart, int pageEnd, float zoomFactor, ref PointF unscaledPosition) 
        {
            if (_document.Viewer.CenterMode == CenterMode.Right)
            {
                return true;
            }

            if (unscaledPosition.X <= 0)
            {
                return true;
            }
            
            // Visible width inside the side margins, in unscaled units, minus the part of the
            // first page right of X. Example: area 820, margins 10 and 10, zoom 1 gives 800; page
            // 1000 with X 400 leaves 600, so the overflow is 200.
            float rightOverFlow = (_document.Viewer.ScrollingArea.Width - 
                _document.PageCanvasList[pageStart - 1].Margin.Right - _document.PageCanvasList[pageStart - 1].Margin.Left) / 
                zoomFactor - (_document.PageCanvasList[pageStart - 1].NonScaledPageWidth - unscaledPosition.X);

            if (rightOverFlow <= 0)
            {
                return true;
            }

            // A wider page in view still fills space right of the first page, so its extra width
            // is taken off the overflow: all of it when not centred, half of it when centred.
            float leftOverFlow = 0f; 
            
            if (_document.Viewer.CenterMode == CenterMode.None)
            {
                leftOverFlow = MaxVisibleScaledWidth / zoomFactor - _document.PageCanvasList[pageStart - 1].NonScaledPageWidth;
            }
            else if (_document.Viewer.CenterMode == CenterMode.Middle)
            {
                leftOverFlow = (MaxVisibleScaledWidth / zoomFactor - _document.PageCanvasList[pageStart - 1].NonScaledPageWidth)/2;
            }

            rightOverFlow -= leftOverFlow;

            if (rightOverFlow <= 0)
            {
                return true;
            }

            // X moves left by the remaining overflow but never below 0.
            unscaledPosition.X = Math.Max(0, unscaledPosition.X - rightOverFlow);
   
            return true;
        }

        /// <summary>
        /// Unlike Update, this sets the zoom without clamping or recomputing pages, and no ScrollTo
        /// is sent; the notification and canvas relocation in SetZoomFactor still happen on a
        /// change.
        /// </summary>
        internal void InitZoomFaktor(float p) 
        {
            SetZoomFactor(p); 
        }
    }
}
