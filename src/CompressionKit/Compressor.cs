using System.IO.Compression;
using TELTATRO.CoreKit;

namespace TELTATRO.CompressionKit
{
    public static class Compressor
    {
        /// <summary>
        /// Extracts a zip archive (an .oxt is one) into the folder, which is created.
        /// </summary>
        public static void Decompress(IUrl archive, IUrl folder)
        {
            ZipFile.ExtractToDirectory(archive.ToFileSystemPath(), folder.ToFileSystemPath());
        }
    }
}
