using System;
using System.Collections.Generic;

namespace TELTATRO.CoreKit
{
    public class StringList : List<string>
    {
        public StringList()
        {
        }

        /// <summary>
        /// The non-empty parts of the text between the separators.
        /// </summary>
        public StringList(string text, char separator)
            : base(text.Split(new[] { separator }, StringSplitOptions.RemoveEmptyEntries))
        {
        }
    }
}
