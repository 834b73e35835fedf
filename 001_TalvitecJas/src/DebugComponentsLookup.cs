/*
 * Fixes each Debug component's index alongside parallel name and type arrays; constant N matches
 * position N in both arrays, and TotalComponents sizes each entity's component storage.
 */
using System;
using Entitas;
#pragma warning disable

public static class DebugComponentsLookup
{
    public const int DebugCircle = 0;
    public const int DebugLine = 1;
    public const int Destroy = 2;
    public const int TotalComponents = 3;

    public static readonly string[] componentNames = { "DebugCircle", "DebugLine", "Destroy" };

    /// <summary>
    /// Destroy comes from the shared Lifecycle features, registered here at index 2.
    /// </summary>
    public static readonly Type[] componentTypes = { typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Debug.DebugCircleComponent), typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Debug.DebugLineComponent), typeof(Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Lifecycle.DestroyComponent) };
}
