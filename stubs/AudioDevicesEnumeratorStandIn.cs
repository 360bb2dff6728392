// Stand-in for the Windows audio endpoints (MMDeviceEnumerator), which this machine lacks: it
// lists the devices its caller gives it.
using MvaAppNetFrameworkShared.Models;
using MvaAppNetFrameworkShared.Services;
using NAudio.CoreAudioApi;
using System.Collections.Generic;
using System.Linq;

namespace MvaAppNetFrameworkShared.Stubs
{
    public class AudioDevicesEnumeratorStandIn : IAudioDevicesEnumerator
    {
        private readonly StandInAudioDevice[] _devices;

        public AudioDevicesEnumeratorStandIn(params StandInAudioDevice[] devices)
        {
            _devices = devices;
        }

        /// <summary>
        /// Roles set on several devices of one flow list each device, unlike Windows, which has one
        /// default per flow and role.
        /// </summary>
        public IEnumerable<DefaultAudioDevice> GetDefaultDevices(DataFlow dataFlow)
        {
            return _devices
                .Where(device => device.DataFlow == dataFlow)
                .SelectMany(device => device.DefaultRoles.Select(role => new DefaultAudioDevice { AudioDevice = device, Role = role }));
        }

        public IEnumerable<IAudioDevice> GetAudioDevices(DataFlow dataFlow, DeviceState deviceState)
        {
            return _devices.Where(device =>
                (dataFlow == DataFlow.All || device.DataFlow == dataFlow) && (device.DeviceState & deviceState) != 0);
        }
    }
}
