/*
 * Checks that the hyphenator gives one candidate per break point, each with a single hyphen. It
 * hyphenates only what precedes an apostrophe while the Word keeps the whole input, and a language
 * without data gives no candidates.
 */
using Xunit;

namespace TELTATRO.LexiconKit.Tests
{
    public class HyphenatorTests : LexiconTest
    {
        [Fact]
        public void HyphenateGivesOneCandidateABreakPoint()
        {
            var hyphenation = new Hyphenator("en-us").Hyphenate("hyphenation");

            Assert.Equal(new[] { "hy-phenation", "hyphen-ation" }, hyphenation.Rules);
            Assert.Equal("hyphenation", hyphenation.Word);
        }

        [Fact]
        public void OnlyThePartBeforeAnApostropheIsHyphenated()
        {
            var hyphenator = new Hyphenator("en");

            Assert.Equal(new[] { "hy-phen" }, hyphenator.Hyphenate("hyphen's").Rules);
            Assert.Equal(new[] { "hy-phen" }, hyphenator.Hyphenate("hyphen\u2019s").Rules);
            Assert.Equal("hyphen\u2019s", hyphenator.Hyphenate("hyphen\u2019s").Word);
            // With nothing before the apostrophe there is nothing to hyphenate, so the list is
            // empty.
            Assert.Empty(hyphenator.Hyphenate("'s").Rules);
        }

        [Fact]
        public void NoHyphenationDataGivesNoCandidates()
        {
            Assert.Empty(new Hyphenator("fr").Hyphenate("hyphenation").Rules);
        }
    }
}
