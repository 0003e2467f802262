using System;
using System.Globalization;
using System.Linq;
using TELTATRO.CoreKit;

namespace TELTATRO.XmlKit
{
    /// <summary>
    /// English names of locale codes, from the framework's culture data.
    /// </summary>
    public class XmlLanguageManager
    {
        public static XmlLanguageManager Shared { get; } = new XmlLanguageManager();

        public XmlLanguage this[string code]
        {
            get { return new XmlLanguage(GetName(code)); }
        }

        /// <summary>
        /// "en-us" gives "English (United States)"; "" for an unknown code.
        /// </summary>
        public string GetName(string code)
        {
            try
            {
                return CultureInfo.GetCultureInfo(code).EnglishName;
            }
            catch (ArgumentException)
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// The lowercase code of a language name, ignoring case; the name itself when no language
        /// has it.
        /// </summary>
        public string GetCode(string name)
        {
            var culture = CultureInfo.GetCultures(CultureTypes.AllCultures).FirstOrDefault(c => c.EnglishName.EqualsIgnoreCase(name));
            return culture?.Name.ToLowerInvariant() ?? name;
        }
    }

    public class XmlLanguage
    {
        public string Language { get; private set; }

        public XmlLanguage(string language)
        {
            Language = language;
        }
    }
}
