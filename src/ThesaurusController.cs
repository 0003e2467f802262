/*
 * Holds thesaurus view state: DictionaryItem records the files DictionaryController found for one
 * language, and ThesaurusController, a shared singleton, keeps the lookup term, current result,
 * search history and selected language. Lookups go through GetThesaurusEntryForWord, which needs a
 * thesaurus-capable dictionary, makes the loaded Thesaurus match its language and adjusts result
 * casing to the word. Setting CurrentResult pushes the term onto the history that
 * GetPreviousResult walks back through. Changing CurrentLanguage runs ValidateLanguage, which may
 * start a background load; when that finishes without error the current term is looked up again.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using TELTATRO.CommonInterfacesKit;
using TELTATRO.CoreKit;
using TELTATRO.XmlKit;

namespace TELTATRO.LexiconKit
{
    /// <summary>
    /// LanguageCode is lowercase, and each Has flag is set together with its path properties.
    /// </summary>
    public class DictionaryItem
    {

        public DictionaryItem()
        {
        }

        public string Description { get; set; }
        public string DescriptionT { get; set; }
        public bool HasSpellCheck { get; set; }
        public bool HasHyphenation { get; set; }
        public bool HasThesaurus { get; set; }
        public string Language { get; set; }
        public string LanguageCode { get; set; }
        public IUrl SpellAffPath { get; set; }
        public IUrl SpellDicPath { get; set; }
        public IUrl HyphenDicPath { get; set; }
        public IUrl ThesaurusDatPath { get; set; }
    }

    /// <summary>
    ///     The Thesaurus View Model
    /// </summary>
    public class ThesaurusController : ViewModelBase,
        IThesaurusController
    {
        #region Static / Singleton Members

        // Backround worker to be used while instantiating the thesaurus.
        private static CustomBackgroundWorker _work;
        /// <summary>
        /// Language code the next Thesaurus is built for; callers set it just before starting the
        /// worker.
        /// </summary>
        private string _initLanguage;

        /// <summary>
        ///     Gets the shared instance.
        /// </summary>
        public static ThesaurusController Shared
        {
            get
            {
                if (_shared == null)
                {
                    _shared = new ThesaurusController();
                }
                return _shared;
            }
        }

        private static ThesaurusController _shared;

        #endregion

        #region Data Members

        private readonly Stack<string> _previousSearches;
        private Thesaurus _thesaurus;
        private bool _loading;
        private IThesaurusResult _currentResult;
        private string _lookupTerm;
        private Dictionary<string, string> _languages;
        private string _currentlanguage;
        private IThesEntry _highlightedEntry;
        private IThesEntry _selectedEntry;

        #endregion

        #region Construction / Destruction

        /// <summary>
        /// Initializes a new instance of the <see cref="TELTATRO.LexiconKit.ThesaurusController"/> class.
        /// </summary>
        ThesaurusController()
        {
            // 100 is only the initial capacity; the history is not capped.
            _previousSearches = new Stack<string>(100); //History of searched words
            _work = new CustomBackgroundWorker(new ExecContext());

            // The worker builds the Thesaurus and its completion repeats the current lookup, so a
            // language switch ends with a refreshed result.
            _work.DoWork += CreateNewThesaurus;
            _work.RunWorkerCompleted += Work_RunWorkerCompleted;
        }
        #endregion

        #region Thesaurus Specific Properties
        /// <summary>
        ///     Gets or sets the current result.
        /// </summary>
        /// <value>The current result.</value>
        public IThesaurusResult CurrentResult
        {
            get
            {
                return this._currentResult;
            }
            set
            {
                // The trimmed term is pushed only when it differs from the top, so publishing the
                // same word again, as GetPreviousResult does, adds no duplicate.
                if (this._previousSearches.Count == 0 || this._previousSearches.Peek() != this.LookupTerm.Trim())
                {
                    this._previousSearches.Push(this.LookupTerm.Trim());
                    OnPropertyChanged("CanSearchPrevious");
                }
                // Stored before FirstEntry is read, since FirstEntry reads CurrentResult; the
                // highlight is null for an empty result.
                this._currentResult = value;
                this.HighlightedEntry = this.FirstEntry;
                OnPropertyChanged("CurrentResult");
            }
        }

        /// <summary>
        /// Gets or sets the lookup term.
        /// </summary>
        /// <value>The lookup term.</value>
        public string LookupTerm
        {
            get
            {
                // Never null, so callers can Trim without a check.
                return this._lookupTerm ?? string.Empty;
            }
            set
            {
                this._lookupTerm = value;
                this.OnPropertyChanged("LookupTerm");
            }
        }

        /// <summary>
        /// Gets the languages.
        /// </summary>
        /// <value>The languages.</value>
        public Dictionary<string, string> Languages
        {
            get
            {
                // Built once from the dictionaries loaded at first read: items with a thesaurus
                // whose Language differs from GetCode of it, keyed by name (case-insensitive) and
                // valued by code. Later dictionaries are not picked up, and two items with the
                // same name make ToDictionary throw.
                if (this._languages == null)
                {
                    # region FilterLanguages
                    DictionaryController dictionaryController = DictionaryController.GetInstance();
                    this._languages = dictionaryController.LoadedDictionaries
                        .Where(item => item.HasThesaurus && item.Language != XmlLanguageManager.Shared.GetCode(item.Language))
                    .OrderBy(kvp => kvp.Language).ToDictionary(item => item.Language,
                        item => item.LanguageCode, StringComparer.OrdinalIgnoreCase);
                    #endregion

                }
                return this._languages;
            }
        }

        /// <summary>
        /// Returns true if a search can be executed, false otherwise
        /// </summary>
        public bool CanSearch
        {
            get
            {
                return !string.IsNullOrEmpty(this.LookupTerm);
            }
        }

        /// <summary>
        /// Returns true if a search term exists in the history, false otherwise
        /// </summary>
        public bool CanSearchPrevious
        {
            get
            {
                // More than one entry is needed because the top is the term already shown.
                return this._previousSearches.Count > 1;
            }
        }

        /// <summary>
        ///     Gets or sets the current language.
        /// </summary>
        /// <value>The current language.</value>
        public string CurrentLanguage
        {
            get
            {
                // Converts the stored code, en-us by default, to a name; the field holds a name,
                // not a code.
                if (_currentlanguage == null)
                {
                    _currentlanguage =
                        XmlLanguageManager.Shared[Registry.Shared.GetString("Thesaurus/Language", "en-us")].Language;
                }
                return _currentlanguage;
            }
            set
            {
                // ValidateLanguage returns a name key of Languages or null; only a non-null name
                // is saved, as its code.
                _currentlanguage = ValidateLanguage(value?.ToLower());

                if (_currentlanguage != null)
                {
                    Registry.Shared.Set("Thesaurus/Language", this.CurrentLanguageCode);
                }

                OnPropertyChanged("CurrentLanguage");
            }
        }

        /// <summary>
        /// Gets the first entry.
        /// </summary>
        /// <value>The first entry.</value>
        public IThesEntry FirstEntry
        {
            get
            {
                return CurrentResult?.Entries?.FirstOrDefault();
            }
        }

        /// <summary>
        /// Gets or sets the highlighted entry.
        /// </summary>
        /// <value>The highlighted entry.</value>
        public IThesEntry HighlightedEntry
        {
            get
            {
                return _highlightedEntry;
            }
            set
            {
                this._highlightedEntry = value;
                this.OnPropertyChanged("HighlightedEntry");
            }
        }

        /// <summary>
        /// Gets the current language code.
        /// </summary>
        /// <value>The current language code.</value>
        public string CurrentLanguageCode
        {
            get
            {
                return XmlLanguageManager.Shared.GetCode(this.CurrentLanguage);
            }
        }

        /// <summary>
        /// Selected Entry for when a list of words is clicked.
        /// </summary>
        /// <value>The selected entry.</value>
        public IThesEntry SelectedEntry
        {
            get
            {
                return _selectedEntry;
            }
            set
            {
                _selectedEntry = value;
                OnPropertyChanged("SelectedEntry");

                // _loading is true while GetThesaurusEntryForWord publishes a result, so a
                // selection raised then starts no nested lookup.
                if (value != null && !this._loading)
                {
                    this.LookupTerm = value.CleanSynonym.Trim();
                    this.GetThesaurusEntryForWord(this.LookupTerm, this.CurrentLanguageCode, true);
                }
            }
        }

        #endregion

        #region Work methods
        private void Work_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Error == null && _currentlanguage != null)
            {
                // _currentlanguage is a name, mapped back to a code through Languages.
                this.GetThesaurusEntryForWord(this.LookupTerm, this.Languages[_currentlanguage], true);
            }
        }

        public void CreateNewThesaurus(object sender, DoWorkEventArgs e)
        {
            _thesaurus?.Dispose();
            // A failed load leaves no thesaurus, so the next lookup loads again.
            _thesaurus = null;

            this._thesaurus = new Thesaurus(_initLanguage);
        }

        #endregion

        /// <summary>
        /// Checks if the given string is a valid language and returns the language code for it
        /// </summary>
        /// <param name="lang">Name of the langauge or language code</param>
        public string ValidateLanguage(string lang)
        {
            if (Languages != null)
            {
                if (!Languages.ContainsKey(lang))
                {
                    //If the user enters iso language code, we will obtain it's name
                    if (Languages.ContainsValue(lang) || Languages.Any(kvp => kvp.Value.StartsWith(lang)))
                    {
                        //Makes sure that the startswith in the bottom statement doesn't always use just the first locale
                        if (CurrentLanguageCode.StartsWithIgnoreCase(lang))
                            lang = CurrentLanguageCode;
                        // Example: current code en-gb and input en give lang en-gb, so the en-gb
                        // name is returned rather than the first en-* name.
                        var currentDictionary = DictionaryController.GetInstance().GetDictionary(lang);
                        var pair = Languages.FirstOrDefault(k => k.Value.EqualsIgnoreCase(currentDictionary.LanguageCode));
                        var language = pair.Key;
                        if (language != null)
                        {
                            if (_thesaurus?.Language != Languages[language])
                            {
                                if (!(_work?.IsBusy ?? false))
                                {
                                    _initLanguage = Languages[language];
                                    _work?.RunWorkerAsync();
                                }
                            }

                            return language;
                        }

                        pair =
                            Languages.FirstOrDefault(
                                k => k.Value.StartsWithIgnoreCase(lang));
                        var key = pair.Key;

                        if (key != null)
                        {
                            if (_thesaurus?.Language != Languages[key])
                            {
                                if (!(_work?.IsBusy ?? false))
                                {
                                    _initLanguage = Languages[key];
                                    _work?.RunWorkerAsync();
                                }
                            }
                        }

                        return key;
                    }
                }
                else
                {
                    if (_thesaurus?.Language != Languages[lang])
                    {
                        if (!(_work?.IsBusy ?? false))
                        {
                            _initLanguage = Languages[lang];
                            _work?.RunWorkerAsync();
                        }
                    }
                    return lang;
                }
            }

            return null;
        }

        /// <summary>
        /// Gets the previous result.
        /// </summary>
        public void GetPreviousResult()
        {
            // Example: history cat, dog with dog on top becomes cat, and cat is looked up; the
            // CurrentResult setter sees cat on top and does not push it again.
            if (this._previousSearches.Count > 1)
            {
                this._previousSearches.Pop();
                this.LookupTerm = _previousSearches.Peek();
                this.GetThesaurusEntryForWord(this.LookupTerm, this.CurrentLanguageCode, true);
                this.OnPropertyChanged("CanSearchPrevious");
            }
        }

        /// <summary>
        /// Looks up the term in Thesaurus
        /// </summary>
        /// <returns>The Thesaurus entry for word.</returns>
        /// <param name="word">Word.</param>
        /// <param name="lang">Lang.</param>
        public IThesaurusResult GetThesaurusEntryForWord(string word,
                                                      string lang, bool setCurrentResult = false)
        {
            word = word?.Trim();
            if (word.IsNullOrWhiteSpace())
            {
                return null;
            }

            var dic = DictionaryController.GetInstance().GetDictionary(lang);
            // Unknown languages and spelling-only dictionaries return null.
            if (dic?.HasThesaurus != true)
            {
                return null;
            }

            // A different language reloads with the requested code while the worker is idle;
            // during a running load the lookup returns null instead of using a thesaurus being
            // replaced.
            if (this._thesaurus?.Language != dic?.LanguageCode && _work.IsBusy == false)
            {
                _initLanguage = lang;
                _work.RunNow();
            }
            else if (_work.IsBusy)
            {
                return null;
            }

            IThesaurusResult result = this._thesaurus.Lookup(word);

            if (result == null)
            {
                return result;
            }

            // The letter check keeps words such as 123, equal to their uppercase form, from
            // counting as all caps. Example: NASA calls UppercaseResults, Paris calls
            // UppercaseResultsFirst, cat or 123 leave results as returned.
            bool containsLetter = Regex.IsMatch(word, @"\p{L}"); //only works for string containing alphabetical letters

            if (word.ToUpperInvariant() == word && containsLetter)
                result.UppercaseResults();
            else if (char.IsUpper(word.FirstOrDefault()))
                result.UppercaseResultsFirst();

            // Only with setCurrentResult is the result published and the term pushed to history.
            if (setCurrentResult)
            {
                _loading = true;
                this.CurrentResult = result;
                this.SelectedEntry = null;
                _loading = false;
            }

            return result;
        }
    }
}
