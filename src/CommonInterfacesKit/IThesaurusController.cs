using TELTATRO.CoreKit;

namespace TELTATRO.CommonInterfacesKit
{
    /// <summary>
    /// The thesaurus panel's view model.
    /// </summary>
    public interface IThesaurusController
    {
        IThesaurusResult GetThesaurusEntryForWord(string word, string lang, bool setCurrentResult = false);
    }
}
