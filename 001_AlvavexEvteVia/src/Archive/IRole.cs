namespace Alvavex.EvteVia.Archive {
	/// Interface for an IRole

	public interface IRole {
		/// <summary>
		/// Rights use the ArchiveRights bit layout, where minus one means inherited.
		/// </summary>
		string Name { get; set; }
		ArchiveRights Rights { get; set; }
	}
}
