/*
 * Holds the InputType chosen at construction; the readonly field keeps it fixed for the object's
 * lifetime.
 */
using Entitas;

namespace Talvitec.Jas.Shared.CoreGameplay.Ecs.Services
{
    public class InputConfig
    {
        public readonly InputType InputType;

        public InputConfig(InputType inputType)
        {
            InputType = inputType;
        }
    }
}
