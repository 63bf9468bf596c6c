// Stand-in for the maker's utility library DevFsFunctions (not published): string and list
// helpers, written from their callers.
using System.Collections;
using System.Linq;

namespace DevFsFunctions.Extensions
{
    public static class StringExtension
    {
        /// <summary>
        /// A Substring that never throws: a range past the end is clipped, a length of 0 reads to
        /// the end, and a non-null string always gives a string ("" when nothing is left).
        /// </summary>
        public static string SaveSubString(this string source, int start, int length)
        {
            if (source == null)
                return null;
            if (start < 0)
                start = 0;
            if (start >= source.Length)
                return string.Empty;
            if (length <= 0 || start + length > source.Length)
                length = source.Length - start;
            return source.Substring(start, length);
        }

        /// <summary>
        /// A copy without the last n characters; "" when the string is not longer than n.
        /// </summary>
        public static string Shorten(this string source, int n)
        {
            if (source == null)
                return null;
            return source.Length <= n ? string.Empty : source.Substring(0, source.Length - n);
        }
    }

    public static class IListExtension
    {
        /// <summary>
        /// Joins the display text of the items with the separator.
        /// </summary>
        public static string ToDisplay(IEnumerable collection, string separator)
        {
            if (collection == null)
                return string.Empty;
            return string.Join(separator, collection.Cast<object>().Select(x => x?.ToString()));
        }
    }
}
