using System;
using System.IO;
using System.Linq;

namespace TELTATRO.CoreKit
{
    public enum FileTreeOperation
    {
        NoRecurse,
        Recursive
    }

    public class FileSystem
    {
        public static FileSystem Shared { get; } = new FileSystem();

        /// <summary>
        /// Creates the folder and its parents; false when that fails.
        /// </summary>
        public bool TryCreateDirectory(IUrl folder)
        {
            try
            {
                Directory.CreateDirectory(folder.ToFileSystemPath());
                return true;
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
            {
                return false;
            }
        }

        /// <summary>
        /// The direct subfolders, in name order.
        /// </summary>
        public UrlList CollectFolders(IUrl folder)
        {
            return ToUrlList(Directory.GetDirectories(folder.ToFileSystemPath()));
        }

        /// <summary>
        /// The files that match any of the patterns joined by ";" ("*.oxt;*.zip"), in path order;
        /// empty when the folder does not exist.
        /// </summary>
        public UrlList CollectFiles(IUrl folder, string patterns, FileTreeOperation operation)
        {
            string path = folder.ToFileSystemPath();
            if (!Directory.Exists(path))
            {
                return new UrlList();
            }
            var option = operation == FileTreeOperation.Recursive ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly;
            return ToUrlList(patterns.Split(';').SelectMany(pattern => Directory.GetFiles(path, pattern, option)).Distinct());
        }

        /// <summary>
        /// Every file below the folder.
        /// </summary>
        public UrlList CollectFiles(IUrl folder)
        {
            return CollectFiles(folder, "*", FileTreeOperation.Recursive);
        }

        /// <summary>
        /// The first file of that name below the folder, or null.
        /// </summary>
        public IUrl FindFirstFile(IUrl folder, string name)
        {
            return CollectFiles(folder, name, FileTreeOperation.Recursive).FirstOrDefault();
        }

        /// <summary>
        /// Deletes the folder with its contents; false when that fails.
        /// </summary>
        public bool TryDeleteFolder(IUrl folder)
        {
            try
            {
                Directory.Delete(folder.ToFileSystemPath(), true);
                return true;
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
            {
                return false;
            }
        }

        public string ReadStringFromDisk(IUrl file)
        {
            return File.ReadAllText(file.ToFileSystemPath());
        }

        private static UrlList ToUrlList(System.Collections.Generic.IEnumerable<string> paths)
        {
            var list = new UrlList();
            list.AddRange(paths.OrderBy(path => path, StringComparer.Ordinal).Select(path => new Url(path)));
            return list;
        }
    }
}
