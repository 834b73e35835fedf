// Stand-in for TMPro.TMP_FontAsset: a TextMesh Pro font (art: a blank asset).
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_FontAsset : ScriptableObject
    {
    }
}
