using System.Collections.Generic;

using Alvavex.EvteVia.Annotation;

namespace Alvavex.EvteVia.Archive{
	//
	// IArchiveDocument
	//
	// This interface handles archive managing functionality.
	//
	public interface IArchiveDocument {
		/// <summary>
		/// One key can map to several values, so a list is returned.
		/// </summary>
		List<string> GetPropertyValues(string key);
		List<string> GetPropertyKeys();

		/// <summary>
		/// Load and Save report success as bool rather than throwing.
		/// </summary>
		bool Load();
		bool Save();

			// annotations
		List<AnnotationLayer> AnnotationLayers {get; set;}
		// document mime type
		MimeType MimeType { get;	set; }
		// loading status
		bool		      Loaded { get; }	
		// basic name
		string Name { get; }
		/// <summary>
		/// Read only page count.
		/// </summary>
		int PageCount { get; }					// number of pages
			// filename where the title texts are stored
		string  Filename { get; }
		/// <summary>
		/// Raw document bytes, settable by the caller.
		/// </summary>
		byte[]  Data { get; set;}

		//Document state
		ArchiveStatus Status { get; set; }
	}
}
