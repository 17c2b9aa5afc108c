using System.Collections.Generic;

namespace Alvavex.EvteVia.Archive {
	//
	// IArchiveObject
	//
	// dies ist die Schnittstelle des Archivobjektes, in dem alle Archivdokumente
	// gespeichert und verwaltet werden k√∂nnen.
	//
	public interface IArchiveObject {
        /// <summary>
        /// As on IArchiveDocument, one key can map to several values.
        /// </summary>
        List<string> GetPropertyValues( string key );
		List<string> GetPropertyKeys();
		/// <summary>
		/// Read only list reference of the documents held by this object.
		/// </summary>
		List<IArchiveDocument> Documents { get; }
		/// <summary>
		/// Name of the archive object.
		/// </summary>
		string Name {get;}
	}
}
