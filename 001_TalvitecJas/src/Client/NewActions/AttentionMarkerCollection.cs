/*
 * Asset listing the resolvers that AttentionMarkerService registers and injects when it activates.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Talvitec.Jas.Client.NewActions
{
    public class AttentionMarkerCollection : ScriptableObject
    {
        public List<BaseAttentionMarkerResolver> resolvers;
    }
}
