// Stand-in for Entitas.SafeAERC: a reference counter that records its owners, so an owner may retain an
// entity only once and only an owner may release it.
using System.Collections.Generic;

namespace Entitas
{
    public sealed class SafeAERC : IAERC
    {
        readonly IEntity _entity;
        readonly HashSet<object> _owners = new HashSet<object>();

        public SafeAERC(IEntity entity)
        {
            _entity = entity;
        }

        public int retainCount => _owners.Count;

        public HashSet<object> owners => _owners;

        public void Retain(object owner)
        {
            if (!_owners.Add(owner))
            {
                throw new EntitasException("'" + owner + "' cannot retain " + _entity + "!\nEntity is already retained by this object!",
                    "The entity must be released by '" + owner + "' before it can be retained again.");
            }
        }

        public void Release(object owner)
        {
            if (!_owners.Remove(owner))
            {
                throw new EntitasException("'" + owner + "' cannot release " + _entity + "!\nEntity is not retained by this object!",
                    "An entity can only be released from objects that retain it.");
            }
        }
    }
}
