/*
 * Reads and rewrites the app-to-model assignments kept as lines of the AAR config file. It exposes
 * the file's path, whether it exists and whether its use is forced.
 */
using MvaAppNetFrameworkShared.Models;
using System.Collections.Generic;

namespace MvaAppNetFrameworkShared.Services
{
    public interface IAarConfigService
    {
        bool IsAarConfigUseForced { get; set; }

        bool DoesAarConfigFileExist { get; }

        string AarConfigFilePath { get; }

        IEnumerable<MvaAppConfiguration> ReadCurrentConfiguration();

        void UpdateKeywordActivationModels(IEnumerable<MvaAppConfiguration> appConfigurations);
    }
}
