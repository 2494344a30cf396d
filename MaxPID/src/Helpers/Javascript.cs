/*
 * Holds JavaScript snippets that write and read browser localStorage, each calling its function
 * with quoted '{key}' and '{value}' tokens.
 */
namespace MaxPID.Helpers
{
    public class Javascript
    {
        /// <summary>
        /// An empty key or value removes the entry instead of storing it; the brace tokens are
        /// literal text, since a verbatim string does no interpolation.
        /// </summary>
        public static string SetValueToStorage = @"
            function WriteValue(key, value) {
                if (key && value) {
                    window.localStorage.setItem(key, value);
                } else {
                    window.localStorage.removeItem(key);
                }
                return key;
                }
            WriteValue('{key}', '{value}');";

        public static string GetValueFromStorage = @"
            function GetValue(key) {
                return window.localStorage.getItem(key);
            }
            GetValue('{key}');";
    }
}
