/*
 * Holds two named log4net loggers, one for GUI code and one for native code, created once at type
 * initialization and shared by all callers.
 */
using log4net;

namespace Alvavex.EvteVia
{
    public class Logger
    {
        private static readonly ILog m_LogGUI = log4net.LogManager.GetLogger("ALVAVEX image GUI");
        private static readonly ILog m_LogNative = log4net.LogManager.GetLogger("ALVAVEX image Native");

        public static ILog GetGUILogger()
        {
            return m_LogGUI;
        }

        public static ILog GetNativeLogger()
        {
            return m_LogNative;
        }
    }
}
