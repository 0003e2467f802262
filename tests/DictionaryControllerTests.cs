using System.Linq;
using TELTATRO.CoreKit;
using Xunit;

namespace TELTATRO.LexiconKit.Tests
{
    public class DictionaryControllerTests : LexiconTest
    {
        [Fact]
        public void BundledDictionariesAreInstalledAndLoadedOnFirstUse()
        {
            DictionaryItem item = DictionaryController.GetInstance().LoadedDictionaries.Single(d => d.LanguageCode == "en-us");

            Assert.True(item.HasSpellCheck && item.HasHyphenation && item.HasThesaurus);
            Assert.Equal("English (United States)", item.Language);
            Assert.Equal("English (United States) spelling, hyphenation and thesaurus", item.Description);
            Assert.True(Url.CompanyUserApplicationDataPath.AddFolder("Dictionaries/installed/en_US").DoesDirectoryExist());
        }
    }
}
