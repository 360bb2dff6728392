/*
 * Zips and unzips folders with System.IO.Compression.ZipFile, logging a debug line before and
 * after each call. Failures from ZipFile are not caught and reach the caller, so no "finished"
 * line is logged for a failed call.
 */
using MvaAppShared.Logging;
using System.IO.Compression;

namespace MvaAppNetFrameworkShared.Services
{
    public class ZipService : IZipService
    {
        private readonly ILoggerService _loggerService;

        public ZipService(ILoggerService loggerService)
        {
            _loggerService = loggerService;
        }

        public void CreateFromDirectory(string sourceDirectoryName, string destinationArchiveFileName)
        {
            logDebug($"{nameof(CreateFromDirectory)}: source: {sourceDirectoryName} destination: {destinationArchiveFileName}");
            // Optimal compression favours smaller size over speed. With includeBaseDirectory set
            // to false, entries are stored relative to the folder, so the archive holds the
            // folder's contents rather than the folder itself.
            ZipFile.CreateFromDirectory(sourceDirectoryName, destinationArchiveFileName, CompressionLevel.Optimal, false);
            logDebug($"{nameof(CreateFromDirectory)}: source: {sourceDirectoryName} destination: {destinationArchiveFileName} finished");
        }

        public void ExtractToDirectory(string sourceArchiveFileName, string destinationDirectoryName)
        {
            logDebug($"{nameof(ExtractToDirectory)}: source: {sourceArchiveFileName} destination: {destinationDirectoryName}");
            // This overload does not overwrite: it throws if a file being extracted already exists
            // in the destination.
            ZipFile.ExtractToDirectory(sourceArchiveFileName, destinationDirectoryName);
            logDebug($"{nameof(ExtractToDirectory)}: source: {sourceArchiveFileName} destination: {destinationDirectoryName} finished");
        }

        private void logDebug(string message)
        {
            // GetType().Name gives the runtime type, so a derived class's name would appear in the
            // prefix.
            _loggerService.Log($"{GetType().Name}: {message}", MessageSeverity.Debug);
        }
    }
}
