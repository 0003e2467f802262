/*
 * Hyphenation and thesaurus results reach callers through these interfaces, with no engine types.
 * Hyphenate returns a word's candidates in Rules, and a thesaurus result is a list of entries that
 * each pair a synonym with its meaning's description.
 */
using System.Collections.Generic;

namespace TELTATRO.CoreKit
{
    public interface IHyphenator
    {
        IHyphenation Hyphenate(string word);
    }

    /// <summary>
    /// The hyphenation candidates of a word, one a break point.
    /// </summary>
    public interface IHyphenation
    {
        string Word { get; }
        string[] Rules { get; }
        IUrl SourceUrl { get; }
    }

    public interface IThesaurusResult
    {
        List<IThesEntry> Entries { get; }
        void UppercaseResults();
        void UppercaseResultsFirst();
    }

    public interface IThesEntry
    {
        string Synonym { get; }
        string CleanSynonym { get; }
        /// <summary>
        /// Entries sharing a Description form one meaning; the example program groups by it.
        /// </summary>
        string Description { get; }
        void ToUppercase();
        void ToUppercaseFirst();
    }
}
