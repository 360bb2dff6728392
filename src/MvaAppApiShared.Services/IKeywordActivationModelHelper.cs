/*
 * Tells whether a keyword activation model can be written as a config line.
 */
using MvaAppApiShared.Settings;

namespace MvaAppApiShared.Services
{
    public interface IKeywordActivationModelHelper
    {
        bool IsKeywordActivationModelInvalid(KeywordActivationModel keywordActivationModel);
    }
}
