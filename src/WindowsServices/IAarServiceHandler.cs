/*
 * A distinct interface for the AAR service handler, with no members beyond IWindowsServiceHandler.
 */
namespace MvaAppNetFrameworkShared.Services.WindowsServices
{
    public interface IAarServiceHandler : IWindowsServiceHandler
    {
    }
}
