/*
 * Defines the spelling engine and its two-valued result; callers in this code set the language
 * with InitForLanguage before checking or suggesting.
 */
using TELTATRO.CoreKit;

namespace TELTATRO.CommonInterfacesKit
{
    public enum SpellingError
    {
        NoError,
        Misspelled
    }

    public interface ISpellCheckEngine
    {
        bool CanSpellCheck { get; }
        void InitForLanguage(string lang);
        StringList Suggest(string word);
        SpellingError SpellCheck(string word);
    }
}
