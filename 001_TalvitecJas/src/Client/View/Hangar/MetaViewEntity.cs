/*
 * Marks a view object with the ItemId assigned in Init. Outside code can change the id only
 * through Init.
 */
using Talvitec.Meta.Engine.Core.Engine.Model;
using UnityEngine;

namespace Talvitec.Jas.Client.View.Hangar
{
    public class MetaViewEntity : MonoBehaviour
    {
        public ItemId Id { get; private set; }

        public void Init(ItemId id)
        {
            Id = id;
        }
    }
}
