/*
 * Copies the three components between Unity's Vector3 and the network NetVector3; ToNet fills an
 * instance from NetVector3.Get() instead of constructing one.
 */
using Talvitec.Jas.Shared.Network.Messages;
using UnityEngine;

namespace Talvitec.Jas.Shared.Utils
{
    public static class NetToUnityConverter
    {
        public static NetVector3 ToNet(this Vector3 vector)
        {
            var netVector3 = NetVector3.Get();
            netVector3.X = vector.x;
            netVector3.Y = vector.y;
            netVector3.Z = vector.z;
            return netVector3;
        }
        
        public static Vector3 ToUnity(this NetVector3 vector) => new Vector3(vector.X, vector.Y, vector.Z);
    }
}
