/*
 * Groups a set of app configurations with a flag for production apps.
 */
using System.Collections.Generic;

namespace MvaAppNetFrameworkShared.Models
{
    public class AppConfigurationContext
    {
        public bool UseProductionApps { get; set; }

        public IEnumerable<MvaAppConfiguration> AppsConfiguration { get; set; }
    }
}
