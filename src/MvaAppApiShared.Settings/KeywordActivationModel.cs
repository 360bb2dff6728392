using System.Globalization;

namespace MvaAppApiShared.Settings
{
    /// <summary>
    /// A wake-word model; Guid is kept as the string the AAR config file and the registry hold.
    /// </summary>
    public class KeywordActivationModel
    {
        public string DisplayName { get; set; }

        public string Guid { get; set; }

        public CultureInfo CultureInfo { get; set; }
    }
}
