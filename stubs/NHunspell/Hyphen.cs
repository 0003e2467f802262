// Stands in for NHunspell's Hyphen class: applies the Liang patterns of a hyphenation dictionary
// (hyph_*.dic), with its LEFTHYPHENMIN and RIGHTHYPHENMIN, to mark each allowed break with "=".
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace NHunspell
{
    public class Hyphen
    {
        private readonly Dictionary<string, int[]> mPatterns = new Dictionary<string, int[]>();
        private readonly int mLeftMin = 2;
        private readonly int mRightMin = 2;
        private readonly int mLongestPattern;

        /// <summary>
        /// Kept for callers that set it; the replacement loads no native library.
        /// </summary>
        public static string NativeDllPath { get; set; }

        public Hyphen(string dictFile)
        {
            foreach (string rawLine in DictionaryFile.ReadLines(dictFile).Skip(1))
            {
                string line = rawLine.Trim();
                if (line.Length == 0 || line[0] == '%' || line[0] == '#')
                {
                    continue;
                }
                string[] fields = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                if (fields[0].All(c => c >= 'A' && c <= 'Z'))
                {
                    // Keywords; NEXTLEVEL and the compound minimums are read as one level.
                    if (fields[0] == "LEFTHYPHENMIN" && fields.Length > 1) mLeftMin = int.Parse(fields[1]);
                    if (fields[0] == "RIGHTHYPHENMIN" && fields.Length > 1) mRightMin = int.Parse(fields[1]);
                    continue;
                }
                // A non-standard pattern ("c1c/c=c,1,2") is used for its break point alone.
                string pattern = fields[0].Split('/')[0];
                var letters = new StringBuilder();
                var values = new List<int> { 0 };
                foreach (char c in pattern)
                {
                    if (char.IsDigit(c))
                    {
                        values[values.Count - 1] = c - '0';
                    }
                    else
                    {
                        letters.Append(c);
                        values.Add(0);
                    }
                }
                mPatterns[letters.ToString()] = values.ToArray();
                mLongestPattern = Math.Max(mLongestPattern, letters.Length);
            }
        }

        public HyphenResult Hyphenate(string word)
        {
            string dotted = "." + word.ToLowerInvariant() + ".";
            // levels[i] is the value between dotted[i - 1] and dotted[i].
            var levels = new int[dotted.Length + 1];
            for (int start = 0; start < dotted.Length; start++)
            {
                for (int length = 1; length <= mLongestPattern && start + length <= dotted.Length; length++)
                {
                    if (mPatterns.TryGetValue(dotted.Substring(start, length), out int[] values))
                    {
                        for (int i = 0; i < values.Length; i++)
                        {
                            levels[start + i] = Math.Max(levels[start + i], values[i]);
                        }
                    }
                }
            }
            var result = new StringBuilder();
            for (int i = 0; i < word.Length; i++)
            {
                // A break before word[i] sits between dotted[i] and dotted[i + 1].
                if (i >= mLeftMin && word.Length - i >= mRightMin && levels[i + 1] % 2 == 1)
                {
                    result.Append('=');
                }
                result.Append(word[i]);
            }
            return new HyphenResult(result.ToString());
        }
    }

    public class HyphenResult
    {
        public string HyphenatedWord { get; private set; }

        public HyphenResult(string hyphenatedWord)
        {
            HyphenatedWord = hyphenatedWord;
        }
    }
}
