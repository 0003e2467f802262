/*
 * Installs optional dictionary archives and then prints the spelling verdict, hyphenation
 * candidates and synonyms of each word. One index, next, walks the arguments once: the install
 * flag and any existing archive files come first, the language follows, and every remaining
 * argument is a word. Dictionaries are loaded through the shared controller before the language is
 * looked up. After that, the spell checker, hyphenator and thesaurus are asked about each word in
 * turn.
 */
using System;
using System.IO;
using System.Linq;
using TELTATRO.CommonInterfacesKit;
using TELTATRO.CoreKit;
using TELTATRO.LexiconKit;

namespace TELTATRO.LexiconKit.Example
{
    /// <summary>
    /// Example.exe [--install ARCHIVE...] LANG WORD...: installs the archives, then prints the
    /// spelling, hyphenation and synonyms of each word.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            int next = 0;
            var archives = new UrlList();
            if (args.Length > 0 && args[0] == "--install")
            {
                // Archive arguments stop at the first one that is not an existing file, so a
                // mistyped archive path is read as LANG.
                for (next = 1; next < args.Length && File.Exists(args[next]); next++)
                {
                    archives.Add(new Url(args[next]));
                }
            }
            // At least LANG and one word must remain: for "--install a.oxt en" with a.oxt present,
            // next is 2 and only one argument is left, so usage is printed.
            if (args.Length - next < 2)
            {
                Console.Error.WriteLine("usage: Example.exe [--install ARCHIVE...] LANG WORD...");
                return 2;
            }
            DictionaryController dictionaries = DictionaryController.GetInstance();
            // This runs with an empty list when no archives were given.
            dictionaries.LoadNewDictionaries(archives);

            string lang = args[next];
            // A null result means no loaded dictionary matches the code; exit code 1 tells this
            // apart from the usage error's 2.
            if (dictionaries.GetDictionary(lang) == null)
            {
                Console.WriteLine("No dictionary for " + lang + ".");
                return 1;
            }
            ISpellCheckEngine spellChecker = new SpellChecker();
            spellChecker.InitForLanguage(lang);
            IHyphenator hyphenator = new Hyphenator(lang);
            IThesaurusController thesaurus = ThesaurusController.Shared;

            foreach (string word in args.Skip(next + 1))
            {
                Console.WriteLine(word);
                // Suggestions are fetched only when the check returns something other than
                // NoError.
                if (spellChecker.CanSpellCheck)
                {
                    bool correct = spellChecker.SpellCheck(word) == SpellingError.NoError;
                    Console.WriteLine(correct ? "  spelling: correct" : "  spelling: misspelled; suggestions: " + string.Join(", ", spellChecker.Suggest(word)));
                }
                Console.WriteLine("  hyphenation: " + string.Join(", ", hyphenator.Hyphenate(word).Rules));
                var result = thesaurus.GetThesaurusEntryForWord(word, lang);
                if (result == null)
                {
                    continue;
                }
                // Entries with the same Description are grouped, so each meaning prints once, with
                // its synonyms in entry order.
                foreach (var meaning in result.Entries.GroupBy(entry => entry.Description))
                {
                    Console.WriteLine("  synonyms " + meaning.Key + ": " + string.Join(", ", meaning.Select(entry => entry.Synonym)));
                }
            }
            return 0;
        }
    }
}
