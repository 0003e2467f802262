using System;
using System.IO;
using System.IO.Compression;
using TELTATRO.CoreKit;
using Xunit;

// The kit's controllers are shared singletons, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace TELTATRO.LexiconKit.Tests
{
    /// <summary>
    /// Base of the test classes: the tests run on a fresh user data folder of their own.
    /// </summary>
    public abstract class LexiconTest
    {
        static LexiconTest()
        {
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", NewFolder());
        }

        protected static string NewFolder()
        {
            string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(folder);
            return folder;
        }

        /// <summary>
        /// Makes a zip archive of the given name and files (name, text pairs) in a new folder.
        /// </summary>
        protected static Url MakeArchive(string name, params string[] files)
        {
            string path = Path.Combine(NewFolder(), name);
            using (ZipArchive archive = ZipFile.Open(path, ZipArchiveMode.Create))
            {
                for (int i = 0; i < files.Length; i += 2)
                {
                    using (var writer = new StreamWriter(archive.CreateEntry(files[i]).Open()))
                    {
                        writer.Write(files[i + 1]);
                    }
                }
            }
            return new Url(path);
        }
    }
}
