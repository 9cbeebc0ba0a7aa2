// Stand-in for the Crosstales Bad Word Filter: checks text against a short built-in list of English swear words.
using System;
using System.Collections.Generic;

namespace Crosstales.BWF.Manager
{
    public static class BadWordManager
    {
        private static readonly HashSet<string> _words = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        {
            "fuck", "fucker", "fucking", "shit", "bitch", "asshole", "bastard", "cunt", "dick", "whore", "slut"
        };

        /// <summary>
        /// True when any whole word of the text (letters and digits between other characters) is on the list. The
        /// built-in list is the only source, so every call checks it whatever sources are named.
        /// </summary>
        public static bool Contains(string text, string[] sourceNames)
        {
            if (string.IsNullOrEmpty(text))
            {
                return false;
            }
            int start = -1;
            for (int i = 0; i <= text.Length; i++)
            {
                bool wordChar = i < text.Length && char.IsLetterOrDigit(text[i]);
                if (wordChar && start < 0)
                {
                    start = i;
                }
                else if (!wordChar && start >= 0)
                {
                    if (_words.Contains(text.Substring(start, i - start)))
                    {
                        return true;
                    }
                    start = -1;
                }
            }
            return false;
        }
    }
}
