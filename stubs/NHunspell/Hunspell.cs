// Stands in for NHunspell's Hunspell class: spell checking, suggestions and stems are handed on to
// the WeCantSpell.Hunspell package, which reads the same .aff and .dic files.
using System;
using System.Collections.Generic;
using System.Linq;
using WeCantSpell.Hunspell;

namespace NHunspell
{
    public class Hunspell : IDisposable
    {
        private readonly WordList mWordList;

        /// <summary>
        /// Kept for callers that set it; the replacement loads no native library.
        /// </summary>
        public static string NativeDllPath { get; set; }

        public Hunspell(string affFile, string dictFile)
        {
            mWordList = WordList.CreateFromFiles(dictFile, affFile);
        }

        /// <summary>
        /// The key opens encrypted dictionaries, which the replacement does not support, so it is
        /// not used for plain files.
        /// </summary>
        public Hunspell(string affFile, string dictFile, string key) : this(affFile, dictFile)
        {
        }

        public bool Spell(string word)
        {
            return mWordList.Check(word);
        }

        public List<string> Suggest(string word)
        {
            return mWordList.Suggest(word).ToList();
        }

        /// <summary>
        /// The root of a correct word ("walked" gives "walk", a word without affix gives itself);
        /// empty for a misspelled word.
        /// </summary>
        public List<string> Stem(string word)
        {
            var details = mWordList.CheckDetails(word);
            var stems = new List<string>();
            if (details.Correct)
            {
                stems.Add(string.IsNullOrEmpty(details.Root) ? word : details.Root);
            }
            return stems;
        }

        public void Dispose()
        {
        }
    }
}
