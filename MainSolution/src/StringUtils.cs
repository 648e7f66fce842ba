using System.Collections.Generic;
using System.Text;

namespace MainSolution
{
    /// <summary>
    /// String utilities.
    /// </summary>
    public static class StringUtils
    {
        /// <summary>
        /// Joins the items: each item wrapped in qualifier, items joined by delimiter (followed
        /// by a space with insertSpaces), and a final delimiter with appendEndDelimiter.
        /// ("a","b"), ",", false, "", false gives "a,b".
        /// </summary>
        public static string ToDelimitedString(List<string> list, string delimiter, bool insertSpaces, string qualifier, bool appendEndDelimiter)
        {
            StringBuilder sb = new StringBuilder();
            string separator = insertSpaces ? delimiter + " " : delimiter;
            for (int i = 0; i < list.Count; i++)
            {
                if (i > 0)
                    sb.Append(separator);
                sb.Append(qualifier).Append(list[i]).Append(qualifier);
            }
            if (appendEndDelimiter)
                sb.Append(delimiter);
            return sb.ToString();
        }
    }
}
