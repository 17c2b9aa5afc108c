using System.Collections;
using Microsoft.Win32;

namespace Alvavex.EvteVia
{
    /// <summary>
    /// Settings of one signature pad provider: the provider id (see PadProviders) and the
    /// properties that are handed to the pad module as they are.
    /// </summary>
    public class PadConfiguration
    {
        public string Provider { get; private set; }

        public Hashtable Properties { get; private set; }

        public PadConfiguration(string provider)
        {
            Provider = provider;
            Properties = new Hashtable();
        }
    }

    /// <summary>
    /// Loads and stores the pad configurations, one registry key per provider.
    /// </summary>
    public static class PadConfigurationManager
    {
        private const string BasicKeyname = @"SOFTWARE\ALVAVEX software GmbH\ALVAVEX image\Signature Pads";

        public static PadConfiguration GetConfiguration(string provider)
        {
            PadConfiguration configuration = new PadConfiguration(provider);
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(BasicKeyname + @"\" + provider))
            {
                if (key != null)
                {
                    foreach (string name in key.GetValueNames())
                        configuration.Properties[name] = (string)key.GetValue(name);
                }
            }
            return configuration;
        }

        public static void SaveConfiguration(PadConfiguration configuration)
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(BasicKeyname + @"\" + configuration.Provider))
            {
                foreach (DictionaryEntry entry in configuration.Properties)
                    key.SetValue((string)entry.Key, (string)entry.Value ?? "");
            }
        }
    }
}
