using System;
using System.Collections.Generic;

namespace Alvavex.EvteVia.Archive {
	/// <summary>
	/// The current user of the viewer when no archive sets one: the user logged on to the system.
	/// It is the modifier recorded on changed annotations and inserted layers.
	/// </summary>
	internal class UserInfo : IUserInfo {
		public string Name { get { return Environment.UserName; } }
		public string User { get { return Environment.UserName; } }
		public List<string> RoleNames { get { return new List<string>(); } }
	}
}
