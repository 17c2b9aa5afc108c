namespace Alvavex.EvteVia
{
	/// <summary>
	/// What has changed in a document since it was opened or saved.
	/// </summary>
	[System.Flags]
	public enum ChangedType
	{
		UnChanged = 0,
		Annotations = 1,
		FormularFields = 2,
		HidePages = 4,
		OpenPage = 8,
		PagesRearranged = 16,
		Stationery = 32
	}

	/// <summary>
	/// State of a document's conversion; None is the same as ConvertionNone (not started).
	/// </summary>
	public enum ConvertionState
	{
		ConvertionNone = 0,
		None = ConvertionNone,
		ConvertionRunning,
		ConvertionFinished,
		ConvertionError
	}

	/// <summary>
	/// Horizontal alignment of the pages in the view.
	/// </summary>
	public enum CenterMode
	{
		None,
		Left,
		Middle,
		Right
	}

	/// <summary>
	/// Where annotations are saved.
	/// </summary>
	public enum AnnotationSaveType
	{
		SaveIntoAnno,
		SaveIntoArchive,
		SaveIntoXfdf,
		SaveIntoPdf
	}

	/// <summary>
	/// Units per inch of PDF display values, used as the resolution for Global.CalcX/YFromTwips.
	/// </summary>
	internal enum PDFDisplayUnits
	{
		Twips = 1440
	}

	/// <summary>
	/// Whether the PDF printer driver was found; checked once, on first use.
	/// </summary>
	internal enum BrewerAvailable
	{
		Unknown,
		Available,
		NotAvailable
	}
}
