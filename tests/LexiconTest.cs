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
        private const string IsolatedDomainName = "isolated";

        static LexiconTest()
        {
            // An isolated domain keeps the folder that Isolated gave it.
            if (AppDomain.CurrentDomain.FriendlyName != IsolatedDomainName)
            {
                Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", NewFolder());
            }
        }

        protected static string NewFolder()
        {
            string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(folder);
            return folder;
        }

        /// <summary>
        /// Runs the test in a new application domain, so on new shared instances, with the user data
        /// folder given (a fresh one by default).
        /// </summary>
        protected static void Isolated(CrossAppDomainDelegate test, string userDataFolder = null)
        {
            string folder = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", userDataFolder ?? NewFolder());
            AppDomain domain = AppDomain.CreateDomain(IsolatedDomainName, null, AppDomain.CurrentDomain.SetupInformation);
            try
            {
                var runner = (Runner)domain.CreateInstanceAndUnwrap(typeof(Runner).Assembly.FullName, typeof(Runner).FullName);
                string failure = runner.Run(test);
                Assert.True(failure == null, failure);
            }
            finally
            {
                AppDomain.Unload(domain);
                Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", folder);
            }
        }

        private class Runner : MarshalByRefObject
        {
            /// <summary>
            /// Runs the test in this domain; the failure as text, which crosses domains, or null.
            /// </summary>
            public string Run(CrossAppDomainDelegate test)
            {
                try
                {
                    test();
                    return null;
                }
                catch (Exception e)
                {
                    return e.ToString();
                }
            }
        }

        /// <summary>
        /// A dictionaries.xcu with one dictionary of that format (DICT_SPELL, DICT_THES, ...),
        /// files (names beside the manifest, separated by spaces) and locale.
        /// </summary>
        protected static string Manifest(string format, string files, string locale)
        {
            return "<oor:component-data xmlns:oor=\"http://openoffice.org/2001/registry\"><node oor:name=\"ServiceManager\">"
                + "<node oor:name=\"Dictionaries\"><node oor:name=\"Dictionary\">"
                + "<prop oor:name=\"Locations\"><value>%origin%/" + files.Replace(" ", " %origin%/") + "</value></prop>"
                + "<prop oor:name=\"Format\"><value>" + format + "</value></prop>"
                + "<prop oor:name=\"Locales\"><value>" + locale + "</value></prop>"
                + "</node></node></node></oor:component-data>";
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
