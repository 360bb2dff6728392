/*
 * Checks FileService's directory copy with an excluded extension, tree deletion and file creation,
 * and a ZipService round trip, all under the sandbox's working directory.
 */
using MvaAppNetFrameworkShared.Services;
using System.IO;
using Xunit;

namespace MvaAppNetFrameworkShared.Tests
{
    public class FileAndZipServiceTests : TestSandbox
    {
        [Fact]
        public void CopyDirectorySkipsTheExtensionInEverySubfolderAndDeleteDirectoryRemovesTheTree()
        {
            Directory.CreateDirectory(Path.Combine("source", "sub"));
            foreach (var file in new[] { "a.inf", "a.dll", Path.Combine("sub", "b.inf"), Path.Combine("sub", "b.dll") })
            {
                File.WriteAllText(Path.Combine("source", file), file);
            }

            // The third argument names the extension to leave out.
            _fileService.CopyDirectory("source", "copy", ".dll");

            Assert.Equal(new[] { Path.Combine("copy", "a.inf") }, Directory.GetFiles("copy"));
            // The subfolder's DLL is skipped too, so the exclusion applies at every depth.
            Assert.Equal(new[] { Path.Combine("copy", "sub", "b.inf") }, Directory.GetFiles(Path.Combine("copy", "sub")));

            // The source still holds files and a subfolder, so deletion must be recursive.
            _fileService.DeleteDirectory("source");
            Assert.False(Directory.Exists("source"));
        }

        [Fact]
        public void CreateFileMakesItsMissingFolder()
        {
            var path = Path.Combine("new", "folder", "file.txt");

            _fileService.CreateFile(path);

            // Both missing folders are made and the file is created empty.
            Assert.Equal(0, new FileInfo(path).Length);
        }

        [Fact]
        public void ZipOfAFolderExtractsBackToTheSameFiles()
        {
            Directory.CreateDirectory(Path.Combine("dump", "sub"));
            File.WriteAllText(Path.Combine("dump", "sub", "log.txt"), "logged");
            var zipService = new ZipService(this);

            zipService.CreateFromDirectory("dump", "dump.zip");
            zipService.ExtractToDirectory("dump.zip", "extracted");

            // The nested subfolder and the file's text survive the round trip.
            Assert.Equal("logged", File.ReadAllText(Path.Combine("extracted", "sub", "log.txt")));
        }
    }
}
