/*
 * Bit-flag helpers for AbilityInputEvent, whose flags can be set together. Each Is* test checks
 * that all bits of one flag are set. FromBoolStates ORs Down, Up and Cancel into None for each
 * true argument. Merge unions two values.
 */
namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Components.Client.Events {
    public static class AbilityInputEventExt {
        public static bool IsDown(this AbilityInputEvent input) => (input & AbilityInputEvent.Down) == AbilityInputEvent.Down;
        public static bool IsUp(this AbilityInputEvent input) => (input & AbilityInputEvent.Up) == AbilityInputEvent.Up;
        public static bool IsCancel(this AbilityInputEvent input) => (input & AbilityInputEvent.Cancel) == AbilityInputEvent.Cancel;

        /// <summary>
        /// For example, true, false, true yields Down | Cancel, and all false yields None.
        /// </summary>
        public static AbilityInputEvent FromBoolStates(bool isDown, bool isUp, bool isCancel) {
            var input = AbilityInputEvent.None;
            if (isDown) input |= AbilityInputEvent.Down;
            if (isUp) input |= AbilityInputEvent.Up;
            if (isCancel) input |= AbilityInputEvent.Cancel;
            return input;
        }

        public static AbilityInputEvent Merge(this AbilityInputEvent a, AbilityInputEvent b) => a | b;
    }
}
