/*
 * Tests thesaurus lookups. Entries carry descriptions and cleaned synonyms, inflected forms find
 * synonyms, and prohibited words are left out together with the meanings that contain them.
 */
using System.Linq;
using Xunit;

namespace TELTATRO.LexiconKit.Tests
{
    public class ThesaurusTests : LexiconTest
    {
        [Fact]
        public void LookupGivesEntriesWithDescriptionsAlsoForInflectedForms()
        {
            var thesaurus = new Thesaurus("en-us");

            var happy = thesaurus.Lookup("happy").Entries;
            Assert.Equal(new[] { "glad", "cheerful", "joyful", "content", "contented (similar term)" }, happy.Select(e => e.Synonym));
            Assert.Equal("(adj)", happy[0].Description);
            // CleanSynonym drops the similar-term note that Synonym keeps.
            Assert.Equal("contented", happy[4].CleanSynonym);
            Assert.Equal(new[] { "stroll", "amble", "hike" }, thesaurus.Lookup("walked").Entries.Select(e => e.Synonym));
        }

        [Fact]
        public void ProhibitedWordsAndMeaningsHoldingThemAreLeftOut()
        {
            var thesaurus = new Thesaurus("en-us");

            Assert.Equal(new[] { "really", "extremely" }, thesaurus.Lookup("very").Entries.Select(e => e.Synonym));
            // A prohibited word itself gets null rather than an empty result.
            Assert.Null(thesaurus.Lookup("damn"));
        }
    }
}
