/*
 * Static helpers that read and write string values under a registry path. GetSetting and
 * SaveSetting both go through GetRegistryKey, which opens the current-user subkey for writing or
 * creates it, so even a read creates an empty subkey. The local-machine reader opens the key
 * read-only and returns the default when the path is missing. GetLocalMachineRegistryKey, in
 * contrast, opens the key for writing or creates it.
 */
using Microsoft.Win32;

namespace BriroTro.Common.eSellerate
{
    public class RegistryManager
    {
        public static string GetSetting(string key, string path, string defaultValue)
        {
            var registryKey = GetRegistryKey(path);
            // Returns defaultValue when the name is absent; the cast throws InvalidCastException
            // if the stored value is not a string.
            return (string)registryKey.GetValue(key, defaultValue);
            
        }

        public static void SaveSetting(string key, string path, string value)
        {
            var registryKey = GetRegistryKey(path);
            registryKey.SetValue(key, value);
        }

         public static RegistryKey GetRegistryKey(string path)
        {
            var key = Registry.CurrentUser;
            // Tries to open the existing key for writing first; CreateSubKey runs only when the
            // key is missing.
            var subKey = key.OpenSubKey(path, true) ?? key.CreateSubKey(path);
            return subKey;
        }

        public static string GetLocalMachinSetting(string key, string path, string defaultValue)
        {
            // The using block disposes the key; a missing path gives null and returns the default.
            using (var registryKey = Registry.LocalMachine.OpenSubKey(path, false))
                return registryKey == null ? defaultValue : (string)registryKey.GetValue(key, defaultValue);

        }

        public static RegistryKey GetLocalMachineRegistryKey(string path)
        {
            var key = Registry.LocalMachine;
            var subKey = key.OpenSubKey(path, true) ?? key.CreateSubKey(path);
            return subKey;
        }
    }
}
