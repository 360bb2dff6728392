/*
 * Wraps System.IO file and directory calls behind IFileService, adding debug, warning and error
 * logging prefixed with the class name. Most public methods pass straight through to File or
 * Directory. The composite ones build on each other: CreateFile calls CreateDirectory,
 * CopyDirectory recurses through copyAllDirectoryFiles, copySubdirs and CopyFile, and
 * DeleteDirectory recurses through deleteAllFilesFromDirectory, deleteSubdirs and DeleteFile.
 * Exceptions from the framework calls are not caught in this class and reach the caller.
 */
using MvaAppShared.Logging;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;

namespace MvaAppNetFrameworkShared.Services
{
    public class FileService : IFileService
    {
        private readonly ILoggerService _loggerService;

        public FileService(ILoggerService loggerService)
        {
            _loggerService = loggerService;
        }

        public void AppendAllLines(
            string filePath,
            IEnumerable<string> lines)
        {
            File.AppendAllLines(filePath, lines);
        }

        /// <summary>
        /// Appends the text exactly as given and creates the file if it is absent. No line
        /// terminator is added, so callers must supply their own.
        /// </summary>
        public void AppendLine(
            string filePath,
            string text)
        {
            File.AppendAllText(filePath, text);
        }

        public void CreateDirectory(string directoryPath)
        {
            logDebug($"creating directory {directoryPath}");
            Directory.CreateDirectory(directoryPath);
            logDebug($"directory {directoryPath} created");
        }

        /// <summary>
        /// The parent folder is created first because File.Create fails when it is missing;
        /// Directory.CreateDirectory does nothing if the folder already exists.
        /// </summary>
        public void CreateFile(string filePath)
        {
            logDebug($"creating new file: {filePath}");
            var directoryPath = Path.GetDirectoryName(filePath);
            CreateDirectory(directoryPath);
            // File.Create returns an open stream, and disposing it releases the handle so later
            // reads or writes can open the new, empty file. An existing file at the same path is
            // truncated to zero length.
            using (var file = File.Create(filePath, 1024, FileOptions.None))
            {
                file.Close();
            }
            logDebug($"file {filePath} created");
        }

        /// <summary>
        /// Recursive copy. The skip list applies to the files of every subfolder too.
        /// </summary>
        public void CopyDirectory(
            string sourcePath,
            string destinationPath,
            params string[] extensionsToSkip)
        {
            var sourceDirectory = new DirectoryInfo(sourcePath);

            if (!sourceDirectory.Exists)
            {
                logError($"directory {sourcePath} does not exist and cannot be copied");
                return;
            }

            CreateDirectory(destinationPath);
            // Files are copied before subfolders. Each subfolder goes back through CopyDirectory,
            // so the same skip list applies at every depth.
            copyAllDirectoryFiles(sourceDirectory, destinationPath, extensionsToSkip);
            copySubdirs(sourceDirectory, destinationPath, extensionsToSkip);
        }

        public void CopyFile(
            string sourcePath,
            string destinationPath)
        {
            logDebug($"copying file {sourcePath} to {destinationPath}");
            // File.Copy without an overwrite flag throws IOException if the destination file
            // already exists, which also stops a CopyDirectory partway through.
            File.Copy(sourcePath, destinationPath);
            logDebug($"file {sourcePath} copied to {destinationPath}");
        }

        public void DeleteDirectory(string directoryPath)
        {
            logDebug($"deleting directory: {directoryPath}");
            if (!Directory.Exists(directoryPath))
            {
                logDebug($"directory {directoryPath} does not exist - no need to delete");
                return;
            }

            var directory = new DirectoryInfo(directoryPath);
            // Directory.Delete without its recursive flag removes only an empty folder. Files and
            // then subfolders are therefore removed first, depth-first through DeleteDirectory.
            deleteAllFilesFromDirectory(directory);
            deleteSubdirs(directory);
            Directory.Delete(directoryPath);
            logDebug($"directory {directoryPath} deleted");
        }

        public void DeleteFile(string filePath)
        {
            logDebug($"deleting file: {filePath}");
            if (!File.Exists(filePath))
            {
                logDebug($"file {filePath} does not exist - no need to delete");
                return;
            }

            File.Delete(filePath);
            logDebug($"file {filePath} deleted");
        }

        public bool FileExists(string filePath)
        {
            return File.Exists(filePath);
        }

        public string[] GetDirectories(string directoryPath)
        {
            return Directory.GetDirectories(directoryPath);
        }

        public string[] GetFiles(string directoryPath)
        {
            return Directory.GetFiles(directoryPath);
        }

        public bool DirectoryExists(string directoryPath)
        {
            return Directory.Exists(directoryPath);
        }

        public string[] ReadAllLines(string filePath)
        {
            return File.ReadAllLines(filePath);
        }

        public void WriteAllLines(string filePath, string[] content)
        {
            File.WriteAllLines(filePath, content);
        }

        /// <summary>
        /// File.GetAttributes throws when nothing exists at the path, so a missing path does not
        /// return false.
        /// </summary>
        public bool IsDirectory(string path)
        {
            return File.GetAttributes(path).HasFlag(FileAttributes.Directory);
        }

        /// <summary>
        /// Returns null for a missing file. Otherwise the four file version parts are copied in
        /// order, so a file versioned 10.0.19041.1 gives Version(10, 0, 19041, 1).
        /// </summary>
        public Version FileVersion(string path)
        {
            if (!FileExists(path))
            {
                logWarning($"Cannot get version of file {path} because file does not exist!");
                return null;
            }

            var fileVersionInfo = FileVersionInfo.GetVersionInfo(path);
            return new Version(
                fileVersionInfo.FileMajorPart,
                fileVersionInfo.FileMinorPart,
                fileVersionInfo.FileBuildPart,
                fileVersionInfo.FilePrivatePart);
        }

        private void copyAllDirectoryFiles(
            DirectoryInfo directory,
            string destinationPath,
            params string[] extensionsToSkip)
        {
            foreach (FileInfo fileInfo in directory.GetFiles())
            {
                // Path.GetExtension includes the leading dot and Equals is case-sensitive. A skip
                // entry of ".log" therefore skips "trace.log", but not "trace.LOG", and an entry
                // of "log" without the dot skips nothing.
                if (extensionsToSkip.Any(extension => extension.Equals(Path.GetExtension(fileInfo.FullName))))
                {
                    logDebug($"skipping copying file: {fileInfo.FullName} because of it's extension");
                    continue;
                }

                // The copy keeps the file name and is placed directly in the destination folder.
                CopyFile(fileInfo.FullName, Path.Combine(destinationPath, fileInfo.Name));
            }
        }

        private void copySubdirs(
            DirectoryInfo directory,
            string destinationPath,
            string[] extensionsToSkip)
        {
            foreach (DirectoryInfo subDirectory in directory.GetDirectories())
            {
                CopyDirectory(subDirectory.FullName, Path.Combine(destinationPath, subDirectory.Name), extensionsToSkip);
            }
        }

        private void deleteAllFilesFromDirectory(DirectoryInfo directory)
        {
            foreach (FileInfo fileInfo in directory.GetFiles())
            {
                DeleteFile(fileInfo.FullName);
            }
        }

        private void deleteSubdirs(DirectoryInfo directory)
        {
            foreach (DirectoryInfo subDirectory in directory.GetDirectories())
            {
                DeleteDirectory(subDirectory.FullName);
            }
        }

        private void logDebug(string message)
        {
            logMessage(message, MessageSeverity.Debug);
        }

        private void logError(string message)
        {
            logMessage(message, MessageSeverity.Error);
        }

        private void logWarning(string message)
        {
            logMessage(message, MessageSeverity.Warning);
        }

        /// <summary>
        /// Every message is prefixed with "FileService: " so this class's entries can be picked out
        /// of the shared log.
        /// </summary>
        private void logMessage(string message, MessageSeverity messageSeverity)
        {
            _loggerService.Log($"{nameof(FileService)}: {message}", messageSeverity);
        }
    }
}
