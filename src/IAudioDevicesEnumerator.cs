/*
 * Lists audio endpoints for one data flow: either the default endpoint for each role, or all
 * endpoints in the given states.
 */
using MvaAppNetFrameworkShared.Models;
using NAudio.CoreAudioApi;
using System.Collections.Generic;

namespace MvaAppNetFrameworkShared.Services
{
    public interface IAudioDevicesEnumerator
    {
        IEnumerable<DefaultAudioDevice> GetDefaultDevices(DataFlow dataFlow);

        IEnumerable<IAudioDevice> GetAudioDevices(DataFlow dataFlow, DeviceState deviceState);
    }
}
