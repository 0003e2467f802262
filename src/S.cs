/*
 * Forwards each id and its text to StringManager's Get or GetSL, with typeof(S) as the owning
 * type.
 */
using TELTATRO.AppKit;
using TELTATRO.CoreKit;
using TELTATRO.XmlKit;

namespace TELTATRO.LexiconKit
{
    internal abstract class S : StringManager
    {
        public static string Get(int id, string s)
        {
            return StringManager.Get(typeof (S), id, s);
        }

        public static string Get(StringList langs, int id, string s)
        {
            return StringManager.Get(langs, typeof (S), id, s);
        }

        public static string GetSL(int id, string s)
        {
            return StringManager.GetSL(typeof (S), id, s);
        }
    }
}
