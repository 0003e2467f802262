/*
 * Splits words into hyphenation variants using an NHunspell Hyphen dictionary looked up through
 * the shared DictionaryController. The constructor sets the native library path once, then loads
 * the hyphenation dictionary for the language if one exists and marks the instance as able to
 * hyphenate. Hyphenate normalises curly apostrophes, trims the word at its first apostrophe, and
 * asks the native hyphenator for break points marked with '='. It turns each break point into one
 * rule string and returns a HyphenatorResult, with an empty rule array whenever nothing could be
 * hyphenated.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TELTATRO.CoreKit;
using NHunspell;

using FS = TELTATRO.CoreKit.FileSystem;

namespace TELTATRO.LexiconKit
{
    public class Hyphenator : IHyphenator
    {
        private DictionaryController mDictionaryController = DictionaryController.GetInstance();

        /// <summary>
        /// Stays false when no dictionary with hyphenation was found, which makes Hyphenate return
        /// empty results without touching mHyphen.
        /// </summary>
        public bool mCanHyphenate;
        private Hyphen mHyphen;

        public static bool HasSetNativeDLLPath { get; set; }
        public string Language { get; private set; }

        /// <summary>
        /// Constructor!!
        /// </summary>
        /// <param name="lang">The language you want to work with</param>
        public Hyphenator(string lang)
        {
            this.SetNativeDLLPath();

            // See if we have this language in our list.
            DictionaryItem dict = this.mDictionaryController.GetDictionary(lang);
            if ((dict != null) && (dict.HasHyphenation))
            {
                // Create the new object
                mHyphen = new Hyphen(dict.HyphenDicPath.ToFileSystemPath());

                // Find the language
                Language = dict.LanguageCode;

                mCanHyphenate = true;
            }
        }

        private void SetNativeDLLPath()
        {
            // Skips the setup when this class or Thesaurus has already flagged the path as set;
            // only the Hyphenator flag is raised here.
            if (!Hyphenator.HasSetNativeDLLPath && !Thesaurus.HasSetNativeDLLPath)
            {
                var path = new Url("resources:NHunspell", UrlParseOptions.DefaultIsRelative, UriKind.RelativeOrAbsolute);

                // set driectory path
                Hyphen.NativeDllPath = path.ToFileSystemPath();

                // never again
                HasSetNativeDLLPath = true;
            }
        }

        public IHyphenation Hyphenate(string word)
        {
            HyphenatorResult result;

            if (mCanHyphenate && !String.IsNullOrEmpty(word))
            {
                // When a word comes from a visual text editor, ‘ and ’ are normal characters, but the
                // dictionaries work with '. So do a fixup here
                string wordToHyphenate = word;

                wordToHyphenate = wordToHyphenate.Replace('’', '\'');
                wordToHyphenate = wordToHyphenate.Replace('‘', '\'');

                // A two-character word that starts with punctuation, such as a quote followed by a
                // letter, yields no rules.
                if (Char.IsPunctuation(wordToHyphenate[0]) && word.Length == 2)
                {
                    return new HyphenatorResult(new string[0], word);
                }

                // Only the part before the first apostrophe is hyphenated, so "don't" is sent as
                // "don"; the result still reports the original word.
                if (wordToHyphenate.Contains("'"))
                    wordToHyphenate = wordToHyphenate.Split('\'')[0];

                try
                {
                    HyphenResult r = mHyphen.Hyphenate(wordToHyphenate);

                    // Trace: "hy=phen=ate" has '=' at 2 and 7, so the loop builds "hy-phenate" and
                    // "hyphen-ate", one rule per break point with the other markers removed.
                    if (r.HyphenatedWord.Contains("="))
                    {
                        var indexes = new List<int>();

                        int pos = r.HyphenatedWord.IndexOf('=');

                        while (pos != -1)
                        {
                            indexes.Add(pos);
                            pos = r.HyphenatedWord.IndexOf('=', pos + 1);
                        }
                        List<string> rules = new List<string>();

                        foreach (var item in indexes)
                        {
                            string rule = r.HyphenatedWord.Substring(0, item);
                            rule += "-";
                            rule += r.HyphenatedWord.Substring(item + 1);
                            rule = rule.Replace("=", string.Empty);
                            rules.Add(rule);
                        }

                        result = new HyphenatorResult(rules.ToArray(), word);
                    }
                    else
                        result = new HyphenatorResult(new string[0], word);

                }
                catch
                {
                    // Any exception from the native hyphenator is swallowed and reported as no
                    // rules.
                    result = new HyphenatorResult(new string[0], word);
                }
                return result;

            }

            // Otherwise return an empty string array
            result = new HyphenatorResult(new string[0], word);
            return result;
        }

    }

    /// <summary>
    /// Holds the word as it was passed in and one string per break point; SourceUrl is always null.
    /// </summary>
    public class HyphenatorResult : IHyphenation
    {
        private string[] mRules;

        public string Word { get; private set; }
        public string[] Rules { get { return mRules; } }

        /// <summary>
        /// Not implemented for NHunspell hyphenator!
        /// </summary>
        public IUrl SourceUrl
        {
            get { return null; }
        }

        public HyphenatorResult(string[] rules, string word)
        {
            // Copies the incoming rules element by element, so later changes to the caller's array
            // do not show through Rules.
            this.mRules = new string[rules.Length];
            for (int i = 0; i < rules.Length; i++)
                this.mRules[i] = rules[i];
            this.Word = word;
        }
    }
}
