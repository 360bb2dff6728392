namespace MvaAppNetFrameworkShared.Services
{
    public interface IProcessHandler
    {
        /// <summary>
        /// Runs the program and waits for it; true when it exits with code 0.
        /// </summary>
        bool StartAndWait(string fileName, string arguments);
    }
}
