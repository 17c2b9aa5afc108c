namespace Alvavex.EvteVia.Stationery {
    //
    // ConverterData
    //
    // struct for converter data of WordBasedStationery.
    // entries for stationery filename, page counter and stationery page counter.
    //
    internal struct ConverterData {
	    /// <summary>
	    /// Stationery file name together with both page counters.
	    /// </summary>
	    internal string StationeryFilename;
	    /// <summary>
	    /// Page counter of the document.
	    /// </summary>
	    internal int PageNr;
	    /// <summary>
	    /// Page counter of the stationery.
	    /// </summary>
	    internal int StationeryPageNr;
    };
}
