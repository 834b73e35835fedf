/*
 * A serializable pair of vertical and horizontal field-of-view values; the parameterless
 * constructor leaves both at zero.
 */
using System;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Visibility
{
    [Serializable]
    public class Fov
    {
        public float vertical;
        public float horizontal;

        public Fov(float vertical, float horizontal)
        {
            this.vertical = vertical;
            this.horizontal = horizontal;
        }

        public Fov()
        {
        }
    }
}
