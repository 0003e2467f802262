// Part of the stand-in for NHunspell: reads a hyphenation or thesaurus file whose first line names
// its charset, as NHunspell's native readers do.
using System;
using System.IO;
using System.Text;

namespace NHunspell
{
    internal static class DictionaryFile
    {
        /// <summary>
        /// Every line of the file, the charset line first, decoded in that charset ("UTF-8",
        /// "ISO8859-1", ...); UTF-8 when the charset is unknown.
        /// </summary>
        public static string[] ReadLines(string path)
        {
            string charset;
            using (var reader = new StreamReader(path, Encoding.ASCII))
            {
                charset = (reader.ReadLine() ?? string.Empty).Trim();
            }
            Encoding encoding;
            try
            {
                encoding = Encoding.GetEncoding(charset);
            }
            catch (ArgumentException)
            {
                encoding = Encoding.UTF8;
            }
            return File.ReadAllLines(path, encoding);
        }
    }
}
