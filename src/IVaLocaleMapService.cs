/*
 * Supplies the supported keyword activation models and one boolean read about IOCTL registry
 * devices.
 */
using MvaAppApiShared.Settings;
using System.Collections.Generic;

namespace MvaAppNetFrameworkShared.Services
{
    public interface IVaLocaleMapService
    {
        IEnumerable<KeywordActivationModel> GetSupportedModels();

        bool IsSingleDevicePresentInIoctlReg { get; }
    }
}
