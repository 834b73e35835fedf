// Stand-in for TMPro.TMP_Text: the base of TextMesh Pro texts: plain text state that the player prints.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace TMPro
{
    public abstract class TMP_Text : MaskableGraphic
    {
        private string m_Text = string.Empty;

        public virtual string text
        {
            get => m_Text;
            set => m_Text = value ?? string.Empty;
        }

        public override Color color
        {
            get => base.color;
            set => base.color = value;
        }

        public FontStyles fontStyle { get; set; }

        public TMP_FontAsset font { get; set; }
    }
}
