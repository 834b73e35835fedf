/*
 * Holds one input sample that is serialized in a fixed order, copied and compared field by field;
 * interpolation does not blend between samples but takes the later one.
 */
using Entitas;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Interpolation;
using Talvitec.Jas.Shared.CoreGameplay.Ecs.Features.Replication;
using Talvitec.Jas.Shared.Network.Serialization;
using UnityEngine;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Components {
    [Client, Server]
    public class InputComponent : IInterpolationComponent, IReplicationComponent {
        /// <summary>
        /// Shared idle input with zero directions and every listed button released, built once in
        /// the static constructor.
        /// </summary>
        public static readonly InputComponent None;

        public Vector2 MoveDirection;

        public Vector2 ViewDirection;

        public bool TriggerPressed;

        public bool ReloadPressed;

        public bool SwitchTargetLockModePressed;

        public bool NextTargetPressed;

        public bool PreviousTargetPressed;
        
        public bool Ability1Pressed;

        public bool ai;

        static InputComponent() {
            None = new InputComponent {
                MoveDirection = Vector2.zero,
                ViewDirection = Vector2.zero,
                TriggerPressed = false,
                ReloadPressed = false,
                Ability1Pressed = false,
                SwitchTargetLockModePressed = false,
                NextTargetPressed = false
            };
        }

        /// <summary>
        /// Ignores start and progress and copies the listed fields from end, so buttons and
        /// directions switch to the later sample at once instead of being blended.
        /// </summary>
        public void Interpolate(IComponent start, IComponent end, float progress) {
            var endInput = (InputComponent)end;
            MoveDirection = endInput.MoveDirection;
            ViewDirection = endInput.ViewDirection;
            TriggerPressed = endInput.TriggerPressed;
            ReloadPressed = endInput.ReloadPressed;
            Ability1Pressed = endInput.Ability1Pressed;
            SwitchTargetLockModePressed = endInput.SwitchTargetLockModePressed;
            NextTargetPressed = endInput.NextTargetPressed;
        }

        /// <summary>
        /// Must read in exactly the order WriteTo writes: move x, y, view x, y, then trigger,
        /// reload, ability, lock mode and next target.
        /// </summary>
        public void ReadFrom(IDataReader reader) {
            MoveDirection = new Vector2(reader.ReadFloat(), reader.ReadFloat());
            ViewDirection = new Vector2(reader.ReadFloat(), reader.ReadFloat());
            TriggerPressed = reader.ReadBool();
            ReloadPressed = reader.ReadBool();
            Ability1Pressed = reader.ReadBool();
            SwitchTargetLockModePressed = reader.ReadBool();
            NextTargetPressed = reader.ReadBool();
        }

        /// <summary>
        /// Writes four floats followed by five bools; changing this order or count breaks ReadFrom
        /// on the other side.
        /// </summary>
        public void WriteTo(IDataWriter writer) {
            writer.WriteFloat(MoveDirection.x);
            writer.WriteFloat(MoveDirection.y);
            writer.WriteFloat(ViewDirection.x);
            writer.WriteFloat(ViewDirection.y);
            writer.WriteBool(TriggerPressed);
            writer.WriteBool(ReloadPressed);
            writer.WriteBool(Ability1Pressed);
            writer.WriteBool(SwitchTargetLockModePressed);
            writer.WriteBool(NextTargetPressed);
        }

        /// <summary>
        /// Copies values into an existing instance; the argument must be an InputComponent or the
        /// cast throws.
        /// </summary>
        public void CopyTo(IReplicationComponent component) {
            var destination = (InputComponent)component;
            destination.MoveDirection = MoveDirection;
            destination.ViewDirection = ViewDirection;
            destination.TriggerPressed = TriggerPressed;
            destination.ReloadPressed = ReloadPressed;
            destination.Ability1Pressed = Ability1Pressed;
            destination.SwitchTargetLockModePressed = SwitchTargetLockModePressed;
            destination.NextTargetPressed = NextTargetPressed;
        }

        public bool EqualsTo(IReplicationComponent component) {
            return Equals((InputComponent)component);
        }

        /// <summary>
        /// Vector2.Equals compares components exactly, unlike Unity's approximate == operator, so
        /// the slightest direction change makes two samples unequal.
        /// </summary>
        private bool Equals(InputComponent other) {
            return MoveDirection.Equals(other.MoveDirection) &&
                   ViewDirection.Equals(other.ViewDirection) &&
                   TriggerPressed == other.TriggerPressed &&
                   ReloadPressed == other.ReloadPressed &&
                   Ability1Pressed == other.Ability1Pressed &&
                   SwitchTargetLockModePressed == other.SwitchTargetLockModePressed &&
                   NextTargetPressed == other.NextTargetPressed;
        }
    }
}
