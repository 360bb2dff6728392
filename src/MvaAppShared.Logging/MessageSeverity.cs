/*
 * Declared in order Debug=0 to Critical=3; Log calls default to Debug.
 */
namespace MvaAppShared.Logging
{
    public enum MessageSeverity
    {
        Debug,
        Warning,
        Error,
        Critical
    }
}
