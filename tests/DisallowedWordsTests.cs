using Xunit;

namespace TELTATRO.LexiconKit.Tests
{
    public class DisallowedWordsTests : LexiconTest
    {
        [Fact]
        public void WordsOfTheBundledListAndOfProhibitedTxtAreDisallowedIgnoringCase()
        {
            Assert.True(DisallowedWords.Shared.IsDisallowed("DAMN", "en-us"));
            Assert.True(DisallowedWords.Shared.IsDisallowed("drat", "fr"));
            Assert.False(DisallowedWords.Shared.IsDisallowed("darn", "en"));
            Assert.False(DisallowedWords.Shared.IsDisallowed("damn", "fr"));
        }

        [Fact]
        public void FirstUseBeforeTheDictionariesLeavesTheBundledDictionariesToInstall()
        {
            Isolated(() =>
            {
                Assert.True(DisallowedWords.Shared.IsDisallowed("damn", "en"));
                Assert.NotNull(DictionaryController.GetInstance().GetDictionary("en-us"));
            });
        }
    }
}
