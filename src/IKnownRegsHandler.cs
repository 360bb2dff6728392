/*
 * Registry flags read and written as booleans, plus the location that IntelAudioServiceHandler
 * passes to FileVersion.
 */
namespace MvaAppNetFrameworkShared.Services
{
    public interface IKnownRegsHandler
    {
        bool EnableLUA { get; set; }

        bool IntelKeywordDetectorAdapter { get; set; }

        bool UseAarConfigFile { get; set; }

        bool EnableSecondStageDumps { get; set; }

        string IntelAudioServiceLocation { get; }
    }
}
