/*
 * Registry access by hive and key path. RegistryService opens keys for each call and returns an
 * empty name list for a missing key. PrivacySettingsService builds its reads, writes and
 * create-if-missing step on these calls.
 */
using Microsoft.Win32;

namespace MvaAppNetFrameworkShared.Services
{
    public interface IRegistryService
    {
        RegistryValueKind GetKeyValueType(RegistryHive registryHive, string keyPath, string valueName);

        object GetValue(RegistryHive registryHive, string keyPath, string valueName);

        bool KeyExists(RegistryHive registryHive, string keyPath);

        void CreateKey(RegistryHive registryHive, string keyPath);

        void SetValue(RegistryHive registryHive, string keyPath, string valueName, object value, RegistryValueKind valueKind);

        string[] GetSubkeyNames(RegistryHive registryHive, string keyPath, RegistryKeyPermissionCheck permissionCheck);
    }
}
