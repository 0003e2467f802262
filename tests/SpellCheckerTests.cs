/*
 * Tests the spell checker after InitForLanguage. A known language accepts stem words and their
 * affixed forms and rejects misspellings, a language without a dictionary reports that it cannot
 * check and suggests nothing, and suggestions skip prohibited words.
 */
using TELTATRO.CommonInterfacesKit;
using Xunit;

namespace TELTATRO.LexiconKit.Tests
{
    public class SpellCheckerTests : LexiconTest
    {
        [Fact]
        public void SpellCheckFindsWordsAndAffixedFormsAndMisspellings()
        {
            var spellChecker = new SpellChecker();
            spellChecker.InitForLanguage("en-us");

            Assert.True(spellChecker.CanSpellCheck);
            Assert.Equal(SpellingError.NoError, spellChecker.SpellCheck("hyphen"));
            // Walked passes as an affixed form of a listed word, while the transposed wlaked does
            // not.
            Assert.Equal(SpellingError.NoError, spellChecker.SpellCheck("walked"));
            Assert.Equal(SpellingError.Misspelled, spellChecker.SpellCheck("wlaked"));
        }

        [Fact]
        public void NoDictionaryMeansNoSpellCheckAndNoSuggestions()
        {
            var spellChecker = new SpellChecker();
            spellChecker.InitForLanguage("fr");

            Assert.False(spellChecker.CanSpellCheck);
            // Without a loaded dictionary, Suggest still returns, with an empty list.
            Assert.Empty(spellChecker.Suggest("bonjuor"));
        }

        [Fact]
        public void SuggestionsLeaveOutProhibitedWords()
        {
            var spellChecker = new SpellChecker();
            spellChecker.InitForLanguage("en");

            var suggestions = spellChecker.Suggest("dahn");

            Assert.Contains("darn", suggestions);
            Assert.DoesNotContain("damn", suggestions);
        }
    }
}
