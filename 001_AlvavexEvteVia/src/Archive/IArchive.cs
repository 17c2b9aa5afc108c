using System.Collections.Generic;
using System.Security.Principal;

namespace Alvavex.EvteVia.Archive {
	//
	// IArchive
	//
	// This interface handles archive managing functionality.
	//

	public interface IArchive {
		/// <summary>
		/// The archive object that holds and manages all archive documents.
		/// </summary>
		IArchiveObject ArchiveObject  {	get; set; }
		/// <summary>
		/// Authorisations each group named roles with rights.
		/// </summary>
		List<IAuthorisation> Authorisations { get; set; }
		/// <summary>
		/// The user who has opened the archive.
		/// </summary>
		IUserInfo User {get; set;}

        //Zusatz ab .5
        List<IStampData> Stamps {get; set;}
	}
}
