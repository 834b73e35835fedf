/*
 * Client component keeping a queue of past shots, each pairing a frame with a shot number; entries
 * come out in the order they were added.
 */
using System.Collections.Generic;
using Entitas;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Damage
{
    [Client]
    public class ShootFrameHistoryComponent : IComponent
    {
        public Queue<FrameInfo> history;

        public struct FrameInfo
        {
            public readonly uint Frame;
            public readonly uint ShotNumber;

            public FrameInfo(uint frame, uint shotNumber)
            {
                Frame = frame;
                ShotNumber = shotNumber;
            }
        }
    }
}
