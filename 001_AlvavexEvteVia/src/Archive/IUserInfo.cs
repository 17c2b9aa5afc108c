using System.Collections.Generic;

namespace Alvavex.EvteVia.Archive {
	/// <summary>
	/// <para>Interface for an UserInfo object.
	/// An UserInfo is the user, who has opened the archive as current user.</para>
	/// </summary>

	public interface IUserInfo {
		// name of the current user
		string Name {get;}
		// username of the current user
		string User {get;}
		// all roles for which this user is a member of
		List<string> RoleNames { get;  }
	}
}
