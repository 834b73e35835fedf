/*
 * Writes the same text to several TextMeshPro labels, each with its own optional format string.
 * SetListElement replaces the list with one unformatted label.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Serialization;

namespace Talvitec.Jas.Client.Core.Components
{
    public class GuiViewComponentTextMeshProTextList : GuiViewComponentTextBase
    {
        [Serializable]
        private class Settings
        {
            [FormerlySerializedAs("Label")]
            public TextMeshProUGUI label;
            
            [FormerlySerializedAs("Format")]
            public string format;
        }
        
        [FormerlySerializedAs("_labels")]
        [SerializeField] private List<Settings> labels;

        protected override void SetText(string text)
        {
            foreach (var l in labels)
            {
                // For each label, a null or empty format passes the text through; otherwise it
                // goes through string.Format, e.g. "x{0}" with "3" gives "x3".
                l.label.text = string.IsNullOrEmpty(l.format) ?  text: string.Format(l.format, text);
            }
        }

        public void SetListElement(TextMeshProUGUI text)
        {
            // Replaces every configured label; the new label gets text on the next SetText call.
            labels = new List<Settings>()
            {
                new Settings
                {
                    label = text,
                    format = string.Empty,
                }
            };
        }
    }
}
