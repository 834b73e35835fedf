/*
 * A TextMeshPro input validator that keeps only characters from a configured set, matched
 * case-insensitively. On each keystroke, disallowed characters are stripped from the whole text,
 * and the caret moves back by the number removed before it. The typed character is then inserted
 * at the caret if it is allowed. The allowed set is built from availableCharacters, with both the
 * upper and lower case of each character added.
 */
using System.Text;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

namespace Talvitec.Jas.Client.Core.Components
{
    public class InputValidator : TMP_InputValidator
    {
        [SerializeField] private string availableCharacters;

        private bool _hasMap;

        private readonly HashSet<char> _availableCharactersMap = new HashSet<char>();
        private readonly StringBuilder _builder = new StringBuilder();

        private HashSet<char> AvailableCharactersMap
        {
            get
            {
                if (_hasMap)
                {
                    return _availableCharactersMap;
                }

                FillCharactersMap();
                return _availableCharactersMap;
            }
        }
        
        public override char Validate(ref string text, ref int pos, char ch)
        {
            // Disallowed characters left of the caret are counted before the text is filtered, so
            // the caret keeps its place among the kept characters. Example: with text "a#b", pos 2
            // and allowed "ab", one character is removed before the caret, so the text becomes
            // "ab" and pos becomes 1.
            var removedBeforeCaret = 0;
            for (int i = 0; i < pos && i < text.Length; i++)
            {
                if (AvailableCharacter(text[i]) == false)
                {
                    removedBeforeCaret++;
                }
            }

            ValidateString(ref text);
            pos -= removedBeforeCaret;
            
            
            // Returns the inserted character, or '\0' when the keystroke is rejected. The existing
            // text is filtered either way.
            if (AvailableCharacter(ch))
            {
                text = text.Insert(pos, ch.ToString());
                pos = ++pos;

                return ch;
            }

            return '\0';
        }

        private void FillCharactersMap()
        {
            var upperCaseCharacters = availableCharacters;
            for (int i = 0; i < upperCaseCharacters.Length; i++)
            {
                var character = upperCaseCharacters[i];
                
                // Both cases are added, so an "a" in the config also accepts "A".
                var upper = char.ToUpper(character);
                var low = char.ToLower(character);
                    
                if (_availableCharactersMap.Contains(upper) == false)
                {
                    _availableCharactersMap.Add(upper);
                }
                    
                if (_availableCharactersMap.Contains(low) == false)
                {
                    _availableCharactersMap.Add(low);
                }
            }
        }

        private void ValidateString(ref string text)
        {
            _builder.Clear();
            foreach (var ch in text)
            {
                if (AvailableCharacter(ch))
                {
                    _builder.Append(ch);
                }
            }
            text = _builder.ToString();
        }

        private bool AvailableCharacter(char ch)
        {
            return AvailableCharactersMap.Contains(ch);
        }
    }
}
