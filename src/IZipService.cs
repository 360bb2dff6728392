/*
 * Packs a directory into an archive and unpacks an archive into a directory; Main uses the packing
 * call for the dump.
 */
namespace MvaAppNetFrameworkShared.Services
{
    public interface IZipService
    {
        void CreateFromDirectory(string sourceDirectoryName, string destinationArchiveFileName);

        void ExtractToDirectory(string sourceArchiveFileName, string destinationDirectoryName);
    }
}
