using System.Collections;
using Microsoft.Win32;

namespace Alvavex.EvteVia
{
    /// <summary>
    /// Loads and stores the pad configuration of each provider as string values of its own key
    /// under HKEY_CURRENT_USER.
    /// </summary>
    public static class PadConfigurationManager
    {
        internal const string BasicKeyname = @"SOFTWARE\ALVAVEX software GmbH\ALVAVEX image\Pad Configurations";

        /// <summary>
        /// A provider that was never saved gets a configuration with no properties.
        /// </summary>
        public static PadConfiguration GetConfiguration(string provider)
        {
            PadConfiguration configuration = new PadConfiguration(provider);
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(BasicKeyname + "\\" + provider))
            {
                if (key != null)
                {
                    foreach (string valueName in key.GetValueNames())
                    {
                        configuration.Properties[valueName] = key.GetValue(valueName).ToString();
                    }
                }
            }
            return configuration;
        }

        public static void SaveConfiguration(PadConfiguration configuration)
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(BasicKeyname + "\\" + configuration.Provider))
            {
                foreach (DictionaryEntry entry in configuration.Properties)
                {
                    key.SetValue((string)entry.Key, (string)entry.Value);
                }
            }
        }
    }
}
