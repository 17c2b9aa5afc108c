namespace Alvavex.EvteVia.Stationery {
    //
    // PropertyData
    //
    // struct for converter data of WordBasedStationery.
    // entries for page counter.
    //
    internal struct PropertyData {
	    /// <summary>
	    /// Only the page counters, without a file name.
	    /// </summary>
	    internal int StationeryPageNr;
	    /// <summary>
	    /// Document page counter.
	    /// </summary>
	    internal int PageNr;
    };
}
