// Stands in for NHunspell's MyThes class: reads a MyThes .dat thesaurus (charset line, then
// "word|n" followed by n lines "(pos)|synonym|synonym (similar term)|...").
using System;
using System.Collections.Generic;
using System.Linq;

namespace NHunspell
{
    public class MyThes
    {
        private readonly string[] mLines;
        // Entry word to the index of its "word|n" line.
        private readonly Dictionary<string, int> mEntries = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);

        public MyThes(string datFile)
        {
            mLines = DictionaryFile.ReadLines(datFile);
            for (int i = 1; i < mLines.Length; i++)
            {
                int bar = mLines[i].LastIndexOf('|');
                if (bar > 0 && int.TryParse(mLines[i].Substring(bar + 1), out int count))
                {
                    mEntries[mLines[i].Substring(0, bar)] = i;
                    i += count;
                }
            }
        }

        /// <summary>
        /// The meanings of the word, ignoring case, or null when the thesaurus lacks it.
        /// </summary>
        public ThesResult Lookup(string word)
        {
            if (word == null || !mEntries.TryGetValue(word, out int index))
            {
                return null;
            }
            int count = int.Parse(mLines[index].Substring(mLines[index].LastIndexOf('|') + 1));
            var meanings = new List<ThesMeaning>();
            for (int i = index + 1; i <= index + count && i < mLines.Length; i++)
            {
                string[] fields = mLines[i].Split('|');
                meanings.Add(new ThesMeaning(fields[0], fields.Skip(1).Where(f => f.Length > 0).ToList()));
            }
            return new ThesResult(meanings);
        }

        /// <summary>
        /// As Lookup, and for a word that the thesaurus lacks, the first of its stems that it has.
        /// </summary>
        public ThesResult Lookup(string word, Hunspell stemmer)
        {
            return Lookup(word) ?? stemmer.Stem(word).Select(Lookup).FirstOrDefault(result => result != null);
        }
    }

    public class ThesResult
    {
        public List<ThesMeaning> Meanings { get; private set; }

        public ThesResult(List<ThesMeaning> meanings)
        {
            Meanings = meanings;
        }
    }

    public class ThesMeaning
    {
        public string Description { get; private set; }
        public List<string> Synonyms { get; private set; }

        public ThesMeaning(string description, List<string> synonyms)
        {
            Description = description;
            Synonyms = synonyms;
        }
    }
}
