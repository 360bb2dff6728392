using MvaAppNetFrameworkShared.Models;
using NAudio.CoreAudioApi;
using System;

namespace MvaAppNetFrameworkShared.Services
{
    public class AudioDevice : IAudioDevice
    {
        private readonly MMDevice _device;

        public AudioDevice(MMDevice device)
        {
            _device = device;
        }

        public string FriendlyName => _device.FriendlyName;

        /// <summary>
        /// The endpoint ID has the form {0.0.1.00000000}.{guid}; the last part is the endpoint's
        /// GUID.
        /// </summary>
        public Guid Guid => new Guid(_device.ID.Substring(_device.ID.LastIndexOf('{')));

        public DataFlow DataFlow => _device.DataFlow;

        public DeviceState DeviceState => _device.State;
    }
}
