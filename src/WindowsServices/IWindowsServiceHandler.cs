namespace MvaAppNetFrameworkShared.Services.WindowsServices
{
    public interface IWindowsServiceHandler
    {
        string ServiceFriendlyName { get; }

        bool IsServiceAvailable { get; }

        /// <summary>
        /// Only meaningful while IsServiceAvailable is true.
        /// </summary>
        IWindowsService Service { get; }
    }
}
