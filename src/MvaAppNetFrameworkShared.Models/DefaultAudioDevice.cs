using NAudio.CoreAudioApi;

namespace MvaAppNetFrameworkShared.Models
{
    /// <summary>
    /// The default endpoint for one role.
    /// </summary>
    public class DefaultAudioDevice
    {
        public IAudioDevice AudioDevice { get; set; }

        public Role Role { get; set; }
    }
}
