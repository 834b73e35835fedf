/*
 * Holds a material, an int property id, from and to values, two timing fields and a float-to-float
 * function, with no behaviour.
 */
using System;
using Entitas;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Components
{
    public class MaterialFloatComponent : IComponent
    {
        public Material material;
        public int idProperty;
        public float from;
        public float to;
        public float time;
        public float currentTime;
        public Func<float, float> func;
    }
}
