using System.Collections.Generic;

namespace Alvavex.EvteVia.Archive {
	/// Interface for an IAuthorisation

	public interface IAuthorisation {
		/// <summary>
		/// Name with the roles grouped under it.
		/// </summary>
		string Name {  get; set; }
		List<IRole> Roles {  get; set; }
	}
}
