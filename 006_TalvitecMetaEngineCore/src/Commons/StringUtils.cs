/*
 * Removes the indentation and margin character that start each line of a multi-line string, e.g. "
 * |a\n  |b" becomes "a\nb".
 */
using System.Text;

namespace Talvitec.Meta.Engine.Core.Commons
{
    public static class StringUtils
    {
        public static string StripMargin(this string str, char margin = '|')
        {
            var sb = new StringBuilder();
            var processingLine = true;
            foreach (var ch in str)
            {
                // Whitespace before the margin is dropped, newlines included, so a blank line
                // between margin lines disappears; a line with no margin only loses its leading
                // whitespace.
                if (char.IsWhiteSpace(ch) && processingLine)
                {
                    continue;
                }

                if (ch == margin && processingLine)
                {
                    processingLine = false;
                    continue;
                }

                sb.Append(ch);
                
                processingLine = ch == '\n';
            }

            return sb.ToString();
        }
    }
}
