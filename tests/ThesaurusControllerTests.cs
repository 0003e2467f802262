/*
 * Tests the shared thesaurus controller. Choosing a language by name or by code loads its
 * thesaurus and stores the choice, results copy the query's case, and selecting a synonym can be
 * walked back. Tests that change the language run through Isolated to get new shared instances and
 * user data, while the rest share the default domain's controller.
 */
using System.Linq;
using System.Threading;
using TELTATRO.CoreKit;
using Xunit;

namespace TELTATRO.LexiconKit.Tests
{
    public class ThesaurusControllerTests : LexiconTest
    {
        /// <summary>
        /// Sets the language with the lookup term given and waits for the lookup that the loading
        /// of its thesaurus repeats.
        /// </summary>
        private static void ChooseLanguage(ThesaurusController controller, string language, string term)
        {
            // The handler is attached and the term set before the language changes, so the lookup
            // that the load repeats uses this term and its CurrentResult change is not missed.
            var found = new ManualResetEventSlim();
            controller.PropertyChanged += (sender, e) =>
            {
                if (e.PropertyName == "CurrentResult") found.Set();
            };
            controller.LookupTerm = term;

            controller.CurrentLanguage = language;

            // The bounded wait makes a load that never reports a result fail instead of hanging.
            Assert.True(found.Wait(10000));
        }

        [Fact]
        public void LanguageChosenByNameLoadsItsThesaurusAndIsKeptForTheNextRun()
        {
            // Both isolated runs share this folder, so the second one sees what the first stored.
            string userData = NewFolder();
            Isolated(() =>
            {
                // Adds a British thesaurus, so English (United Kingdom) joins English (United
                // States) among the languages.
                DictionaryController.GetInstance().LoadNewDictionaries(new UrlList
                {
                    MakeArchive("british.oxt", "dictionaries.xcu", Manifest("DICT_THES", "th.dat", "en-GB"), "th.dat", "UTF-8\nhappy|1\n(adj)|chuffed\n")
                });
                ThesaurusController controller = ThesaurusController.Shared;
                Assert.Equal(new[] { "English (United Kingdom)", "English (United States)" }, controller.Languages.Keys);

                ChooseLanguage(controller, "english (united KINGDOM)", "happy");

                Assert.Equal("chuffed", controller.CurrentResult.Entries.Single().Synonym);
                Assert.Same(controller.FirstEntry, controller.HighlightedEntry);
            }, userData);
            // A new domain reading the same folder starts with the code of the language chosen
            // before.
            Isolated(() => Assert.Equal("en-gb", ThesaurusController.Shared.CurrentLanguageCode), userData);
        }

        [Fact]
        public void LanguageChosenByCodeIsTheNameOfItsDictionary()
        {
            Isolated(() =>
            {
                ThesaurusController controller = ThesaurusController.Shared;

                // A bare code selects English (United States), and the registry keeps its full
                // code.
                ChooseLanguage(controller, "en", "happy");

                Assert.Equal("English (United States)", controller.CurrentLanguage);
                Assert.Equal("en-us", Registry.Shared.GetString("Thesaurus/Language", null));
                Assert.Equal("glad", controller.CurrentResult.Entries[0].Synonym);
            });
        }

        [Fact]
        public void ResultsCopyTheCaseOfTheQuery()
        {
            ThesaurusController controller = ThesaurusController.Shared;

            // All capitals give all capitals and a leading capital gives a leading capital, and
            // the code en reaches the same thesaurus as en-us.
            Assert.Equal("GLAD", controller.GetThesaurusEntryForWord("HAPPY", "en-us").Entries[0].Synonym);
            Assert.Equal("Glad", controller.GetThesaurusEntryForWord("Happy", "en").Entries[0].Synonym);
            Assert.Equal("glad", controller.GetThesaurusEntryForWord("happy", "en-us").Entries[0].Synonym);
        }

        [Fact]
        public void SelectedEntryLooksUpItsSynonymAndThePreviousResultWalksBack()
        {
            ThesaurusController controller = ThesaurusController.Shared;
            controller.LookupTerm = "happy";
            controller.GetThesaurusEntryForWord("happy", "en-us", true);

            // Selecting glad looks it up, so happy appears among its synonyms and the earlier
            // result is kept for going back.
            controller.SelectedEntry = controller.CurrentResult.Entries.Single(e => e.Synonym == "glad");

            Assert.Equal("glad", controller.LookupTerm);
            Assert.Equal("happy", controller.CurrentResult.Entries[0].Synonym);
            Assert.True(controller.CanSearchPrevious);

            controller.GetPreviousResult();

            Assert.Equal("happy", controller.LookupTerm);
            Assert.Equal("glad", controller.CurrentResult.Entries[0].Synonym);
        }
    }
}
