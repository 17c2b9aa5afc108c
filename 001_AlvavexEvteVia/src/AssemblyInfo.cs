[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("EvteVia.Tests")]

namespace Alvavex.EvteVia
{
	using System.Runtime.CompilerServices;

	public class AssemblyInfo
	{

		public const string Version = "0.10.0";	

		public const string Copyright = "Copyright ©2007-2013";

	}	

}
