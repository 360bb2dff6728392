/*
 * Returns whether a set of app configurations is valid; logError defaults to true.
 */
using MvaAppNetFrameworkShared.Models;
using System.Collections.Generic;

namespace MvaAppNetFrameworkShared.Services
{
    public interface IModelsConfigValidator
    {
        bool ValidateModelsConfiguration(IEnumerable<MvaAppConfiguration> configs, bool logError = true);
    }
}
