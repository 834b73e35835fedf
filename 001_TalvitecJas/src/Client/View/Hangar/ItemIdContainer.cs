/*
 * Component that carries an ItemId, set through Init and read-only from outside. Until Init runs
 * it holds the default value.
 */
using Talvitec.Meta.Engine.Core.Engine.Model;
using UnityEngine;

namespace Talvitec.Jas.Client.View.Hangar
{
    public class ItemIdContainer : MonoBehaviour
    {
        public ItemId Id { get; private set; }

        public void Init(ItemId id)
        {
            Id = id;
        }
    }
}
