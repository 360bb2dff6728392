using MvaAppApiShared.Settings;

namespace MvaAppApiShared.Services
{
    /// <summary>
    /// A model is invalid when it lacks a field of the AAR config line, or when a field holds a
    /// comma, which would split the line into more than its five fields.
    /// </summary>
    public class KeywordActivationModelHelper : IKeywordActivationModelHelper
    {
        public bool IsKeywordActivationModelInvalid(KeywordActivationModel keywordActivationModel)
        {
            return keywordActivationModel == null
                || isConfigLineFieldInvalid(keywordActivationModel.DisplayName)
                || isConfigLineFieldInvalid(keywordActivationModel.Guid)
                || keywordActivationModel.CultureInfo == null;
        }

        private bool isConfigLineFieldInvalid(string field)
        {
            return string.IsNullOrEmpty(field) || field.Contains(",");
        }
    }
}
