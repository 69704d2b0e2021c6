/*
 * Reads and writes entries in the appSettings section of the running executable's configuration
 * file. The Configuration object is opened on first use and then cached in a static field, so
 * every instance shares it. Writes save only the modified sections to disk. After each write, the
 * appSettings section is refreshed so that later ConfigurationManager reads see the new values.
 */
using Fennetix.Common.Settings;
using System;
using System.Configuration;
using System.Linq;

namespace Fennetix.Common.Desktop
{
    public class AppSettingsService : IAppSettingsService
    {
        private static Configuration _Config;
        public static Configuration Config
        {
            get
            {
                if (_Config == null)
                {
                    _Config = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
                }
                return _Config;
            }
        }
        
        public bool Contains(string key)
        {
            if (Config.AppSettings.Settings.AllKeys.Contains(key))
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        public T GetValue<T>(string key)
        {
            // The stored string is converted with Convert.ChangeType, so a value that does not
            // parse as T throws, for example FormatException. For an absent key the indexer yields
            // null and the .Value access throws, so check Contains first.
            return (T)Convert.ChangeType(Config.AppSettings.Settings[key].Value, typeof(T));
        }

        public void SetValue<T>(string key, T value)
        {
            // An existing key is updated in place; only an absent key is added.
            if (Contains(key))
            {
                Config.AppSettings.Settings[key].Value = Convert.ToString(value);
            }
            else
            {
                Config.AppSettings.Settings.Add(key, Convert.ToString(value));
            }
            Config.Save(ConfigurationSaveMode.Modified);
            // Without this refresh, ConfigurationManager.AppSettings would keep serving the
            // section it cached before the save.
            ConfigurationManager.RefreshSection("appSettings");
        }

        public void Remove(string key)
        {
            Config.AppSettings.Settings.Remove(key);
            Config.Save(ConfigurationSaveMode.Modified);
            ConfigurationManager.RefreshSection("appSettings");
        }
    }
}
