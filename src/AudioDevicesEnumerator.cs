/*
 * Wraps NAudio's MMDeviceEnumerator for lookups of endpoints. Each call creates its own enumerator
 * and disposes it before returning, and wraps every endpoint it finds in an AudioDevice.
 */
using MvaAppNetFrameworkShared.Models;
using NAudio.CoreAudioApi;
using System;
using System.Collections.Generic;
using System.Linq;

namespace MvaAppNetFrameworkShared.Services
{
    public class AudioDevicesEnumerator : IAudioDevicesEnumerator
    {
        /// <summary>
        /// One entry per role that has a default endpoint, so one device may be listed several
        /// times.
        /// </summary>
        public IEnumerable<DefaultAudioDevice> GetDefaultDevices(DataFlow dataFlow)
        {
            using (var enumerator = new MMDeviceEnumerator())
            {
                // ToArray runs the lazy query inside the using block; without it, the roles would
                // be enumerated after the enumerator is disposed.
                return Enum.GetValues(typeof(Role)).Cast<Role>()
                    .Where(role => enumerator.HasDefaultAudioEndpoint(dataFlow, role))
                    .Select(role => new DefaultAudioDevice
                    {
                        AudioDevice = new AudioDevice(enumerator.GetDefaultAudioEndpoint(dataFlow, role)),
                        Role = role
                    })
                    .ToArray();
            }
        }

        public IEnumerable<IAudioDevice> GetAudioDevices(DataFlow dataFlow, DeviceState deviceState)
        {
            using (var enumerator = new MMDeviceEnumerator())
            {
                // The state is passed to NAudio as a mask. ToArray is needed here for the same
                // reason as in GetDefaultDevices.
                return enumerator.EnumerateAudioEndPoints(dataFlow, deviceState)
                    .Select(device => new AudioDevice(device))
                    .ToArray();
            }
        }
    }
}
