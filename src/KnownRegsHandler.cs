/*
 * Reads and writes a fixed set of Windows registry values through IRegistryService and exposes
 * each one as a property. The boolean getters follow one pattern: they return true only when the
 * value exists as a DWORD and holds the expected "on" number, and false for a missing key, a wrong
 * type or any other number. The setters write 1 or 0 as DWORDs (5/1 and 0/0 for the adapter
 * logging pair), creating the key first where needed. UseAarConfigFile is stored under
 * HKEY_CURRENT_USER, and every other value under HKEY_LOCAL_MACHINE.
 */
using MvaAppShared.Logging;
using Microsoft.Win32;

namespace MvaAppNetFrameworkShared.Services
{
    public class KnownRegsHandler : IKnownRegsHandler
    {
        /// <summary>
        /// Key paths are relative to the hive passed with each call.
        /// </summary>
        private const string _systemPoliciesPath = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Policies\System";
        private const string IntelKeywordDetectorAdapterPath = @"SOFTWARE\Intel\KeywordDetectorAdapter";
        private const string _voiceActivationPath = @"SOFTWARE\Microsoft\Speech_OneCore\Settings\VoiceActivation";
        private const string _oedParametersPath = @"SYSTEM\CurrentControlSet\Services\IntcOED\Parameters";
        private const string _camPath = @"SYSTEM\CurrentControlSet\Services\IntelAudioService";

        private readonly ILoggerService _loggerService;
        private readonly IRegistryService _registryService;

        public KnownRegsHandler(ILoggerService loggerService, IRegistryService registryService)
        {
            _loggerService = loggerService;
            _registryService = registryService;
        }

        public bool EnableLUA
        {
            get
            {
                // The type check comes first, so a value stored as a string or any other kind
                // reads as false instead of reaching the cast.
                if (_registryService.GetKeyValueType(
                       RegistryHive.LocalMachine,
                       _systemPoliciesPath,
                       _enableLuaValueName) != RegistryValueKind.DWord)
                {
                    return false;
                }

                // The "as int?" cast yields null when the value is absent or not boxed as an int,
                // and that case is treated as false.
                var currentEnableLuaRegValue = _registryService.GetValue(RegistryHive.LocalMachine, _systemPoliciesPath, _enableLuaValueName) as int?;
                if (currentEnableLuaRegValue == null)
                {
                    return false;
                }

                // Only exactly 1 means enabled; 0 or any other number, such as 2, reads as false.
                return currentEnableLuaRegValue == 1;
            }
            set
            {
                logDebug($"change EnableLUA value to {value} started");
                // A missing key is created so the following SetValue has a key to write into.
                if (!_registryService.KeyExists(RegistryHive.LocalMachine, _systemPoliciesPath))
                {
                    _registryService.CreateKey(RegistryHive.LocalMachine, _systemPoliciesPath);
                }

                _registryService.SetValue(
                    RegistryHive.LocalMachine,
                    _systemPoliciesPath,
                    _enableLuaValueName,
                    value ? 1 : 0,
                    RegistryValueKind.DWord);

                logDebug($"EnableLUA value changed to {value}");
            }
        }

        public bool IntelKeywordDetectorAdapter
        {
            get
            {
                // Both values must be DWORDs. If either is missing or has another type, adapter
                // logging reads as off.
                if (_isIntelKeywordDetectorAdapterTypeInvalid)
                {
                    return false;
                }

                var loggerLevelValue = getLoggerLevelRegValue();
                var logToFileValue = getLogToFileRegValue();

                if (loggerLevelValue != null && logToFileValue != null)
                {
                    // Logging counts as on only when LoggerLevel is 5 and LogToFile is 1 together.
                    // For example, LoggerLevel 3 with LogToFile 1 reads as false.
                    return loggerLevelValue == _loggerLevelOnValue && logToFileValue == _logToFileOnValue;
                }

                return false;
            }
            set
            {
                logDebug($"changing IntelKeywordDetectorAdapter regs values to {(value ? "enable" : "disable")} logging");
                if (!_registryService.KeyExists(RegistryHive.LocalMachine, IntelKeywordDetectorAdapterPath))
                {
                    _registryService.CreateKey(RegistryHive.LocalMachine, IntelKeywordDetectorAdapterPath);
                }

                // Enabling writes LoggerLevel 5 and LogToFile 1. Disabling writes 0 to both, so
                // the getter reads false afterwards.
                _registryService.SetValue(
                    RegistryHive.LocalMachine,
                    IntelKeywordDetectorAdapterPath,
                    _loggerLevelValueName,
                    value ? _loggerLevelOnValue : 0,
                    RegistryValueKind.DWord);

                _registryService.SetValue(
                    RegistryHive.LocalMachine,
                    IntelKeywordDetectorAdapterPath,
                    _logToFileValueName,
                    value ? _logToFileOnValue : 0,
                    RegistryValueKind.DWord);

                logDebug($"values of IntelKeywordDetectorAdapter regs changed to {(value ? "enable" : "disable")} logging");
            }
        }

        /// <summary>
        /// Per-user flag, which AarConfigService exposes as IsAarConfigUseForced.
        /// </summary>
        public bool UseAarConfigFile
        {
            get
            {
                if (_registryService.GetKeyValueType(
                    RegistryHive.CurrentUser,
                    _voiceActivationPath,
                    _useAarConfigFileValueName) != RegistryValueKind.DWord)
                {
                    return false;
                }

                var currentUseAarConfigFileRegValue = _registryService.GetValue(
                    RegistryHive.CurrentUser,
                    _voiceActivationPath,
                    _useAarConfigFileValueName) as int?;

                if (currentUseAarConfigFileRegValue == null)
                {
                    return false;
                }

                return currentUseAarConfigFileRegValue == 1;
            }
            set
            {
                logDebug($"changing {_useAarConfigFileValueName} value to {value}");
                if (!_registryService.KeyExists(RegistryHive.CurrentUser, _voiceActivationPath))
                {
                    _registryService.CreateKey(RegistryHive.CurrentUser, _voiceActivationPath);
                }

                _registryService.SetValue(
                    RegistryHive.CurrentUser,
                    _voiceActivationPath,
                    _useAarConfigFileValueName,
                    value ? 1 : 0,
                    RegistryValueKind.DWord);

                logDebug($"value of {_useAarConfigFileValueName} set to {value}");
            }
        }

        public bool EnableSecondStageDumps
        {
            get
            {
                if (_registryService.GetKeyValueType(
                       RegistryHive.LocalMachine,
                       _oedParametersPath,
                       _secondStageDumpRawDataValueName) != RegistryValueKind.DWord)
                {
                    return false;
                }

                var currentWOVDumpRawDataRegValue = _registryService.GetValue(RegistryHive.LocalMachine, _oedParametersPath, _secondStageDumpRawDataValueName) as int?;
                if (currentWOVDumpRawDataRegValue == null)
                {
                    return false;
                }

                return currentWOVDumpRawDataRegValue == 1;
            }
            set
            {
                logDebug($"changing {_secondStageDumpRawDataValueName} value to {value}");
                // This setter does not create the key. If the OED Parameters key is absent, an
                // error is logged and nothing is written.
                if (!_registryService.KeyExists(RegistryHive.LocalMachine, _oedParametersPath))
                {
                    _loggerService.Log($"Cannot set {_secondStageDumpRawDataValueName} - OED Parameters key does not exist!", MessageSeverity.Error);
                    return;
                }

                _registryService.SetValue(
                    RegistryHive.LocalMachine,
                    _oedParametersPath,
                    _secondStageDumpRawDataValueName,
                    value ? 1 : 0,
                    RegistryValueKind.DWord);

                logDebug($"value of {_secondStageDumpRawDataValueName} set to {value}");
            }
        }

        /// <summary>
        /// Read-only. It returns an empty string, never null, when the value is missing, is not a
        /// string type, or cannot be read as a string.
        /// </summary>
        public string IntelAudioServiceLocation
        {
            get
            {
                var valueType = _registryService.GetKeyValueType(
                    RegistryHive.LocalMachine,
                    _camPath,
                    _intelAudioServiceImagePathValueName);

                if(valueType != RegistryValueKind.ExpandString && valueType != RegistryValueKind.String)
                {
                    return string.Empty;
                }

                // Doubled backslashes are collapsed to single ones, so "C:\\Windows\\app.exe"
                // becomes "C:\Windows\app.exe".
                return (_registryService.GetValue(
                    RegistryHive.LocalMachine,
                    _camPath,
                    _intelAudioServiceImagePathValueName) as string)?.Replace(@"\\", @"\") ?? string.Empty;
            }
        }

        /// <summary>
        /// The value names and "on" numbers are expression-bodied properties that return the same
        /// constant on every read.
        /// </summary>
        private string _enableLuaValueName => "EnableLUA";

        private string _loggerLevelValueName => "LoggerLevel";

        private string _logToFileValueName => "LogToFile";

        private int _loggerLevelOnValue => 5;

        private int _logToFileOnValue => 1;

        private string _useAarConfigFileValueName => "UseAarConfigFile";

        private string _secondStageDumpRawDataValueName => "WOVDumpRawData";

        private string _intelAudioServiceImagePathValueName => "ImagePath";

        /// <summary>
        /// True when either adapter value is not a DWORD, including when it is absent.
        /// </summary>
        private bool _isIntelKeywordDetectorAdapterTypeInvalid
        {
            get
            {
                return _registryService.GetKeyValueType(
                    RegistryHive.LocalMachine,
                    IntelKeywordDetectorAdapterPath,
                    _loggerLevelValueName) != RegistryValueKind.DWord ||
                       _registryService.GetKeyValueType(
                    RegistryHive.LocalMachine,
                    IntelKeywordDetectorAdapterPath,
                    _logToFileValueName) != RegistryValueKind.DWord;
            }
        }

        private int? getLoggerLevelRegValue()
        {
            return _registryService.GetValue(
                RegistryHive.LocalMachine,
                IntelKeywordDetectorAdapterPath,
                _loggerLevelValueName) as int?;
        }

        private int? getLogToFileRegValue()
        {
            return _registryService.GetValue(
                RegistryHive.LocalMachine,
                IntelKeywordDetectorAdapterPath,
                _logToFileValueName) as int?;
        }

        /// <summary>
        /// Uses the logger overload that takes no severity argument, with the class name as a
        /// prefix.
        /// </summary>
        private void logDebug(string message)
        {
            _loggerService.Log($"{nameof(KnownRegsHandler)}: {message}");
        }
    }
}
