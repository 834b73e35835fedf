/*
 * Supplies camera look input as a two-dimensional Vector2.
 */
using UnityEngine;

namespace Talvitec.Jas.Client.Features.Camera
{
    public interface ICameraInputService
    {
        Vector2 Look { get; }
    }
}
