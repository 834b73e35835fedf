/*
 * Inserts a separator every charCountSpace characters counted from the right, as in digit
 * grouping. Example: "1234567" with 3 gives "1 234 567"; empty text gives an empty string.
 */
using System.Text;

namespace Talvitec.Jas.Client.Utils
{
    public static class TextUtils
    {
        public static string ToSpaceStep(
            string text,
            int charCountSpace,
            string spaceSeparator = " ")
        {
            var sb = new StringBuilder();
            var counter = 0;

            for (var i = text.Length - 1; i >= 0; i--)
            {
                counter++;
                if (counter > charCountSpace)
                {
                    counter -= charCountSpace;
                    sb.Insert(0, spaceSeparator);
                }

                sb.Insert(0, text[i]);
            }
            
            return sb.ToString();
        }
    }
}
