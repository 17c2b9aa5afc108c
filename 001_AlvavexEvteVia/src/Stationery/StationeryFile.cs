/*
 * Holds the pages of one stationery file and turns their data into one property string. GetPage
 * finds a page by number, and BuildProperty has every page add PropertyData entries, sorts them
 * with SortPropertyDataByPageNr and writes them grouped by stationery page, followed by the
 * filename.
 */
using System;
using System.Collections.Generic;

namespace Alvavex.EvteVia.Stationery
{
    internal class StationeryFile
    {
        internal string Filename = "";
        List<StationeryPage> _pages = new List<StationeryPage>();

        internal StationeryFile(string filename)
        {
            this.Filename = filename;
        }
        ~StationeryFile()
        {
        }

        /// <summary>
        /// Haalt een pagina op
        /// </summary>
        /// <param name="pagenr">paginanummer van de eerste pagina gaat vanaf 1</param>
        internal StationeryPage GetPage(int pagenr)
        {
            // Linear scan that returns the first page with a matching PageNr, or null if none
            // matches.
            for (int pp = 0; pp < _pages.Count; pp++)
            {
                if (_pages[pp].PageNr == pagenr)
                    return _pages[pp];
            }
            return null;
        }

        internal void AddPage(StationeryPage spage)
        {
            _pages.Add(spage);
        }
        internal void RemovePage(StationeryPage spage)
        {
            this._pages.Remove(spage);
        }

        internal string BuildProperty()
        {
            string property = string.Empty;
            // With no pages, or no entries from them, the result is an empty string without braces
            // or filename.
            if (this._pages.Count > 0)
            {
                List<PropertyData> ppd = new List<PropertyData>();
                for (int pp = 0; pp < this._pages.Count; pp++)
                {
                    this._pages[pp].FillPropertyData(ppd);
                }

                if (ppd.Count > 0)
                {
                    property += "{";

                    // The grouping below needs entries of the same stationery page to sit next to
                    // each other.
                    ppd.Sort(SortPropertyDataByPageNr);
                    int nextStatPage = 1;
                    for (int aa = 0; aa < ppd.Count; aa++)
                    {
                        PropertyData obj = ppd[aa];
                        // Skipped stationery page numbers are written as 0, so the pairs (1,3),
                        // (3,5), (3,7) give {3;0;5,7};Filename.
                        while (obj.StationeryPageNr > nextStatPage)
                        {
                            property += "0;";
                            nextStatPage++;
                        }
                        property += obj.PageNr;

                        // Adds each further entry of the same stationery page and moves aa
                        // forward, so the outer loop resumes after the group.
                        while (ppd.Count > aa + 1 && ppd[aa + 1].StationeryPageNr == ppd[aa].StationeryPageNr)
                        {
                            aa++;
                            obj = ppd[aa];
                            property += ",";
                            property += obj.PageNr;
                        }
                        if (aa != ppd.Count - 1)
                            property += ";";
                        nextStatPage = obj.StationeryPageNr + 1;
                    }
                    property += "};";
                    property += this.Filename;
                }
            }
            return property;
        }

        /// <summary>
        /// Sorts by stationery page number and then by page number, both ascending.
        /// </summary>
        private static int SortPropertyDataByPageNr(PropertyData obj1, PropertyData obj2)
        {
            if (obj1.StationeryPageNr < obj2.StationeryPageNr)
                return -1;
            if (obj1.StationeryPageNr == obj2.StationeryPageNr)
            {
                if (obj1.PageNr < obj2.PageNr)
                    return -1;
                if (obj1.PageNr == obj2.PageNr)
                    return 0;
                return 1;
            }
            return 1;
        }
    }
}
