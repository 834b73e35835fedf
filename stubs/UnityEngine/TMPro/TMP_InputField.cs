// Stand-in for TMPro.TMP_InputField: a TextMesh Pro text entry: setting text (as the player types) passes each character through the validator, then invokes onValueChanged.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_InputField : Selectable
    {
        public class OnChangeEvent : UnityEvent<string>
        {
        }

        private string m_Text = string.Empty;
        private OnChangeEvent m_OnValueChanged = new OnChangeEvent();

        public TMP_InputValidator inputValidator { get; set; }

        public string text
        {
            get => m_Text;
            set => SetText(value, true);
        }

        public OnChangeEvent onValueChanged
        {
            get => m_OnValueChanged;
            set => m_OnValueChanged = value;
        }

        public void SetTextWithoutNotify(string input)
        {
            SetText(input, false);
        }

        private void SetText(string value, bool sendCallback)
        {
            var newText = value ?? string.Empty;
            if (inputValidator != null)
            {
                var validated = string.Empty;
                var pos = 0;
                foreach (var ch in newText)
                    inputValidator.Validate(ref validated, ref pos, ch);

                newText = validated;
            }

            if (m_Text == newText) return;
            m_Text = newText;
            if (sendCallback) m_OnValueChanged.Invoke(m_Text);
        }
    }
}
