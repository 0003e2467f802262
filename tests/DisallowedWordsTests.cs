/*
 * Tests the disallowed-words check against the bundled and prohibited lists, and its interplay
 * with dictionary installation. One test calls the check before any dictionary lookup. Another
 * seeds a user data folder with stale extracted folders and expects the bundled archives to be
 * extracted again. Both of these run in Isolated, so the shared state starts afresh.
 */
using System;
using System.IO;
using Xunit;

namespace TELTATRO.LexiconKit.Tests
{
    public class DisallowedWordsTests : LexiconTest
    {
        [Fact]
        public void WordsOfTheBundledListAndOfProhibitedTxtAreDisallowedIgnoringCase()
        {
            // Per these asserts, matching ignores case, "drat" is disallowed for fr as well,
            // "damn" applies to English only, and "darn" is allowed.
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
                // Checking a word first must not keep the later lookup from finding the installed
                // bundled en-us.
                Assert.True(DisallowedWords.Shared.IsDisallowed("damn", "en"));
                Assert.NotNull(DictionaryController.GetInstance().GetDictionary("en-us"));
            });
        }

        [Fact]
        public void BundledArchivesNewerThanTheirExtractedFoldersAreExtractedAgain()
        {
            string userDataFolder = NewFolder();
            foreach (string name in new[] { "dictionary_prohibited", "en_US" })
            {
                string folder = Path.Combine(userDataFolder, "TELTATRO/Dictionaries/installed", name);
                Directory.CreateDirectory(folder);
                File.WriteAllText(Path.Combine(folder, "en"), "stale\n");
                // An old write time makes the bundled archives newer than these folders, which is
                // meant to force extraction again.
                Directory.SetLastWriteTime(folder, new DateTime(2000, 1, 1));
            }
            Isolated(() =>
            {
                Assert.True(DisallowedWords.Shared.IsDisallowed("damn", "en"));
                // "stale" was written into the seeded files, so rejecting it shows their content
                // was replaced.
                Assert.False(DisallowedWords.Shared.IsDisallowed("stale", "en"));
                Assert.True(DictionaryController.GetInstance().GetDictionary("en-us").HasSpellCheck);
            }, userDataFolder);
        }
    }
}
