/*
 * Device-wide, all-apps and per-app switches for the microphone and voice activation, as booleans.
 * PrivacySettingsService stores them in the registry and keys each app by its
 * ApplicationUserModelId.
 */
using MvaAppApiShared.Info;

namespace MvaAppNetFrameworkShared.Services
{
    public interface IPrivacySettingsService
    {
        bool MicrophoneAccessForThisDevice { get; set; }

        bool AllowAppsToAccessYourMicrophone { get; set; }

        bool AllowAppsToUseVoiceActivation { get; set; }

        bool GetAllowAppToUseMicrophone(IMvaAppInfo app);

        void SetAllowAppToUseMicrophone(IMvaAppInfo app, bool value);

        bool GetVoiceActivation(IMvaAppInfo app);

        void SetVoiceActivation(IMvaAppInfo app, bool value);
    }
}
