// Missing from the first commit: the account and password rules of the register and bind pages.
using System.Text.RegularExpressions;

namespace SG_VQCDataCollection
{
    public static class RalvitorRegex
    {
        public static bool IsEnOrNumOrLen(string text)
        {
            return text != null && Regex.IsMatch(text, "^[A-Za-z0-9]{6,16}$");
        }

        public static bool IsInitialOrNumOrEnOrLen(string text)
        {
            return text != null && Regex.IsMatch(text, "^[A-Za-z][A-Za-z0-9]{5,15}$");
        }
    }
}
