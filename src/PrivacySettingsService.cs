/*
 * Handles two kinds of value. One is a consent string, "Allow" or "Deny", under the microphone
 * ConsentStore: in LocalMachine for the device, and in CurrentUser for the user and for each app.
 * The other is the DWORD AgentActivationEnabled under Speech_OneCore in CurrentUser, kept once for
 * all apps and once per app. Every getter only reads through IRegistryService. Every setter first
 * makes sure the key exists, because RegistryService.SetValue opens the key but does not create
 * it.
 */
using MvaAppApiShared.Info;
using Microsoft.Win32;

namespace MvaAppNetFrameworkShared.Services
{
    /// <summary>
    /// Reads and toggles the microphone and voice activation privacy switches where Windows
    /// keeps them. A missing value reads as off; a setter creates its key when it is missing.
    /// </summary>
    public class PrivacySettingsService : IPrivacySettingsService
    {
        /// <summary>
        /// The same subpath serves both hives. Under LocalMachine it is the device switch, under
        /// CurrentUser it is the user's switch, and per-app keys sit below it.
        /// </summary>
        private const string _microphoneConsentPath = @"SOFTWARE\Microsoft\Windows\CurrentVersion\CapabilityAccessManager\ConsentStore\microphone";
        private const string _voiceActivationPath = @"Software\Microsoft\Speech_OneCore\Settings\VoiceActivation";
        private const string _consentValueName = "Value";
        private const string _agentActivationEnabledValueName = "AgentActivationEnabled";

        private readonly IRegistryService _registryService;

        public PrivacySettingsService(IRegistryService registryService)
        {
            _registryService = registryService;
        }

        public bool MicrophoneAccessForThisDevice
        {
            get => getConsent(RegistryHive.LocalMachine, _microphoneConsentPath);
            set => setConsent(RegistryHive.LocalMachine, _microphoneConsentPath, value);
        }

        public bool AllowAppsToAccessYourMicrophone
        {
            get => getConsent(RegistryHive.CurrentUser, _microphoneConsentPath);
            set => setConsent(RegistryHive.CurrentUser, _microphoneConsentPath, value);
        }

        public bool AllowAppsToUseVoiceActivation
        {
            // The all-apps value lives in its own subkey, next to the per-app keys under
            // UserPreferenceForApps.
            get => getAgentActivationEnabled(_voiceActivationPath + @"\UserPreferenceForAllApps");
            set => setAgentActivationEnabled(_voiceActivationPath + @"\UserPreferenceForAllApps", value);
        }

        public bool GetAllowAppToUseMicrophone(IMvaAppInfo app)
        {
            return getConsent(RegistryHive.CurrentUser, getAppMicrophoneConsentPath(app));
        }

        public void SetAllowAppToUseMicrophone(IMvaAppInfo app, bool value)
        {
            setConsent(RegistryHive.CurrentUser, getAppMicrophoneConsentPath(app), value);
        }

        public bool GetVoiceActivation(IMvaAppInfo app)
        {
            return getAgentActivationEnabled(getAppVoiceActivationPath(app));
        }

        public void SetVoiceActivation(IMvaAppInfo app, bool value)
        {
            setAgentActivationEnabled(getAppVoiceActivationPath(app), value);
        }

        /// <summary>
        /// Packaged apps are listed under their package family name, the AUMID before "!".
        /// </summary>
        private string getAppMicrophoneConsentPath(IMvaAppInfo app)
        {
            // For example, "Vendor.App_1a2b3c!App" becomes key microphone\Vendor.App_1a2b3c. An
            // AUMID without "!" is used whole, because Split then returns one element.
            return _microphoneConsentPath + "\\" + app.ApplicationUserModelId.Split('!')[0];
        }

        private string getAppVoiceActivationPath(IMvaAppInfo app)
        {
            // Unlike the microphone path, this keeps the full AUMID, including the part after "!".
            return _voiceActivationPath + @"\UserPreferenceForApps\" + app.ApplicationUserModelId;
        }

        private bool getConsent(RegistryHive registryHive, string keyPath)
        {
            // The comparison is exact and case-sensitive. "Deny", any other string, a non-string
            // value (which "as" turns into null) and a missing value all read as false.
            return _registryService.GetValue(registryHive, keyPath, _consentValueName) as string == "Allow";
        }

        private void setConsent(RegistryHive registryHive, string keyPath, bool value)
        {
            createKeyIfMissing(registryHive, keyPath);
            _registryService.SetValue(registryHive, keyPath, _consentValueName, value ? "Allow" : "Deny", RegistryValueKind.String);
        }

        private bool getAgentActivationEnabled(string keyPath)
        {
            // The type is checked first, so a value of another kind, such as the string "1", reads
            // as false instead of being misread.
            if (_registryService.GetKeyValueType(RegistryHive.CurrentUser, keyPath, _agentActivationEnabledValueName) != RegistryValueKind.DWord)
            {
                return false;
            }

            // A DWORD comes back as a boxed int. Only 1 reads as true; 0 and any other number read
            // as false.
            return _registryService.GetValue(RegistryHive.CurrentUser, keyPath, _agentActivationEnabledValueName) as int? == 1;
        }

        private void setAgentActivationEnabled(string keyPath, bool value)
        {
            createKeyIfMissing(RegistryHive.CurrentUser, keyPath);
            // Writes 1 or 0 as a DWORD, which is exactly what the getter's type check accepts.
            _registryService.SetValue(RegistryHive.CurrentUser, keyPath, _agentActivationEnabledValueName, value ? 1 : 0, RegistryValueKind.DWord);
        }

        private void createKeyIfMissing(RegistryHive registryHive, string keyPath)
        {
            if (!_registryService.KeyExists(registryHive, keyPath))
            {
                _registryService.CreateKey(registryHive, keyPath);
            }
        }
    }
}
