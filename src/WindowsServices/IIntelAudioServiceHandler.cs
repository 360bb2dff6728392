/*
 * Adds a file version to the common service handler contract.
 */
using System;

namespace MvaAppNetFrameworkShared.Services.WindowsServices
{
    public interface IIntelAudioServiceHandler : IWindowsServiceHandler
    {
        Version Version { get; }
    }
}
