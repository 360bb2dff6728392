/*
 * File system operations that the collectors and Main use. The single-file collector checks
 * FileExists and DirectoryExists before IsDirectory and the copy calls. The status collectors
 * append lines. Main creates and deletes the temporary dump folder.
 */
using System;
using System.Collections.Generic;

namespace MvaAppNetFrameworkShared.Services
{
    public interface IFileService
    {
        void AppendAllLines(string filePath, IEnumerable<string> lines);

        void AppendLine(string filePath, string text);

        void CreateDirectory(string directoryPath);

        void CreateFile(string filePath);

        /// <summary>
        /// No caller in this document passes any extensions.
        /// </summary>
        void CopyDirectory(string sourcePath, string destinationPath, params string[] extensionsToSkip);

        void CopyFile(string sourcePath, string destinationPath);

        void DeleteDirectory(string directoryPath);

        void DeleteFile(string filePath);

        bool FileExists(string filePath);

        string[] GetDirectories(string directoryPath);

        string[] GetFiles(string directoryPath);

        bool DirectoryExists(string directoryPath);

        string[] ReadAllLines(string filePath);

        void WriteAllLines(string filePath, string[] content);

        bool IsDirectory(string path);

        Version FileVersion(string path);
    }
}
