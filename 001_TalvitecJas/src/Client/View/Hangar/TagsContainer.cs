/*
 * Holds a list of string tags, public so the inspector and other code can edit it.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Talvitec.Jas.Client.View.Hangar
{
    public class TagsContainer : MonoBehaviour
    {
        public List<string> tags;
    }
}
