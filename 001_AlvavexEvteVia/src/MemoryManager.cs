namespace Alvavex.EvteVia
{
	/// <summary>
	/// The viewer's owner of page image buffering. The buffers themselves live in each PageCanvas
	/// (BufferedElementAdd/Clean, RequestBufferedElement); nothing calls into this object yet.
	/// </summary>
	internal class MemoryManager
	{
	}
}
