using System.IO;
using System.IO.Compression;

namespace Brimeto.LANMEREX.FileFlipper.Utilities.WPF
{
    /// <summary>
    /// File utilities of the WPF platform
    /// </summary>
    public class FileUtils : FileUtilsBase
    {
        /// <summary>
        /// Extracts a zip (DSZ) file into the folder, emptied first.
        /// </summary>
        /// <param name="zipFilePath">zip file</param>
        /// <param name="folderPath">folder to extract to</param>
        public static void UnZipFile(string zipFilePath, string folderPath)
        {
            // Emptying the folder first keeps files from an earlier extraction out of the result.
            // ExtractToDirectory would throw if a file already existed there.
            if (Directory.Exists(folderPath))
            {
                Directory.Delete(folderPath, true);
            }
            ZipFile.ExtractToDirectory(zipFilePath, folderPath);
        }
    }
}
