/*
 * Exposes a user name as a string.
 */
namespace MvaAppNetFrameworkShared.Services
{
    public interface IOsInfo
    {
        string UserName { get; }
    }
}
