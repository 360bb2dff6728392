using MvaAppApiShared.Info;
using MvaAppApiShared.Settings;

namespace MvaAppNetFrameworkShared.Models
{
    /// <summary>
    /// One app and the wake-word model it is set to, as one line of the AAR config file holds it.
    /// </summary>
    public class MvaAppConfiguration
    {
        public IMvaAppInfo Application { get; set; }

        public KeywordActivationModel Model { get; set; }

        /// <summary>
        /// name,guid,LCID,AUMID,app name; the reader ignores the fifth field.
        /// </summary>
        public string ToAarConfigLine()
        {
            return string.Join(",", Model.DisplayName, Model.Guid, Model.CultureInfo.LCID, Application.ApplicationUserModelId, Application.ApplicationName);
        }

        public override string ToString()
        {
            return $"{Application?.ApplicationName} ({Application?.ApplicationUserModelId}): {Model?.DisplayName} {Model?.Guid} {Model?.CultureInfo?.Name}";
        }
    }
}
