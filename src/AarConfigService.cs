/*
 * Keeps a plain-text file at a fixed path that maps applications to keyword activation models,
 * with one comma-separated line per application. ReadCurrentConfiguration reads every line and
 * parses it through processSingleApplicationLineFromAarConfig and readSingleAppFromAarConfigLine.
 * A configuration is kept only when its line is well formed and its application ID matches a known
 * application. UpdateKeywordActivationModels checks every model first and then rewrites the whole
 * file. IsAarConfigUseForced passes straight through to the per-user UseAarConfigFile registry
 * flag in KnownRegsHandler.
 */
using MvaAppNetFrameworkShared.Models;
using MvaAppApiShared.Services;
using MvaAppApiShared.Settings;
using MvaAppShared.Logging;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace MvaAppNetFrameworkShared.Services
{
    public class AarConfigService : IAarConfigService
    {
        private readonly ILoggerService _loggerService;
        private readonly IFileService _fileService;
        private readonly IRegistryService _registryService;
        private readonly IKeywordActivationModelHelper _keywordActivationModelHelper;
        private readonly IMvaApplicationInfoHolder _mvaApplicationInfoHolder;
        private readonly IKnownRegsHandler _knownRegsHandler;

        public AarConfigService(
            ILoggerService loggerService,
            IFileService fileService,
            IRegistryService registryService,
            IKeywordActivationModelHelper keywordActivationModelHelper,
            IMvaApplicationInfoHolder mvaApplicationInfoHolder,
            IKnownRegsHandler knownRegsHandler)
        {
            _loggerService = loggerService;
            _fileService = fileService;
            _registryService = registryService;
            _keywordActivationModelHelper = keywordActivationModelHelper;
            _mvaApplicationInfoHolder = mvaApplicationInfoHolder;
            _knownRegsHandler = knownRegsHandler;
        }

        /// <summary>
        /// No state is kept here; each get or set reads or writes the UseAarConfigFile registry
        /// value through KnownRegsHandler.
        /// </summary>
        public bool IsAarConfigUseForced
        {
            get => _knownRegsHandler.UseAarConfigFile;
            set => _knownRegsHandler.UseAarConfigFile = value;
        }

        public bool DoesAarConfigFileExist => _fileService.FileExists(AarConfigFilePath);

        public string AarConfigFilePath => @"C:\aarlog\aarconfig.txt";

        public IEnumerable<MvaAppConfiguration> ReadCurrentConfiguration()
        {
            _loggerService.Log($"{nameof(AarConfigService)}: reading current app-to-model configuration from AAR config file started", MessageSeverity.Debug);

            // A missing file yields null, while an existing file with no usable lines yields an
            // empty list, so callers must handle both results.
            if (!DoesAarConfigFileExist)
            {
                _loggerService.Log($"{nameof(AarConfigService)}: no AAR config file, cannot read current app-to-model configuration", MessageSeverity.Debug);
                return null;
            }

            var lines = _fileService.ReadAllLines(AarConfigFilePath);
            _loggerService.Log($"{nameof(AarConfigService)}: AAR config file:" + Environment.NewLine + string.Join(Environment.NewLine, lines), MessageSeverity.Debug);

            var configurationList = new List<MvaAppConfiguration>();

            // Bad lines are logged and skipped inside the helper, so one broken line never stops
            // the remaining lines from loading.
            foreach (var singleAppLine in lines)
            {
                processSingleApplicationLineFromAarConfig(singleAppLine, configurationList);
            }

            return configurationList;
        }

        /// <summary>
        /// Every model is checked before anything is written. If any one is invalid, the method
        /// logs and returns, and the file keeps its previous content.
        /// </summary>
        public void UpdateKeywordActivationModels(IEnumerable<MvaAppConfiguration> appConfigurations)
        {
            var keywordActivationModels = appConfigurations.Select(x => x.Model);
            foreach (var keywordActivationModel in keywordActivationModels)
            {
                if (_keywordActivationModelHelper.IsKeywordActivationModelInvalid(keywordActivationModel))
                {
                    _loggerService.Log("At least one of selected model is invalid - cannot update", MessageSeverity.Error);
                    return;
                }
            }
            updateConfigFile(appConfigurations);
        }

        private void updateConfigFile(IEnumerable<MvaAppConfiguration> appConfigurations)
        {
            _loggerService.Log($"{nameof(AarConfigService)}: updating AAR config file started", MessageSeverity.Debug);
            // CreateFile also creates the parent folder, which the WriteAllLines call below needs.
            if (!_fileService.FileExists(AarConfigFilePath))
            {
                _fileService.CreateFile(AarConfigFilePath);
            }

            var stringToWriteToFile = new List<string>();
            foreach (var config in appConfigurations)
            {
                stringToWriteToFile.Add(config.ToAarConfigLine());
            }

            // WriteAllLines replaces the whole file, so any configuration not passed in is dropped
            // from it.
            _fileService.WriteAllLines(AarConfigFilePath, stringToWriteToFile.ToArray());
            _loggerService.Log($"{nameof(AarConfigService)}: updating AAR config file finished", MessageSeverity.Debug);
        }

        private void processSingleApplicationLineFromAarConfig(string singleAppLine, List<MvaAppConfiguration> configurationList)
        {
            // Blank lines, such as a trailing empty line, are ignored without logging.
            if (string.IsNullOrEmpty(singleAppLine))
            {
                return;
            }

            var singleAppLineSplitted = singleAppLine.Split(new char[] { ',' });
            // A line must split into exactly five comma-separated fields. For example,
            // "Name,id,1033,app" has four fields and is rejected, and a field that itself contains
            // a comma changes the count.
            if (singleAppLineSplitted.Length != 5)
            {
                _loggerService.Log("AarConfigService: cannot read Keyword Activation Model for one of apps", MessageSeverity.Error);
                return;
            }

            // Any exception from parsing, such as a non-numeric locale field or a culture number
            // that does not exist, is caught here and the line is skipped.
            try
            {
                readSingleAppFromAarConfigLine(singleAppLineSplitted, configurationList);
            }
            catch
            {
                _loggerService.Log($"Invalid line in AAR config file: {singleAppLine}", MessageSeverity.Error);
            }
        }

        private void readSingleAppFromAarConfigLine(string[] lineData, List<MvaAppConfiguration> configurationList)
        {
            // Field 0 is the display name, field 1 the model GUID, and field 2 a numeric culture
            // identifier such as 1033 for en-US. Passing false for useUserOverride ignores user
            // changes to that culture's settings.
            var keywordActivationModel = new KeywordActivationModel
            {
                DisplayName = lineData[0],
                Guid = lineData[1],
                CultureInfo = new CultureInfo(int.Parse(lineData[2]), false)
            };

            // Field 3 must equal an ApplicationUserModelId exactly, with case-sensitive
            // comparison, and the first match wins.
            var appInfo = _mvaApplicationInfoHolder.MvaAppInfos.FirstOrDefault(x => x.ApplicationUserModelId == lineData[3]);
            if (appInfo == null)
            {
                _loggerService.Log("Unrecognized application found in AAR config!", MessageSeverity.Error);
                return;
            }

            configurationList.Add(new MvaAppConfiguration
            {
                Application = appInfo,
                Model = keywordActivationModel
            });
        }
    }
}
