using System;
using TELTATRO.CoreKit;

namespace TELTATRO.AppKit
{
    /// <summary>
    /// Localised texts by owner type and id. The program ships no translations, so each text is
    /// its default.
    /// </summary>
    public abstract class StringManager
    {
        public static string Get(Type owner, int id, string text)
        {
            return text;
        }

        public static string Get(StringList languages, Type owner, int id, string text)
        {
            return text;
        }

        public static string GetSL(Type owner, int id, string text)
        {
            return text;
        }
    }
}
