/*
 * Keeps key=value settings in a text file, with no cache: every get rereads the file. Set reads
 * the whole map, changes one key and rewrites every line, so the last write of a key wins.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace TELTATRO.CoreKit
{
    /// <summary>
    /// The program's settings, kept between runs as key=value lines in the company's user
    /// application data folder.
    /// </summary>
    public class Registry
    {
        public static Registry Shared { get; } = new Registry();

        private static string SettingsPath
        {
            // The path is rebuilt on each access from the user application data folder.
            get { return Url.CompanyUserApplicationDataPath.AddFile("Registry.txt").ToFileSystemPath(); }
        }

        public string GetString(string key, string defaultValue)
        {
            return Read().TryGetValue(key, out string value) ? value : defaultValue;
        }

        public void Set(string key, string value)
        {
            var settings = Read();
            settings[key] = value;
            // Creating the folder first lets the first Set succeed on a fresh profile.
            Directory.CreateDirectory(Path.GetDirectoryName(SettingsPath));
            File.WriteAllLines(SettingsPath, settings.Select(pair => pair.Key + "=" + pair.Value));
        }

        private static Dictionary<string, string> Read()
        {
            var settings = new Dictionary<string, string>();
            if (File.Exists(SettingsPath))
            {
                foreach (string line in File.ReadAllLines(SettingsPath))
                {
                    int equals = line.IndexOf('=');
                    // Lines without '=' or starting with it are skipped, so no empty key is
                    // stored; only the first '=' splits, so a value may contain more.
                    if (equals > 0)
                    {
                        // A key repeated further down overwrites the earlier value.
                        settings[line.Substring(0, equals)] = line.Substring(equals + 1);
                    }
                }
            }
            return settings;
        }
    }
}
