/*
 * Wraps an NHunspell Hunspell instance to check words and propose corrections for one language at
 * a time. InitForLanguage must run before SpellCheck, because it sets the shared native library
 * path, looks up the dictionary and replaces any previous engine. Suggest drops every suggestion
 * that DisallowedWords marks as prohibited for the current language.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using TELTATRO.CoreKit;
using TELTATRO.CommonInterfacesKit;
using NHunspell;

using FS = TELTATRO.CoreKit.FileSystem;

namespace TELTATRO.LexiconKit
{
    public class SpellChecker : ISpellCheckEngine
    {
        DictionaryController mDictionaryController = DictionaryController.GetInstance();

        public bool CanSpellCheck { get; private set; }

        private string _lang;
        private Hunspell mHunspell;

        public SpellChecker()
        {

        }

        public void InitForLanguage(string lang)
        {
            // Ensure when running SpellCheck that we don't check with the wrong dictionary
            CanSpellCheck = false;

            this.SetNativeDLLPath();

            _lang = lang;
            DictionaryItem dict = this.mDictionaryController.GetDictionary(lang);
            if ((dict != null) && (dict.HasSpellCheck))
            {
                // The previous engine is disposed before it is replaced, so its native resources
                // are released when switching languages.
                mHunspell?.Dispose();
                mHunspell = new Hunspell(dict.SpellAffPath.ToFileSystemPath(), dict.SpellDicPath.ToFileSystemPath(), dict.LanguageCode);
                CanSpellCheck = true;
            }
        }

        private void SetNativeDLLPath()
        {
            // Raises both the Hyphenator and the Thesaurus flags, so neither of those classes sets
            // the path again afterwards.
            if (!Hyphenator.HasSetNativeDLLPath && !Thesaurus.HasSetNativeDLLPath)
            {
                // Make the path the location of the NHunspell resource folder;
                // Set the static string
                var path = new Url("resources:NHunspell", UrlParseOptions.DefaultIsRelative, UriKind.RelativeOrAbsolute);

                // set directory path
                Hunspell.NativeDllPath = path.ToFileSystemPath();

                // never again
                Hyphenator.HasSetNativeDLLPath = Thesaurus.HasSetNativeDLLPath = true;
            }
        }

        public StringList Suggest(string word)
        {
            // With no engine loaded, sugs is null and an empty list is returned.
            var sugs = mHunspell?.Suggest(word);
            var list = new StringList();
            if (sugs?.Count > 0)
            {
                list.AddRange(sugs.Where(sug => !DisallowedWords.Shared.IsDisallowed(sug, _lang)));
            }
            return list;
        }

        /// <summary>
        /// Reports only two outcomes: NoError when Hunspell accepts the word, otherwise Misspelled.
        /// </summary>
        public SpellingError SpellCheck(string word)
        {
            if (mHunspell.Spell(word))
            {
                return SpellingError.NoError;
            }

            return SpellingError.Misspelled;
        }
    }
}
