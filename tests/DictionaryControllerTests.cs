/*
 * Tests how the dictionary controller installs, finds, replaces and deletes dictionaries. Archives
 * are built on the fly with MakeArchive from a manifest and tiny .aff and .dic files. Tests that
 * replace or delete dictionaries wrap their work in Isolated. The expected values rely on a
 * bundled en-US dictionary with spelling, hyphenation and thesaurus.
 */
using System.IO;
using System.Linq;
using TELTATRO.CoreKit;
using Xunit;

namespace TELTATRO.LexiconKit.Tests
{
    public class DictionaryControllerTests : LexiconTest
    {
        private static Url SpellingArchive(string name, string locale)
        {
            // Builds NAME.oxt, whose dictionaries.xcu declares a DICT_SPELL entry over x.aff and
            // x.dic for the locale; the .dic holds one word, the smallest usable spelling
            // dictionary.
            return MakeArchive(name + ".oxt", "dictionaries.xcu", Manifest("DICT_SPELL", "x.aff x.dic", locale), "x.aff", "SET UTF-8\n", "x.dic", "1\nhei\n");
        }

        [Fact]
        public void BundledDictionariesAreInstalledAndLoadedOnFirstUse()
        {
            // Single also asserts that exactly one en-us dictionary is loaded, though this test
            // never calls LoadNewDictionaries.
            DictionaryItem item = DictionaryController.GetInstance().LoadedDictionaries.Single(d => d.LanguageCode == "en-us");

            Assert.True(item.HasSpellCheck && item.HasHyphenation && item.HasThesaurus);
            Assert.Equal("English (United States)", item.Language);
            Assert.Equal("English (United States) spelling, hyphenation and thesaurus", item.Description);
            // The bundled archive is extracted to Dictionaries/installed/en_US under the user data
            // folder.
            Assert.True(Url.CompanyUserApplicationDataPath.AddFolder("Dictionaries/installed/en_US").DoesDirectoryExist());
        }

        [Fact]
        public void GetDictionaryFindsByCodeBareCodeNorwegianCodesAndPrefix()
        {
            DictionaryController controller = DictionaryController.GetInstance();
            // Both Norwegian variants are loaded so that the "no" and "no-no" lookups below have
            // targets.
            controller.LoadNewDictionaries(new UrlList { SpellingArchive("nb_NO", "nb-NO"), SpellingArchive("nn_NO", "nn-NO") });

            // Lookup ignores case, and the bare code "en" matches "en-us".
            Assert.Equal("en-us", controller.GetDictionary("EN-US").LanguageCode);
            Assert.Equal("en-us", controller.GetDictionary("en").LanguageCode);
            // Per these asserts, "no" resolves to nb-no and "no-no" to nn-no, while "nn" finds
            // nn-no by prefix.
            Assert.Equal("nb-no", controller.GetDictionary("no").LanguageCode);
            Assert.Equal("nn-no", controller.GetDictionary("no-no").LanguageCode);
            Assert.Equal("nn-no", controller.GetDictionary("nn").LanguageCode);
            // An unknown code and a null code both give null instead of throwing.
            Assert.Null(controller.GetDictionary("fr"));
            Assert.Null(controller.GetDictionary(null));
        }

        [Fact]
        public void NewArchivesAreExtractedAndLoadedReplacingTheBundledDictionary()
        {
            Isolated(() =>
            {
                DictionaryController controller = DictionaryController.GetInstance();
                // A manifest without a Dictionaries node: the files alone tell what the archive holds.
                Url plain = MakeArchive("british.zip", "paths.xcu", "<oor:component-data xmlns:oor=\"http://openoffice.org/2001/registry\"/>",
                    "en_GB.aff", "SET UTF-8\n", "en_GB.dic", "1\ncolour\n");

                // Each archive is extracted to a folder named after the archive file without its
                // extension.
                controller.LoadNewDictionaries(new UrlList { SpellingArchive("american", "en-US"), plain });

                IUrl folder = Url.CompanyUserApplicationDataPath.AddFolder("Dictionaries");
                // The american archive's x.dic now backs en-us, so it has replaced the bundled
                // dictionary.
                Assert.Equal(folder.AddFolder("american").AddFile("x.dic"), controller.GetDictionary("en-us").SpellDicPath);
                // en-gb is found even though the manifest has no Dictionaries node: the en_GB file
                // names give the locale, and the culture data gives its English name.
                DictionaryItem british = controller.GetDictionary("en-gb");
                Assert.True(british.HasSpellCheck);
                Assert.Equal("English (United Kingdom)", british.Language);
                Assert.Equal(folder.AddFolder("british").AddFile("en_GB.dic"), british.SpellDicPath);
            });
        }

        [Fact]
        public void DeleteExistingDictionariesRemovesOnlyTheDownloadedOnes()
        {
            Isolated(() =>
            {
                DictionaryController controller = DictionaryController.GetInstance();
                controller.LoadNewDictionaries(new UrlList { SpellingArchive("danish", "da-DK") });

                // Only the downloaded danish dictionary should go; the bundled en-us stays loaded.
                controller.DeleteExistingDictonaries();

                Assert.Equal("en-us", controller.LoadedDictionaries.Single().LanguageCode);
                // After deletion, the extracted folder holds nothing but the installed folder, so
                // the danish folder is gone.
                Assert.Equal(new[] { controller.ExtractedDictionaryInstalledFolderPath.ToFileSystemPath() },
                    Directory.GetFileSystemEntries(controller.ExtractedDictionaryFolderPath.ToFileSystemPath()));
            });
        }
    }
}
