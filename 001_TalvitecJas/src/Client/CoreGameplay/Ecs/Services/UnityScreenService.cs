/*
 * Screen size service exposed as one shared instance. Each property reads Unity's current Screen
 * size, so a 1920 by 1080 screen gives a Center of (960, 540).
 */
namespace Talvitec.Jas.Client.CoreGameplay.Ecs.Services
{
    using UnityEngine;
    using Shared.CoreGameplay.Ecs.Services;

    public sealed class UnityScreenService : IScreenService
    {
        public static readonly IScreenService Instance = new UnityScreenService();

        private UnityScreenService()
        {
        }

        public Vector2 Center => new Vector2(Width / 2, Height / 2);
        public float Width => Screen.width;
        public float Height => Screen.height;
    }
}
