/*
 * Looks up synonyms through an NHunspell MyThes thesaurus and filters them against
 * DisallowedWords. The constructor loads the thesaurus for a language and, when spelling files are
 * available, a Hunspell instance used as a stemmer. Lookup stems the word to test it against the
 * prohibited list, then queries the thesaurus and wraps the meanings in a ThesaurusResult. That
 * wrapper removes any meaning that contains a prohibited synonym. ThesEntry holds one synonym and
 * offers case and cleanup helpers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TELTATRO.CoreKit;
using NHunspell;

namespace TELTATRO.LexiconKit
{
    public class Thesaurus : IDisposable
    {
        private DictionaryController _dictionaryController = DictionaryController.GetInstance();
        private MyThes _thesaurus;
        private Hunspell _stemmer;
        public static bool HasSetNativeDLLPath { get; set; }
        public string Language { get; private set; }

        public Thesaurus(string lang)
        {
            this.SetNativeDLLPath();

            // See if we have this language in our list.
            DictionaryItem dict = this._dictionaryController.GetDictionary(lang);
            if ((dict != null) && (dict.HasThesaurus))
            {
                // Create the new object
                _thesaurus = new MyThes(dict.ThesaurusDatPath.ToFileSystemPath());
                //if there is a special Spelling Filename dictionary/stemmer
                if (dict.SpellAffPath != null && dict.SpellDicPath != null)
                {
                    _stemmer = new Hunspell(dict.SpellAffPath.ToFileSystemPath(), dict.SpellDicPath.ToFileSystemPath());
                }
                // Find the language
                Language = dict.LanguageCode;
            }
        }

        private void SetNativeDLLPath()
        {
            // Assigns the path only when neither this class nor Hyphenator has flagged it; only
            // the Thesaurus flag is raised here.
            if (!Thesaurus.HasSetNativeDLLPath && !Hyphenator.HasSetNativeDLLPath)
            {
                var path = new Url("resources:NHunspell", UrlParseOptions.DefaultIsRelative, UriKind.RelativeOrAbsolute);

                // set driectory path
                Hunspell.NativeDllPath = path.ToFileSystemPath();

                // never again
                HasSetNativeDLLPath = true;
            }
        }

        public IThesaurusResult Lookup(string word)
        {
            // Uses the first stem Hunspell returns, falling back to the unchanged word when there
            // is no stemmer or no stem.
            var stemmedWord = _stemmer?.Stem(word).FirstOrDefault() ?? word;

            // Empty words and words whose stem is prohibited return null rather than an empty
            // result.
            if (!string.IsNullOrEmpty(word) && !DisallowedWords.Shared.IsDisallowed(stemmedWord, Language.ToShortLangCode()))
            {
                // The original word is passed, together with the stemmer when one exists, so the
                // thesaurus lookup does its own stemming.
                return _stemmer != null ? new ThesaurusResult(_thesaurus?.Lookup(word, _stemmer), Language) : new ThesaurusResult(_thesaurus?.Lookup(word), Language);
            }

            return null;
        }

        public void Dispose()
        {
            _stemmer?.Dispose();
            // Only the stemmer is disposed; the thesaurus reference is just dropped.
            _thesaurus = null;
        }
    }

    public class ThesEntry : IThesEntry
    {
        public string Synonym { get; set; }
        public string CleanSynonym
        {
            get
            {
                string s = Synonym;
                // Strips everything from the last '(' on, so "bank (finance)" becomes "bank".
                if (s.IndexOf("(") > -1)
                {
                    s = s.Substring(0, s.LastIndexOf("(")).Trim();
                }
                return s;
            }
        }
        public string Description { get; set; }

        public void ToUppercase()
        {
            this.Synonym = this.Synonym.ToUpperInvariant();
        }

        public void ToUppercaseFirst()
        {
            // Capitalises only the first character, so "quick" becomes "Quick".
            this.Synonym = this.Synonym[0].ToString().ToUpperInvariant() + this.Synonym.Substring(1);
        }
    }

    public class ThesaurusResult : IThesaurusResult
    {
        public List<IThesEntry> Entries { get; set; }

        public ThesaurusResult(ThesResult result, string lang)
        {
            this.Entries = new List<IThesEntry>();

            if (result != null)
            {
                // skip all meanings that hold a disallowed synonym
                foreach (ThesMeaning res in result.Meanings)
                {
                    // A meaning is skipped as a whole when any one of its synonyms is prohibited,
                    // not just the offending synonym.
                    var isDisallowed = res.Synonyms.Any(syn => DisallowedWords.Shared.IsDisallowed(syn, lang.ToShortLangCode()));
                    if (!isDisallowed)
                    {
                        // Each synonym becomes its own entry carrying the meaning's description.
                        Entries.AddRange(res.Synonyms.Select(syn => new ThesEntry
                        {
                            Description = res.Description,
                            Synonym = syn
                        }));
                    }
                }
            }
        }

        public void UppercaseResults()
        {
            foreach (IThesEntry ent in this.Entries)
            {
                ent.ToUppercase();
            }
        }

        public void UppercaseResultsFirst()
        {
            foreach (IThesEntry ent in this.Entries)
            {
                ent.ToUppercaseFirst();
            }
        }
    }
}
