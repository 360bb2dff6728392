// Stand-in for one Windows audio endpoint, for AudioDevicesEnumeratorStandIn: its caller sets
// what the endpoint is and the roles it is the default for.
using MvaAppNetFrameworkShared.Models;
using NAudio.CoreAudioApi;
using System;

namespace MvaAppNetFrameworkShared.Stubs
{
    public class StandInAudioDevice : IAudioDevice
    {
        public string FriendlyName { get; set; }

        public Guid Guid { get; set; }

        public DataFlow DataFlow { get; set; }

        public DeviceState DeviceState { get; set; }

        public Role[] DefaultRoles { get; set; } = new Role[0];
    }
}
