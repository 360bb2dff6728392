/*
 * An app's AUMID, which the privacy and config code key on, and its name.
 */
namespace MvaAppApiShared.Info
{
    public interface IMvaAppInfo
    {
        string ApplicationUserModelId { get; }

        string ApplicationName { get; }
    }
}
