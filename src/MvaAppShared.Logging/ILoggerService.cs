namespace MvaAppShared.Logging
{
    /// <summary>
    /// Handed in by the library's caller; every service logs through it.
    /// </summary>
    public interface ILoggerService
    {
        void Log(string message, MessageSeverity severity = MessageSeverity.Debug);
    }
}
