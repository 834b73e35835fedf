using System;
using UnityEngine;

namespace Talvitec.Jas.Client.CoreGameplay.Ecs.Views.Projectiles
{
    public static class VectorChannelExtensions
    {
        /// <summary>
        /// Reads the component chosen by the channel; any value outside X, Y, Z or W throws.
        /// </summary>
        public static float GetChannel(this VectorChannel channel, Vector4 data)
        {
            return channel switch
                   {
                       VectorChannel.X => data.x,
                       VectorChannel.Y => data.y,
                       VectorChannel.Z => data.z,
                       VectorChannel.W => data.w,
                       _ => throw new ArgumentOutOfRangeException(nameof(channel), channel, null)
                   };
        }

        /// <summary>
        /// Builds a vector with the value only in the chosen channel, so Y with 5 gives (0, 5, 0,
        /// 0).
        /// </summary>
        public static Vector4 GetIdVector(this VectorChannel channel, float value)
        {
            return new Vector4(channel == VectorChannel.X ? value : 0,
                               channel == VectorChannel.Y ? value : 0,
                               channel == VectorChannel.Z ? value : 0,
                               channel == VectorChannel.W ? value : 0);
        }
    }
}
