/*
 * An audio endpoint's name, GUID, flow direction and state; AudioDevice fills these from an NAudio
 * MMDevice.
 */
using System;
using NAudio.CoreAudioApi;

namespace MvaAppNetFrameworkShared.Models
{
    public interface IAudioDevice
    {
        string FriendlyName { get; }

        Guid Guid { get; }

        DataFlow DataFlow { get; }

        DeviceState DeviceState { get; }
    }
}
