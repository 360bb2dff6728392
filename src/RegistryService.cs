/*
 * Each call opens the hive's base key in the default registry view and then opens the subkey it
 * needs. Reads open the subkey read-only; SetValue opens it writable. Both keys are disposed
 * before the call returns. Because SetValue only opens the key, the key must already exist, which
 * CreateKey ensures.
 */
using Microsoft.Win32;
using System;

namespace MvaAppNetFrameworkShared.Services
{
    /// <summary>
    /// Opens each key for one call and closes it again. A missing key or value reads as absent
    /// rather than throwing: its type is None and its value null.
    /// </summary>
    public class RegistryService : IRegistryService
    {
        public RegistryValueKind GetKeyValueType(RegistryHive registryHive, string keyPath, string valueName)
        {
            using (var key = openKey(registryHive, keyPath))
            {
                // Windows' GetValueKind throws for a missing value, so it is looked up first.
                if (key?.GetValue(valueName, null, RegistryValueOptions.DoNotExpandEnvironmentNames) == null)
                {
                    return RegistryValueKind.None;
                }

                return key.GetValueKind(valueName);
            }
        }

        public object GetValue(RegistryHive registryHive, string keyPath, string valueName)
        {
            using (var key = openKey(registryHive, keyPath))
            {
                // Unlike the lookup in GetKeyValueType, this call expands environment names in an
                // expandable-string value, so %SystemRoot% becomes the Windows folder.
                return key?.GetValue(valueName);
            }
        }

        public bool KeyExists(RegistryHive registryHive, string keyPath)
        {
            using (var key = openKey(registryHive, keyPath))
            {
                return key != null;
            }
        }

        public void CreateKey(RegistryHive registryHive, string keyPath)
        {
            // CreateSubKey creates every missing key along the path, or opens the key if it
            // already exists. The returned key is disposed at once, because only its existence
            // matters.
            using (var baseKey = RegistryKey.OpenBaseKey(registryHive, RegistryView.Default))
            using (baseKey.CreateSubKey(keyPath))
            {
            }
        }

        public void SetValue(RegistryHive registryHive, string keyPath, string valueName, object value, RegistryValueKind valueKind)
        {
            using (var baseKey = RegistryKey.OpenBaseKey(registryHive, RegistryView.Default))
            using (var key = baseKey.OpenSubKey(keyPath, true))
            {
                // OpenSubKey returns null for a missing key, so the key must exist before this
                // call.
                key.SetValue(valueName, value, valueKind);
            }
        }

        public string[] GetSubkeyNames(RegistryHive registryHive, string keyPath, RegistryKeyPermissionCheck permissionCheck)
        {
            using (var baseKey = RegistryKey.OpenBaseKey(registryHive, RegistryView.Default))
            using (var key = baseKey.OpenSubKey(keyPath, permissionCheck))
            {
                // A missing key gives an empty array, never null.
                return key?.GetSubKeyNames() ?? Array.Empty<string>();
            }
        }

        private RegistryKey openKey(RegistryHive registryHive, string keyPath)
        {
            using (var baseKey = RegistryKey.OpenBaseKey(registryHive, RegistryView.Default))
            {
                // The returned subkey holds its own handle, so it stays usable after the base key
                // is disposed, and the caller's using block closes it.
                return baseKey.OpenSubKey(keyPath);
            }
        }
    }
}
