[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("EvteVia.Tests")]
// The loggers of Logger.cs are routed by the log4net section of the program's config file.
[assembly: log4net.Config.XmlConfigurator()]

namespace Alvavex.EvteVia
{
	using System.Runtime.CompilerServices;

	public class AssemblyInfo
	{

		public const string Version = "0.10.0";	

		public const string Copyright = "Copyright ©2007-2013";

	}	

}
