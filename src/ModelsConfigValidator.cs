/*
 * Checks a set of app configurations against a fixed sequence of rules, after first logging the
 * whole set, and can log an error for each rule that fails. ValidateModelsConfiguration chains the
 * private checks in this order: no null Application, unique ApplicationUserModelId, a Model the
 * keyword-activation helper does not reject, no two configs sharing a model Guid, and one culture
 * LCID across all models. The configs sequence is enumerated many times across these checks rather
 * than read once.
 */
using MvaAppNetFrameworkShared.Models;
using MvaAppApiShared.Services;
using MvaAppShared.Logging;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace MvaAppNetFrameworkShared.Services
{
    public class ModelsConfigValidator : IModelsConfigValidator
    {
        private readonly ILoggerService _loggerService;
        private readonly IKeywordActivationModelHelper _keywordActivationModelHelper;

        public ModelsConfigValidator(ILoggerService loggerService, IKeywordActivationModelHelper keywordActivationModelHelper)
        {
            _loggerService = loggerService;
            _keywordActivationModelHelper = keywordActivationModelHelper;
        }

        /// <summary>
        /// Passing logError as false suppresses only the error entries, since logConfig always
        /// writes the set. The result is true only if all five checks pass.
        /// </summary>
        public bool ValidateModelsConfiguration(IEnumerable<MvaAppConfiguration> configs, bool logError = true)
        {
            logConfig(configs);
            // Order matters: the null Application check must pass before checks that read
            // Application, and && stops at the first failure. An empty set passes every check.
            return validateForAppInfoNulls(configs, logError)
                && validateAppsDuplication(configs, logError)
                && validateAppsByModels(configs, logError)
                && validateIfAppsDoNotUseDuplicatedModels(configs, logError)
                && validateIfAppsDoNotUseMixedLanguages(configs, logError);
        }

        private void logConfig(IEnumerable<MvaAppConfiguration> configs)
        {
            _loggerService.Log($"Checking config:{Environment.NewLine}{string.Join(Environment.NewLine, configs)}");
        }

        private bool validateForAppInfoNulls(IEnumerable<MvaAppConfiguration> configs, bool logError = true)
        {
            if (configs.Any(x => x.Application == null))
            {
                if (logError) _loggerService.Log("At least one app config has null Application property", MessageSeverity.Error);
                return false;
            }
            return true;
        }

        private bool validateAppsDuplication(IEnumerable<MvaAppConfiguration> configs, bool logError)
        {
            foreach (var config in configs)
            {
                // Each config's AUMID is counted against the whole set, so the work grows
                // quadratically. With AUMIDs "a", "b", "a", the first config already counts 2 and
                // the check fails. Two null AUMIDs also compare equal under string ==, so they
                // count as duplicates too.
                if (isAppDuplicatedInConfigs(configs, config.Application.ApplicationUserModelId))
                {
                    if (logError) _loggerService.Log("At least two applications with duplicated AUMID found in configuration.", MessageSeverity.Error);
                    return false;
                }
            }
            return true;
        }

        private bool isAppDuplicatedInConfigs(IEnumerable<MvaAppConfiguration> configs, string aumid)
        {
            return configs.Count(x => x.Application.ApplicationUserModelId == aumid) > 1;
        }

        private bool validateAppsByModels(IEnumerable<MvaAppConfiguration> configToCheck, bool logError)
        {
            bool isValid = true;
            // Unlike the duplicate checks, this loop keeps going after a failure, so each rejected
            // model gets its own log entry.
            foreach (var singleAppConfig in configToCheck)
            {
                if (_keywordActivationModelHelper.IsKeywordActivationModelInvalid(singleAppConfig.Model))
                {
                    isValid = false;
                    if (logError) _loggerService.Log($"Application has wrong Keyword Activation Model: {singleAppConfig}", MessageSeverity.Error);
                }
            }
            return isValid;
        }

        private bool validateIfAppsDoNotUseDuplicatedModels(IEnumerable<MvaAppConfiguration> configs, bool logError)
        {
            bool isValid = true;

            // Collects configs already reported as part of a Guid group, so each shared group is
            // logged once. For example, three configs with Guid G produce one log entry listing
            // all three, and the second and third are then skipped through List.Contains.
            var alreadyValidatedApps = new List<MvaAppConfiguration>();

            foreach (MvaAppConfiguration singleAppConfig in configs)
            {
                if (isAppAlreadyValidated(alreadyValidatedApps, singleAppConfig))
                {
                    continue;
                }
                // Where is deferred, so Count, the string.Join in the log and AddRange each re-run
                // the filter over configs.
                var sameModelInConfigsCollection = configs.Where(x => x.Model.Guid == singleAppConfig.Model.Guid);
                if (sameModelInConfigsCollection.Count() > 1)
                {
                    isValid = false;
                    if (logError) _loggerService.Log($"At least two applications with same model GUID found in configuration:{Environment.NewLine}{string.Join(Environment.NewLine, sameModelInConfigsCollection) }", MessageSeverity.Error);
                }
                alreadyValidatedApps.AddRange(sameModelInConfigsCollection);
            }
            return isValid;
        }

        private bool validateIfAppsDoNotUseMixedLanguages(IEnumerable<MvaAppConfiguration> configs, bool logError)
        {
            // The first config's culture is the reference. With no configs it is null, but Skip(1)
            // then yields nothing, so the comparison lambda never runs and the check passes.
            CultureInfo expectedCultureInfo = configs.FirstOrDefault()?.Model.CultureInfo;
            if (doesAnyConfigHaveUnexpectedCultureInfo(configs.Skip(1), expectedCultureInfo))
            {
                if (logError) _loggerService.Log($"Missmatch in language found in configurations:{Environment.NewLine}{string.Join(Environment.NewLine, configs) }", MessageSeverity.Error);
                return false;
            }
            return true;
        }

        private bool doesAnyConfigHaveUnexpectedCultureInfo(IEnumerable<MvaAppConfiguration> configsToValidate, CultureInfo expectedCultureInfo)
        {
            // Cultures are compared by LCID rather than by CultureInfo instance.
            return configsToValidate.Where(x => x.Model.CultureInfo.LCID != expectedCultureInfo.LCID).Any();
        }

        private bool isAppAlreadyValidated(IEnumerable<MvaAppConfiguration> alreadyValidatedApps, MvaAppConfiguration singleAppConfig)
        {
            return alreadyValidatedApps.Contains(singleAppConfig);
        }
    }
}
