// Stand-in for Spine.Unity.SpineAnimation: marks a string field as the name of an animation of the skeleton in
// dataField (an inspector hint).
using UnityEngine;

namespace Spine.Unity
{
    public class SpineAnimation : PropertyAttribute
    {
        public string dataField = string.Empty;
    }
}
