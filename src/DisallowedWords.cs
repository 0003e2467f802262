using System;
using TELTATRO.CompressionKit;
using TELTATRO.CoreKit;
using System.Collections.Generic;
using System.Linq;

using FS = TELTATRO.CoreKit.FileSystem;

namespace TELTATRO.LexiconKit
{
    /// <summary>
    /// Lazy per-language prohibited-word lists; the packaged lists are unpacked into the user data
    /// folder the first time the shared instance is built.
    /// </summary>
    public class DisallowedWords
    {
        #region Swift API

        public static DisallowedWords Shared
        {
            get
            {
                // Lazy creation with no lock, so two threads that arrive together can each build
                // an instance and each run the extraction.
                if (_instance == null)
                {
                    _instance = new DisallowedWords();
                }

                return _instance;
            }
        }

        public bool IsDisallowed(string word, string lang)
        {
            // To speed this up, language files are only
            // loaded when asking for the language
            // This means the first suggestion in a new language may be slower than
            // subsequent ones
            lang = lang.ToShortLangCode();
            // A language is loaded at most once; a null or empty code is never cached and is
            // reported as not disallowed.
            if (!this.BadWords.ContainsKey(lang) && !LoadLanguageList(lang))
            {
                return false;
            }
            // Words are stored in lower case, so the lookup ignores case; it is a linear scan of
            // the list.
            return this.BadWords[lang].Contains(word.ToLowerInvariant());
        }

        #endregion

        #region Manage installations

        public bool PackagedWordsInstalled => 
            Url.CompanyUserApplicationDataPath.
            AddFolder("Dictionaries/installed/dictionary_prohibited").ToUrl().DoesDirectoryExist();

        /// <summary>
        /// Creates the folder on demand and returns null if it cannot be created; callers use the
        /// result without a null check.
        /// </summary>
        public IUrl ExtractedDictionaryInstalledFolderPath
        {
            get
            {
                var path = Url.CompanyUserApplicationDataPath.AddFolder("Dictionaries/installed").ToUrl();

                if (!path.DoesDirectoryExist())
                {
                    // Attempt to create it
                    if (!FS.Shared.TryCreateDirectory(path))
                    {
                        // Crap something is screwed up
                        return null;
                    }
                }

                return path;
            }
        }

        #endregion

        #region Implementaion

        private static DisallowedWords _instance;

        private Dictionary<string, List<string>> _badWords;
        private Dictionary<string, List<string>> BadWords
        {
            get
            {
                if (_badWords == null)
                {
                    _badWords = new Dictionary<string, List<string>>();
                }

                return _badWords;
            }
        }

        public readonly Url _resourceOXTPath = new Url("resources:HunspellDict", UrlParseOptions.DefaultIsRelative, UriKind.RelativeOrAbsolute);

        private DisallowedWords()
        {
            ExtractInstalledDictionaries();
        }

        private List<string> AddUserFile(string lang)
        {
            var result = new List<string>();

            // The same prohibited.txt is read for every language, so its words apply to all of
            // them.
            IUrl userPath = _resourceOXTPath.AddFile("prohibited.txt");

            if (userPath.DoesExist())
            {
                result = new List<string>(FS.Shared.ReadStringFromDisk(userPath)
                    .Split(new string[] { "\r\n", "\n" }, StringSplitOptions.RemoveEmptyEntries)
                    .Select(word => word.ToLowerInvariant()));
            }

            return result;
        }

        /// <summary>
        /// Unpacks again unless the extracted folder is newer than the packaged archive; any old
        /// folder is deleted first, so no stale files remain.
        /// </summary>
        private void ExtractInstalledDictionaries()
        {
            // Check to see if the dictionaries don't exist. If they do exist,
            // check if the current dic file resource was created BEFORE the directory.
            // if so just return. else delete the Dic path folder and extract again.
            // Get the dic oxt path file and folder reference
            var dicDBPath = _resourceOXTPath.AddFile("dictionary_prohibited.oxt");
            var extractedDictDBPath = new Url(ExtractedDictionaryInstalledFolderPath.AddFile(dicDBPath.NameWithoutExtension));

            // Check to see if the pckged dictionaires have already been extracted
            // Otherwise extract them.
            if (extractedDictDBPath.DoesDirectoryExist())
            {
                // Check to see if there is a newer dictionary resource

                if (extractedDictDBPath.GetCreationTime().CompareTo(dicDBPath.GetCreationTime()) > 0)
                {
                    // Dictionaries already installed!
                    return;
                }
            }

            if (extractedDictDBPath.DoesDirectoryExist())
            {
                // Delete it to make sure all is fresh...
                FS.Shared.TryDeleteFolder(extractedDictDBPath);
            }

            Compressor.Decompress(dicDBPath, extractedDictDBPath);
        }

        private bool LoadLanguageList(string lang)
        {
            // The path is built before the empty check; with an empty code, nothing is loaded.
            var config = new Url(string.Format("{0}/dictionary_prohibited/{1}", ExtractedDictionaryInstalledFolderPath, lang), UrlParseOptions.DefaultIsRelative, UriKind.RelativeOrAbsolute);
            if (!string.IsNullOrEmpty(lang))
            {
                var words = AddUserFile(lang);
                if (config.DoesExist())
                {
                    words.AddRange(FS.Shared.ReadStringFromDisk(config)
                    .Split(new string[] { "\r\n", "\n" }, StringSplitOptions.RemoveEmptyEntries)
                    .Select(word => word.ToLowerInvariant()));
                }

                // Add throws if the key already exists; IsDisallowed only calls this when the
                // language is absent.
                BadWords.Add(lang, words);
                return true;
            }

            return false;
        }

        #endregion
    }
}
