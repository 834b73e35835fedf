/*
 * Adds a length cap on top of the inherited character filter.
 */
using UnityEngine;

namespace Talvitec.Jas.Client.Core.Components
{
    public class LimitCharsInputValidator : InputValidator
    {
        [SerializeField] private int charsMaxCount;
        public override char Validate(ref string text, ref int pos, char ch)
        {
            // Rejects the keystroke once the text is at or over the limit, before any filtering
            // happens.
            if (text.Length >= charsMaxCount)
            {
                return '\0';
            }
            
            var validatedChar = base.Validate(ref text, ref pos, ch);
            
            // After the base class inserts a character, this trims any text beyond charsMaxCount.
            ValidateString(ref text);
            
            return validatedChar;
        }

        private void ValidateString(ref string text)
        {
            if (text.Length > charsMaxCount)
            {
                text = text.Substring(0, charsMaxCount);
            }
        }
    }
}
