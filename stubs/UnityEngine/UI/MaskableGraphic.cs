// Stand-in for UnityEngine.UI.MaskableGraphic: a graphic that masks can clip.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class MaskableGraphic : Graphic
    {
    }
}
