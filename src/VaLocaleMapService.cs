/*
 * Lists the keyword activation models that the registry advertises under one audio device
 * interface key. getVaLocaleMapPath takes the single subkey under a fixed device class key and
 * appends a fixed path to reach VALocaleMap. Each locale subkey under it supplies a culture, and
 * its VAEventIDs value supplies the event IDs. IsSingleDevicePresentInIoctlReg lets callers check
 * in advance that exactly one device subkey exists, which GetSupportedModels depends on.
 */
using MvaAppApiShared.Settings;
using Microsoft.Win32;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;

namespace MvaAppNetFrameworkShared.Services
{
    public class VaLocaleMapService : IVaLocaleMapService
    {
        private readonly IRegistryService _registryService;

        public VaLocaleMapService(IRegistryService registryService)
        {
            _registryService = registryService;
        }


        public IEnumerable<KeywordActivationModel> GetSupportedModels()
        {
            var supportedModels = new List<KeywordActivationModel>();
            var vaLocaleMapSubKey = getVaLocaleMapPath();
            var subKeys = getVaLocaleSubkeys(vaLocaleMapSubKey);
            // Each locale subkey name is parsed as a culture name, and one model is added per
            // event ID with both Guid and DisplayName set to that ID. For example, subkey "en-US"
            // with two IDs yields two en-US models.
            foreach (var subkey in subKeys)
            {
                var vaEventIds = getVAEventIDs(vaLocaleMapSubKey, subkey);
                foreach (var vaEventId in vaEventIds)
                {
                    supportedModels.Add(new KeywordActivationModel
                    {
                        CultureInfo = new CultureInfo(subkey),
                        Guid = vaEventId,
                        DisplayName = vaEventId
                    });
                }
            }

            return supportedModels;
        }

        public bool IsSingleDevicePresentInIoctlReg => ioctlInterfaceParametersSubkeys.Length == 1;

        /// <summary>
        /// Reads the registry again on every access; nothing is cached.
        /// </summary>
        private string[] ioctlInterfaceParametersSubkeys => _registryService.GetSubkeyNames(
            RegistryHive.LocalMachine,
            @"SYSTEM\CurrentControlSet\Control\DeviceClasses\{d562b888-cf36-4c54-841d-10ff7bff4f60}",
            RegistryKeyPermissionCheck.Default);

        private string[] getVaLocaleSubkeys(string vaLocalePath)
        {
            return _registryService.GetSubkeyNames(
                RegistryHive.LocalMachine,
                vaLocalePath,
                RegistryKeyPermissionCheck.Default);
        }

        private string[] getVAEventIDs(string vaLocaleMapPath, string localeKey)
        {
            var vaEventIds = _registryService.GetValue(
                RegistryHive.LocalMachine,
                vaLocaleMapPath + "\\" + localeKey,
                "VAEventIDs");

            // The value is expected to be a multi-string array, and a value of any other type
            // makes this cast throw InvalidCastException.
            return (string[])vaEventIds;
        }

        private string getVaLocaleMapPath()
        {
            // Single throws InvalidOperationException when there are zero or several device
            // subkeys.
            return @"SYSTEM\CurrentControlSet\Control\DeviceClasses\{d562b888-cf36-4c54-841d-10ff7bff4f60}\" +
                ioctlInterfaceParametersSubkeys.Single() +
                @"\#IntelApp2AudioDSPIface\Device Parameters\VALocaleMap";
        }
    }
}
