/*
 * Returns each lookup key unchanged as its message text.
 */
using System.Resources;

namespace Alvavex.EvteVia.AlvavexMetafile
{
	public class Messages
	{
		public static string GetString(string key)
		{
			return key;
		}
	}
}
