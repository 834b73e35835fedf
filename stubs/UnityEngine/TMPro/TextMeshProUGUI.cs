// Stand-in for TMPro.TextMeshProUGUI: a TextMesh Pro text on the UI.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace TMPro
{
    public class TextMeshProUGUI : TMP_Text
    {
    }
}
